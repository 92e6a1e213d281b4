/*
 * Lets callers fetch an entity from a list by its Id through KeyedCollection, which asks
 * GetKeyForItem for each item's key.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Elremex.DataAccess.Collections
{
    /// <summary>
    /// Entities found by their primary key.
    /// </summary>
    public class DomainEntityKeyedCollection<T> : KeyedCollection<IPrimaryKey, T>
        where T : IDomainEntity
    {
        #region Constructors (1) 

        public DomainEntityKeyedCollection(List<T> list)
        {
            foreach (T item in list)
            {
                // Two entities with equal Ids make Add throw ArgumentException, so the list must
                // hold unique keys.
                Add(item);
            }
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override IPrimaryKey GetKeyForItem(T item)
        {
            return item.Id;
        }

        #endregion Methods 
    }
}
