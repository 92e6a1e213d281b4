/*
 * Base class for domain entities. It holds a typed data object, a key that starts out temporary,
 * and the New, Loaded and Modified flags. Persistence goes to the data mapper registered in
 * DataMappers under the entity's runtime type. Save and Delete without a context wrap the mapper
 * call in an implicit context, commit it, then dispose it. Load reads from the database only while
 * the entity is not loaded. The flag setters, SetData and the Trigger methods are public so a
 * mapper can set the entity's state and raise its events.
 */
using System;
using System.Collections;
using Elremex.DataAccess.Collections;
using Elremex.DataRules;

namespace Elremex.DataAccess
{
    /// <summary>
    /// Base of the domain entities: holds the entity's data, key and state flags, checks its rules,
    /// and hands persistence on to the data mapper that DataMappers holds for its type.
    /// </summary>
    public abstract class DomainEntity<TPrimaryKey, TDataTransferObject> : Validatable, IDomainEntity
        where TPrimaryKey : IPrimaryKey, new()
        where TDataTransferObject : class, IDataTransferObject, new()
    {
        #region Nested Types (1) 

        /// <summary>
        /// The context of Save() and Delete() without one: the ambient transaction, or a new one.
        /// </summary>
        private sealed class ImplicitPersistenceContext : IPersistenceContext
        {
            /// <summary>
            /// Created together with the context, so the transaction exists before Save or Delete
            /// hands the context to the mapper.
            /// </summary>
            private Transaction _Transaction = new Transaction();

            public void Commit()
            {
                _Transaction.Commit();
            }

            public void Dispose()
            {
                _Transaction.Dispose();
            }

            public bool ForceAction
            {
                get { return false; }
            }

            public ITransaction Transaction
            {
                get { return _Transaction; }
            }
        }

        #endregion Nested Types 

        #region Fields (8) 

        private TDataTransferObject _Data = new TDataTransferObject();
        private TPrimaryKey _Id = PrimaryKey.CreateTemporary<TPrimaryKey>();
        /// <summary>
        /// A newly constructed entity counts as new, not loaded and not modified until a mapper or
        /// the setters change these flags.
        /// </summary>
        private bool _IsNew = true;
        private bool _IsLoaded;
        private bool _IsModified;
        /// <summary>
        /// GetData on the mapper copies this reference into the transfer object, so the copy shares
        /// this dictionary rather than cloning it.
        /// </summary>
        private IDictionary _Childs = new Hashtable();
        private IDomainEntity _Parent;
        private DataMapperCollection _DataMappers;

        #endregion Fields 

        #region Events (7) 

        public event EventHandler Refreshing;
        public event EventHandler Refreshed;
        public event EventHandler<DomainEntityModifiedEventArgs> Modified;
        public event EventHandler<PersistenceEventArgs> Deleting;
        public event EventHandler<PersistenceEventArgs> Deleted;
        public event EventHandler<PersistenceEventArgs> Saving;
        public event EventHandler<PersistenceEventArgs> Saved;

        #endregion Events 

        #region Properties (9) 

        /// <summary>
        /// A new entity holds a temporary key until SetId gives it its own.
        /// </summary>
        public IPrimaryKey Id
        {
            get { return _Id; }
        }

        public bool IsNew
        {
            get { return _IsNew; }
        }

        public bool IsLoaded
        {
            get { return _IsLoaded; }
        }

        public bool IsModified
        {
            get { return _IsModified; }
            // Goes through SetModified so that Modified is raised only on a real change.
            set { SetModified(value); }
        }

        public IDictionary Childs
        {
            get { return _Childs; }
        }

        public IDomainEntity Parent
        {
            get { return _Parent; }
        }

        public DataMapperCollection DataMappers
        {
            get { return _DataMappers; }
            set { _DataMappers = value; }
        }

        /// <summary>
        /// The entity's data; a subclass's property setters write here and call SetModified.
        /// </summary>
        protected TDataTransferObject Data
        {
            get { return _Data; }
        }

        /// <summary>
        /// The data mapper registered for this entity's type.
        /// </summary>
        private IDataMapper DataMapper
        {
            // Indexed by GetType(), so the mapper must be registered under the concrete subclass
            // and not the generic base. DataMappers must be set before any persistence call, or
            // this throws NullReferenceException.
            get { return _DataMappers[GetType()]; }
        }

        #endregion Properties 

        #region Methods (21) 

        // State Methods (5) 

        protected void SetId(TPrimaryKey id)
        {
            _Id = id;
        }

        protected void SetParent(IDomainEntity parent)
        {
            _Parent = parent;
        }

        public void SetNew(bool value)
        {
            _IsNew = value;
        }

        public void SetLoaded(bool value)
        {
            _IsLoaded = value;
        }

        /// <summary>
        /// Modified is raised only when the flag changes.
        /// </summary>
        public void SetModified(bool value)
        {
            // For example, calling SetModified(true) twice in a row raises Modified once, and a
            // later SetModified(false) raises it again.
            if (_IsModified != value)
            {
                _IsModified = value;

                if (Modified != null)
                {
                    Modified(this, new DomainEntityModifiedEventArgs());
                }
            }
        }

        // ITransferable Methods (2) 

        public IDataTransferObject GetData()
        {
            return _Data;
        }

        public virtual void SetData(IDataTransferObject data)
        {
            // A transfer object of another type throws InvalidCastException. Null passes the cast
            // and leaves the entity without data.
            _Data = (TDataTransferObject)data;
        }

        // Persistence Methods (6) 

        public void Refresh(bool lazyLoad)
        {
            DataMapper.Refresh(this);
        }

        /// <summary>
        /// Reads the entity from the database only when it has not been loaded yet.
        /// </summary>
        public void Load(bool lazyLoad)
        {
            // The mapper's TransferData sets IsLoaded to true, so after one successful read, later
            // Load calls do nothing until SetLoaded(false).
            if (!_IsLoaded)
            {
                Refresh(lazyLoad);
            }
        }

        public void Delete()
        {
            // The using block disposes the context even when Delete throws. Commit is reached only
            // when the mapper returns normally.
            using (IPersistenceContext context = new ImplicitPersistenceContext())
            {
                Delete(context);
                // Commit runs before the context is disposed at the end of the using block.
                context.Commit();
            }
        }

        public void Delete(IPersistenceContext context)
        {
            DataMapper.Delete(this, context);
        }

        public void Save()
        {
            using (IPersistenceContext context = new ImplicitPersistenceContext())
            {
                // As with Delete, a failing Save skips Commit, and the context is still disposed.
                Save(context);
                context.Commit();
            }
        }

        /// <summary>
        /// This overload does not commit; a caller who passes a context commits or disposes it,
        /// which lets several entities be saved under one context.
        /// </summary>
        public void Save(IPersistenceContext context)
        {
            DataMapper.Save(this, context);
        }

        // Event Methods (6) 

        public void TriggerRefreshingEvent(EventArgs e)
        {
            // Each trigger does nothing when there are no subscribers. The mapper raises these
            // around its own work, since the entity does not call them itself.
            if (Refreshing != null)
            {
                Refreshing(this, e);
            }
        }

        public void TriggerRefreshedEvent(EventArgs e)
        {
            if (Refreshed != null)
            {
                Refreshed(this, e);
            }
        }

        public void TriggerDeletingEvent(PersistenceEventArgs e)
        {
            if (Deleting != null)
            {
                Deleting(this, e);
            }
        }

        public void TriggerDeletedEvent(PersistenceEventArgs e)
        {
            if (Deleted != null)
            {
                Deleted(this, e);
            }
        }

        public void TriggerSavingEvent(PersistenceEventArgs e)
        {
            if (Saving != null)
            {
                Saving(this, e);
            }
        }

        public void TriggerSavedEvent(PersistenceEventArgs e)
        {
            if (Saved != null)
            {
                Saved(this, e);
            }
        }

        #endregion Methods 
    }
}
