using System;
using Elremex.DataAccess.Collections;

namespace Elremex.DataAccess
{
    /// <summary>
    /// Base of the data mappers: keeps the identity map over the cache, creates entities through
    /// the creator and moves data into them. Subclasses do the finding and the persistence.
    /// </summary>
    public abstract class DataMapperBase<TDomainEntity, TPrimaryKey, TDataTransferObject> : IDataMapper
        where TDomainEntity : DomainEntity<TPrimaryKey, TDataTransferObject>
        where TPrimaryKey : IPrimaryKey, new()
        where TDataTransferObject : class, IDataTransferObject, new()
    {
        #region Nested Types (1) 

        /// <summary>
        /// Stands for a missing cache: it keeps nothing, so every find goes to the database.
        /// </summary>
        private sealed class NoCacheManager : ICacheManager
        {
            public void Add(object key, object value) { }
            public void Clear() { }
            public bool ContainsKey(object key) { return false; }
            public bool Remove(object key) { return false; }

            public bool TryGetValue(object key, out object value)
            {
                value = null;
                return false;
            }

            public object this[object key]
            {
                get { return null; }
            }
        }

        #endregion Nested Types 

        #region Fields (2) 

        private DomainEntityCreateHandler<TDomainEntity> _InstanceCreator;
        private ICacheManager _CacheManager;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// A null cache manager disables caching.
        /// </summary>
        protected DataMapperBase(DomainEntityCreateHandler<TDomainEntity> instanceCreator, ICacheManager cacheManager)
        {
            _InstanceCreator = instanceCreator;
            _CacheManager = cacheManager ?? new NoCacheManager();
        }

        #endregion Constructors 

        #region Properties (1) 

        protected ICacheManager CacheManager
        {
            get { return _CacheManager; }
        }

        #endregion Properties 

        #region Methods (13) 

        // Abstract Methods (4) 

        public abstract TDomainEntity Find(TPrimaryKey key, DataMapperCollection dataMappers);
        protected abstract void Refresh(TDomainEntity domainModel);
        protected abstract void Delete(TDomainEntity domainModel, IPersistenceContext context);
        protected abstract void Save(TDomainEntity domainModel, IPersistenceContext context);

        // Protected Methods (3) 

        /// <summary>
        /// Identity map: the cached instance with this key when there is one; otherwise the given
        /// instance, which is cached when it is not null.
        /// </summary>
        protected TDomainEntity GetInstance(TPrimaryKey key, TDomainEntity domainModel)
        {
            object cached;

            if (_CacheManager.TryGetValue(key, out cached))
            {
                return (TDomainEntity)cached;
            }

            if (domainModel != null)
            {
                _CacheManager.Add(key, domainModel);
            }
            return domainModel;
        }

        protected TDomainEntity CreateDomainEntity(TDataTransferObject data)
        {
            return _InstanceCreator(data);
        }

        /// <summary>
        /// The entity takes the data read from the database, and is loaded and unchanged after it.
        /// </summary>
        protected void TransferData(TDomainEntity domainModel, TDataTransferObject data)
        {
            domainModel.SetData(data);
            domainModel.SetNew(false);
            domainModel.SetLoaded(true);
            domainModel.SetModified(false);
        }

        // IDataMapper Methods (7) 

        IDomainEntity IDataMapper.Find(IPrimaryKey key, DataMapperCollection dataMappers)
        {
            return Find((TPrimaryKey)key, dataMappers);
        }

        void IDataMapper.Refresh(IDomainEntity domainModel)
        {
            Refresh((TDomainEntity)domainModel);
        }

        void IDataMapper.Delete(IDomainEntity domainModel, IPersistenceContext context)
        {
            Delete((TDomainEntity)domainModel, context);
        }

        void IDataMapper.Save(IDomainEntity domainModel, IPersistenceContext context)
        {
            Save((TDomainEntity)domainModel, context);
        }

        IDomainEntity IDataMapper.GetDomainEntity(IDomainEntityDataTransferObject data, DataMapperCollection dataMappers)
        {
            TDomainEntity domainModel = CreateDomainEntity((TDataTransferObject)data.Data);

            domainModel.DataMappers = dataMappers;
            ((IDataMapper)this).SetData(domainModel, data);

            return domainModel;
        }

        /// <summary>
        /// A deep copy clones the entity's data when the data can be cloned.
        /// </summary>
        IDomainEntityDataTransferObject IDataMapper.GetData(IDomainEntity domainModel, bool deep)
        {
            IDataTransferObject data = domainModel.GetData();
            ICloneable cloneable = data as ICloneable;

            DomainEntityDataTransferObject result = new DomainEntityDataTransferObject();

            result.Data = (deep && cloneable != null) ? (IDataTransferObject)cloneable.Clone() : data;
            result.Childs = domainModel.Childs;
            result.IsNew = domainModel.IsNew;
            result.IsLoaded = domainModel.IsLoaded;
            result.IsModified = domainModel.IsModified;

            return result;
        }

        void IDataMapper.SetData(IDomainEntity domainModel, IDomainEntityDataTransferObject data)
        {
            TDomainEntity entity = (TDomainEntity)domainModel;

            entity.SetData(data.Data);
            entity.SetNew(data.IsNew);
            entity.SetLoaded(data.IsLoaded);
            entity.SetModified(data.IsModified);
        }

        #endregion Methods 
    }
}
