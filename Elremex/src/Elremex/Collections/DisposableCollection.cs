using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Elremex.Collections
{
    /// <summary>
    /// A list whose items are disposed together with it. It wraps the given list without copying.
    /// </summary>
    public class DisposableCollection<T> : Collection<T>, IDisposable
        where T : IDisposable
    {
        #region Constructors

        public DisposableCollection()
        {
        }

        public DisposableCollection(IList<T> list)
            : base(list)
        {
        }

        #endregion Constructors

        #region Methods

        public void Dispose()
        {
            foreach (T item in this)
            {
                if (item != null)
                {
                    item.Dispose();
                }
            }
        }

        #endregion Methods
    }
}
