/*
 * Contract for a cache keyed by arbitrary objects, with add, lookup, removal, clear and a
 * read-only indexer.
 */
namespace Elremex.DataAccess
{
    public interface ICacheManager
    {
        void Add(object key, object value);
        void Clear();
        bool ContainsKey(object key);
        bool Remove(object key);
        bool TryGetValue(object key, out object value);

        object this[object key]
        {
            get;
        }
    }
}
