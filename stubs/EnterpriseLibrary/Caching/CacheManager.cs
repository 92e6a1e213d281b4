// Stand-in for Enterprise Library's Caching Application Block: an in-memory cache with only the
// members this project calls. Items never expire.
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public class CacheManager
    {
        private Dictionary<string, object> _Items = new Dictionary<string, object>();

        /// <summary>
        /// Adds the item, replacing one already stored under the key.
        /// </summary>
        public void Add(string key, object value)
        {
            lock (_Items)
            {
                _Items[key] = value;
            }
        }

        public bool Contains(string key)
        {
            lock (_Items)
            {
                return _Items.ContainsKey(key);
            }
        }

        /// <summary>
        /// Null when nothing is stored under the key.
        /// </summary>
        public object GetData(string key)
        {
            object value;

            lock (_Items)
            {
                _Items.TryGetValue(key, out value);
            }
            return value;
        }

        public void Remove(string key)
        {
            lock (_Items)
            {
                _Items.Remove(key);
            }
        }

        public void Flush()
        {
            lock (_Items)
            {
                _Items.Clear();
            }
        }
    }
}
