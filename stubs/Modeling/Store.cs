// Stand-in for the Visual Studio modeling runtime: the store that holds a model's elements, with
// its transactions, rules fired at commit, undo on rollback, and change events.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling
{
    public class Store : IServiceProvider, IDisposable
    {
        private IServiceProvider _ServiceProvider;
        private List<DomainModel> _DomainModels = new List<DomainModel>();
        private int _Silence;

        public Store(params Type[] domainModelTypes)
            : this(null, domainModelTypes)
        {
        }

        public Store(IServiceProvider serviceProvider, params Type[] domainModelTypes)
        {
            _ServiceProvider = serviceProvider;
            List<Type> types = new List<Type>();
            foreach (Type type in domainModelTypes)
            {
                // A model is loaded after the models its types derive from.
                foreach (Type extra in RequiredModels(type)) if (!types.Contains(extra)) types.Add(extra);
                if (!types.Contains(type)) types.Add(type);
            }
            foreach (Type type in types)
            {
                _DomainModels.Add((DomainModel)Activator.CreateInstance(type, this));
            }
            DomainDataDirectory = new DomainDataDirectory(_DomainModels);
            DefaultPartition = new Partition(this);
            ElementFactory = new ElementFactory(DefaultPartition);
            TransactionManager = new TransactionManager(this);
            RuleManager = new RuleManager(_DomainModels);
            EventManagerDirectory = new EventManagerDirectory();
            PropertyBag = new Dictionary<object, object>();
        }

        private static IEnumerable<Type> RequiredModels(Type type)
        {
            foreach (DependsOnDomainModelAttribute attribute in type.GetCustomAttributes(typeof(DependsOnDomainModelAttribute), true))
            {
                yield return attribute.ExtendedDomainModelType;
            }
        }

        public Partition DefaultPartition { get; private set; }
        public DomainDataDirectory DomainDataDirectory { get; private set; }
        public ElementDirectory ElementDirectory { get { return DefaultPartition.ElementDirectory; } }
        public ElementFactory ElementFactory { get; private set; }
        public TransactionManager TransactionManager { get; private set; }
        public RuleManager RuleManager { get; private set; }
        public EventManagerDirectory EventManagerDirectory { get; private set; }
        public Dictionary<object, object> PropertyBag { get; private set; }
        public bool Disposed { get; private set; }
        public ICollection<DomainModel> DomainModels { get { return _DomainModels.AsReadOnly(); } }

        public bool TransactionActive { get { return TransactionManager.InTransaction; } }

        public bool InUndoRedoOrRollback { get { return _Silence > 0; } }

        private Dictionary<Guid, IMonikerResolver> _MonikerResolvers = new Dictionary<Guid, IMonikerResolver>();

        public void AddMonikerResolver(Guid domainModelId, IMonikerResolver resolver) { _MonikerResolvers[domainModelId] = resolver; }

        public IMonikerResolver FindMonikerResolver(Guid domainModelId)
        {
            IMonikerResolver resolver;
            _MonikerResolvers.TryGetValue(domainModelId, out resolver);
            return resolver;
        }

        /// <summary>
        /// The moniker is resolved by the resolver of the model that holds its class.
        /// </summary>
        internal void ResolveMoniker(Moniker moniker)
        {
            Type type = DomainDataDirectory.GetDomainClass(moniker.MonikerKey.DomainClassId).ImplementationClass;
            IMonikerResolver resolver = null;
            foreach (DomainModel model in _DomainModels)
            {
                if (Array.IndexOf(model.GetTypes(), type) >= 0) resolver = FindMonikerResolver(model.DomainModelId);
            }
            if (resolver == null) throw new InvalidOperationException("No moniker resolver for " + type);
            resolver.ResolveMoniker(moniker);
        }

        public T GetDomainModel<T>() where T : DomainModel
        {
            foreach (DomainModel model in _DomainModels)
            {
                T found = model as T;
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// The loaded model whose assembly holds the type.
        /// </summary>
        internal DomainModel GetDomainModelOf(Type type)
        {
            foreach (DomainModel model in _DomainModels)
            {
                if (Array.IndexOf(model.GetTypes(), type) >= 0) return model;
            }
            foreach (DomainModel model in _DomainModels)
            {
                if (model.GetType().Assembly == type.Assembly) return model;
            }
            throw new ArgumentException("No loaded domain model makes " + type, "type");
        }

        public object GetService(Type serviceType)
        {
            return _ServiceProvider != null ? _ServiceProvider.GetService(serviceType) : null;
        }

        /// <summary>
        /// Dispose here only sets Disposed and frees nothing. Nothing in this stub checks that
        /// flag, so the store can still be used after Dispose. The modeling runtime's Store instead
        /// tears down its partitions and loaded domain models when disposed.
        /// </summary>
        public void Dispose()
        {
            Disposed = true;
        }

        #region Changes

        internal void CheckTransaction()
        {
            if (!TransactionManager.InTransaction && _Silence == 0)
            {
                throw new InvalidOperationException("The store can only be changed inside a transaction.");
            }
        }

        /// <summary>
        /// While the returned scope is open, changes are neither recorded nor fired.
        /// </summary>
        internal IDisposable Silence()
        {
            _Silence++;
            return new Scope(() => _Silence--);
        }

        internal void Record(ElementEventArgs change, Action undo)
        {
            if (_Silence > 0) return;
            Transaction transaction = TransactionManager.CurrentTransaction;
            transaction.Record(change, undo);
            RuleManager.Fire(change, TimeToFire.Inline);
        }

        private sealed class Scope : IDisposable
        {
            private Action _End;
            public Scope(Action end) { _End = end; }
            public void Dispose() { if (_End != null) _End(); _End = null; }
        }

        #endregion
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DependsOnDomainModelAttribute : Attribute
    {
        public DependsOnDomainModelAttribute(Type extendedDomainModelType) { ExtendedDomainModelType = extendedDomainModelType; }
        public Type ExtendedDomainModelType { get; private set; }
    }

    public class TransactionManager
    {
        private Store _Store;
        private Stack<Transaction> _Transactions = new Stack<Transaction>();

        internal TransactionManager(Store store)
        {
            _Store = store;
        }

        public bool InTransaction { get { return _Transactions.Count > 0; } }
        public Transaction CurrentTransaction { get { return InTransaction ? _Transactions.Peek() : null; } }
        public Transaction TopLevelTransaction { get { return InTransaction ? _Transactions.ToArray()[_Transactions.Count - 1] : null; } }

        public Transaction BeginTransaction() { return BeginTransaction(string.Empty, false); }
        public Transaction BeginTransaction(string name) { return BeginTransaction(name, false); }

        public Transaction BeginTransaction(string name, bool isSerializing)
        {
            Transaction transaction = new Transaction(_Store, CurrentTransaction, name, isSerializing || (InTransaction && CurrentTransaction.IsSerializing));
            _Transactions.Push(transaction);
            return transaction;
        }

        internal void End(Transaction transaction)
        {
            if (_Transactions.Peek() != transaction) throw new InvalidOperationException("Transactions must end innermost first.");
            _Transactions.Pop();
        }
    }

    public class TransactionContext
    {
        private Dictionary<object, object> _ContextInfo = new Dictionary<object, object>();
        public Dictionary<object, object> ContextInfo { get { return _ContextInfo; } }
    }

    /// <summary>
    /// Changes made inside a transaction are kept on commit, with the rules fired, and undone on
    /// rollback or on dispose without commit.
    /// </summary>
    public class Transaction : IDisposable
    {
        private Store _Store;
        private Transaction _Parent;
        private List<KeyValuePair<ElementEventArgs, Action>> _Changes = new List<KeyValuePair<ElementEventArgs, Action>>();
        private List<Moniker> _Monikers = new List<Moniker>();
        private int _LocalFired;

        internal Transaction(Store store, Transaction parent, string name, bool isSerializing)
        {
            _Store = store;
            _Parent = parent;
            Name = name;
            IsSerializing = isSerializing;
            IsActive = true;
            Context = parent != null ? parent.Context : new TransactionContext();
        }

        public string Name { get; private set; }
        public bool IsSerializing { get; private set; }
        public bool IsActive { get; private set; }
        public bool IsNested { get { return _Parent != null; } }
        public Transaction Parent { get { return _Parent; } }
        public TransactionContext Context { get; private set; }
        public Store Store { get { return _Store; } }
        public bool HasPendingChanges { get { return _Changes.Count > 0; } }

        internal void Record(ElementEventArgs change, Action undo)
        {
            _Changes.Add(new KeyValuePair<ElementEventArgs, Action>(change, undo));
        }

        internal void AddMoniker(Moniker moniker)
        {
            _Monikers.Add(moniker);
        }

        /// <summary>
        /// Resolves the monikers read in this transaction if it serializes, else hands them on;
        /// then fires the local-commit rules, and at the top level the top-level-commit rules too, over
        /// every change, including those the rules themselves make; then raises the events.
        /// </summary>
        public void Commit()
        {
            if (!IsActive) throw new InvalidOperationException("The transaction is not active.");

            if (IsSerializing || _Parent == null)
            {
                foreach (Moniker moniker in _Monikers) _Store.ResolveMoniker(moniker);
            }
            else
            {
                _Parent._Monikers.AddRange(_Monikers);
            }
            _Monikers.Clear();

            for (; _LocalFired < _Changes.Count; _LocalFired++)
            {
                _Store.RuleManager.Fire(_Changes[_LocalFired].Key, TimeToFire.LocalCommit);
            }
            if (_Parent == null)
            {
                for (int i = 0; i < _Changes.Count; i++)
                {
                    _Store.RuleManager.Fire(_Changes[i].Key, TimeToFire.TopLevelCommit);
                    for (; _LocalFired < _Changes.Count; _LocalFired++)
                    {
                        _Store.RuleManager.Fire(_Changes[_LocalFired].Key, TimeToFire.LocalCommit);
                    }
                }
            }

            IsActive = false;
            _Store.TransactionManager.End(this);
            if (_Parent != null)
            {
                foreach (KeyValuePair<ElementEventArgs, Action> change in _Changes) _Parent._Changes.Add(change);
                _Parent._LocalFired = _Parent._Changes.Count;
            }
            else
            {
                foreach (KeyValuePair<ElementEventArgs, Action> change in _Changes) _Store.EventManagerDirectory.Raise(change.Key);
            }
        }

        public void Rollback()
        {
            if (!IsActive) return;
            using (_Store.Silence())
            {
                for (int i = _Changes.Count - 1; i >= 0; i--) _Changes[i].Value();
            }
            _Changes.Clear();
            IsActive = false;
            _Store.TransactionManager.End(this);
        }

        public void Dispose()
        {
            if (IsActive) Rollback();
        }
    }
}
