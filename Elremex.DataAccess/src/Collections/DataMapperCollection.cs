/*
 * Maps each registered type to a mapper in a dictionary and answers a request by walking up the
 * requested type's base chain. The first registration met, starting at the type itself, wins. Add
 * refuses a type that is already present, and the indexer throws when no type in the chain has a
 * mapper.
 */
using System;
using System.Collections.Generic;
using Elremex.DataAccess.Resources;

namespace Elremex.DataAccess.Collections
{
    /// <summary>
    /// The data mappers of an application, one for each entity type. An entity type without its
    /// own mapper uses the mapper of its nearest base type.
    /// </summary>
    public class DataMapperCollection
    {
        #region Fields (1) 

        /// <summary>
        /// Keyed by exact type; inheritance is resolved only when looking up, in Find.
        /// </summary>
        private Dictionary<Type, IDataMapper> _DataMappers = new Dictionary<Type, IDataMapper>();

        #endregion Fields 

        #region Methods (2) 

        public void Add(Type entityType, IDataMapper dataMapper)
        {
            if (_DataMappers.ContainsKey(entityType))
            {
                // A second mapper for the same type is refused rather than replacing the first;
                // the message puts the mapper's type in %1 and the entity type in %2.
                throw new ArgumentException(SR.AlreadyRegisteredProvider.Replace("%1", dataMapper.GetType().ToString()).Replace("%2", entityType.ToString()));
            }
            _DataMappers.Add(entityType, dataMapper);
        }

        private IDataMapper Find(Type entityType)
        {
            IDataMapper dataMapper;

            // For example, with a mapper registered for A only and B deriving from A, a request
            // for B misses on B and then finds A; the loop stops once BaseType is null.
            for (Type type = entityType; type != null; type = type.BaseType)
            {
                if (_DataMappers.TryGetValue(type, out dataMapper))
                {
                    return dataMapper;
                }
            }
            return null;
        }

        #endregion Methods 

        #region Properties (1) 

        public IDataMapper this[Type entityType]
        {
            get
            {
                IDataMapper dataMapper = Find(entityType);

                if (dataMapper == null)
                {
                    // A null result from Find becomes an InvalidOperationException that names the
                    // requested type.
                    throw new InvalidOperationException(SR.NoDataMapperForType.Replace("%1", entityType.ToString()));
                }
                return dataMapper;
            }
        }

        #endregion Properties 
    }
}
