/*
 * Wraps one of several transaction kinds behind a single Commit and Dispose pair: a database
 * connection, a new TransactionScope, a committable or dependent System.Transactions transaction,
 * or an EnterpriseServices transaction. Each constructor picks a private adapter derived from
 * TransactionAdapter<T>, which holds the wrapped object and disposes it. Callers Commit and then
 * Dispose: Commit forwards to the adapter and clears _RollbackRequired, and Dispose rolls back
 * first if that flag is still set, then disposes the adapter. Two explicit conversions expose the
 * underlying DbTransaction or System.Transactions.Transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.EnterpriseServices;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Elremex.DataAccess.Data;
using Elremex.DataAccess.Resources;
using IsolationLevel = System.Transactions.IsolationLevel;
using TransactionScope = System.Transactions.TransactionScope;

namespace Elremex.DataAccess
{
    public sealed class Transaction : ITransaction
    {
        #region Nested Types (7) 

        /// <summary>
        /// Base of every adapter: stores the wrapped object once and carries the shared dispose
        /// pattern; subclasses supply Commit and Rollback.
        /// </summary>
        private abstract class TransactionAdapter<TTransaction> : ITransactionAdapter
        {
            #region Fields (2) 

            private TTransaction _Transaction;
            private bool _Disposed;

            #endregion Fields 

            #region Constructors (1) 

            public TransactionAdapter(TTransaction transaction)
            {
                _Transaction = transaction;
            }

            #endregion Constructors 

            #region Finalizers (1) 

            /// <summary>
            /// Reached only if Dispose was never called, because Dispose suppresses finalization.
            /// </summary>
            ~TransactionAdapter()
            {
                Dispose(false);
            }

            #endregion Finalizers 

            #region Methods (4) 

            // Public Methods (3) 

            public void Dispose()
            {
                Dispose(true);

                GC.SuppressFinalize(this);
            }

            public abstract void Commit();
            public abstract void Rollback();

            #endregion Methods 

            #region Properties (2) 

            protected TTransaction Transaction
            {
                get
                {
                    return _Transaction;
                }
            }

            #endregion Properties 

            #region ITransactionAdapter Implementation

            /// <summary>
            /// Gives Transaction's System.Transactions conversion the raw wrapped object so it can
            /// test its runtime type.
            /// </summary>
            object ITransactionAdapter.Transaction
            {
                get { return Transaction; }
            }

            #endregion

            #region IDisposable<TransactionAdapter<TTransaction>> Members

            /// <summary>
            /// _Disposed makes a second Dispose do nothing. The wrapped object is disposed only if
            /// it implements IDisposable, and never from the finalizer, where it may be finalized.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!_Disposed)
                {
                    var o = Transaction as IDisposable;

                    if (disposing && o != null)
                    {
                        o.Dispose();
                    }

                    _Disposed = true;
                }
            }

            #endregion
        }

        /// <summary>
        /// Wraps the connection in the Data namespace's DbConnectionAdapter and opens it at once,
        /// while the database transaction itself is begun lazily.
        /// </summary>
        private class DbConnectionAdapter : TransactionAdapter<IDbConnection>
        {
            #region Fields (1) 

            /// <summary>
            /// Null until ActualTransaction is first read; Commit, Rollback and the DbTransaction
            /// conversion all read it, so each begins a transaction if none exists yet.
            /// </summary>
            private IDbTransaction _ActualTransaction;

            #endregion Fields 

            #region Constructors (2) 

            public DbConnectionAdapter(IDbConnection connection)
                : base(new Elremex.DataAccess.Data.DbConnectionAdapter(connection))
            {
                // Opening here lets ActualTransaction call BeginTransaction later without checking
                // connection state.
                Transaction.Open();
            }

            #endregion Constructors 

            #region Methods (4) 

            // Public Methods (3) 

            public override void Commit()
            {
                ActualTransaction.Commit();
            }

            public override void Rollback()
            {
                ActualTransaction.Rollback();
            }

            // Protected Methods (1) 

            protected override void Dispose(bool disposing)
            {
                // A database transaction that was begun is disposed before its connection, which
                // the base class disposes afterwards. The finalizer begins and disposes nothing.
                if (disposing && _ActualTransaction != null)
                {
                    _ActualTransaction.Dispose();
                }
                base.Dispose(disposing);
            }

            #endregion Methods 

            #region Properties (1) 

            public IDbTransaction ActualTransaction
            {
                get
                {
                    if (_ActualTransaction == null)
                    {
                        _ActualTransaction = Transaction.BeginTransaction();
                    }

                    return _ActualTransaction;
                }
            }

            #endregion Properties
        }

        /// <summary>
        /// Commit only marks the scope complete; the actual commit happens when the base class
        /// disposes the scope.
        /// </summary>
        private class TransactionScopeAdapter : TransactionAdapter<TransactionScope>
        {
            #region Constructors (1) 

            public TransactionScopeAdapter(TransactionScope transaction)
                : base(transaction)
            {
            }

            #endregion Constructors 

            #region Methods (2) 

            // Public Methods (2) 

            public override void Commit()
            {
                Transaction.Complete();
            }

            public override void Rollback()
            {
                // There's no need to rollback the transaction since
                // TransactionScope automatically does this
            }

            #endregion Methods 
        }

        /// <summary>
        /// Shared Rollback for both System.Transactions adapters; rolling back a dependent clone
        /// aborts the whole transaction it came from.
        /// </summary>
        private abstract class ExplicitTransactionAdapter : TransactionAdapter<System.Transactions.Transaction>
        {
            #region Constructors (1) 

            public ExplicitTransactionAdapter(System.Transactions.Transaction transaction)
                : base(transaction)
            {
            }

            #endregion Constructors 

            #region Methods (1) 

            // Public Methods (1) 

            public override void Rollback()
            {
                Transaction.Rollback();
            }

            #endregion Methods 
        }

        private class CommittableTransactionAdapter : ExplicitTransactionAdapter
        {
            #region Constructors (1) 

            public CommittableTransactionAdapter(CommittableTransaction transaction)
                : base(transaction)
            {
            }

            #endregion Constructors 

            #region Methods (1) 

            // Public Methods (1) 

            public override void Commit()
            {
                ((CommittableTransaction)Transaction).Commit();
            }

            #endregion Methods 
        }

        /// <summary>
        /// Complete only reports this clone as done; the root transaction commits when its own
        /// owner commits it.
        /// </summary>
        private class DependentTransactionAdapter : ExplicitTransactionAdapter
        {
            #region Constructors (1) 

            public DependentTransactionAdapter(DependentTransaction transaction)
                : base(transaction)
            {
            }

            #endregion Constructors 

            #region Methods (1) 

            // Public Methods (1) 

            public override void Commit()
            {
                ((DependentTransaction)Transaction).Complete();
            }

            #endregion Methods 
        }

        /// <summary>
        /// Commit and Rollback forward to the COM+ transaction's Commit and Abort methods.
        /// </summary>
        private class EnterpriseTransactionAdapter : TransactionAdapter<System.EnterpriseServices.ITransaction>
        {
            #region Constructors (1) 

            public EnterpriseTransactionAdapter(System.EnterpriseServices.ITransaction transaction)
                : base(transaction)
            {
            }

            #endregion Constructors 

            #region Methods (2) 

            // Public Methods (2) 

            public override void Commit()
            {
                Transaction.Commit(0, 1, 0);
            }

            public override void Rollback()
            {
                BOID boid = default(BOID);

                Transaction.Abort(ref boid, 0, 0);
            }

            #endregion Methods 
        }

        /// <summary>
        /// Lets Transaction hold any adapter without knowing the wrapped type; Transaction calls
        /// Rollback only from Dispose(true).
        /// </summary>
        private interface ITransactionAdapter : IDisposable
        {
            #region Methods (2) 

            // Public Methods (2) 

            void Commit();
            void Rollback();

            #endregion Methods 

            #region Properties (1) 

            object Transaction
            { get; }

            #endregion Properties 
        }

        #endregion Nested Types 

        #region Fields (3) 

        /// <summary>
        /// Chosen once by a constructor and never replaced; Commit, Dispose and the
        /// System.Transactions conversion allow it to be null.
        /// </summary>
        private ITransactionAdapter _Transaction;
        private bool _Disposed;
        /// <summary>
        /// Set by the constructors that wrap a connection, a committable or a dependent
        /// transaction, and cleared after a successful Commit or once Dispose has rolled back, so
        /// Dispose rolls back only uncommitted work.
        /// </summary>
        private bool _RollbackRequired;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Example: with no ambient transaction, the new scope becomes ambient, Commit calls
        /// Complete, and Dispose then commits, while Dispose without Commit rolls back. With an
        /// ambient transaction, a dependent clone is taken, and Dispose without Commit calls
        /// Rollback, aborting the ambient transaction too.
        /// </summary>
        public Transaction()
        {
            var transaction = System.Transactions.Transaction.Current;

            if (transaction == null)
            {
                _Transaction = new TransactionScopeAdapter(new TransactionScope());
            }
            else
            {
                // With RollbackIfNotComplete, the parent aborts if it tries to commit before this
                // clone calls Complete.
                _Transaction = new DependentTransactionAdapter(transaction.DependentClone(DependentCloneOption.RollbackIfNotComplete));

                _RollbackRequired = true;
            }
        }

        /// <summary>
        /// The adapter opens the connection here, so a closed or invalid connection fails at
        /// construction rather than at Commit.
        /// </summary>
        public Transaction(IDbConnection connection)
        {
            _Transaction = new DbConnectionAdapter(connection);
            _RollbackRequired = true;
        }

        #endregion Constructors 

        #region Initializers (4) 

        private Transaction(System.Transactions.Transaction transaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }
        }

        public Transaction(CommittableTransaction transaction)
        {
            _Transaction = new CommittableTransactionAdapter(transaction);
            _RollbackRequired = true;
        }

        /// <summary>
        /// Leaves _RollbackRequired false, so Dispose never calls Rollback and relies on disposing
        /// the scope.
        /// </summary>
        private Transaction(TransactionScope transaction)
        {
            _Transaction = new TransactionScopeAdapter(transaction);
        }

        private Transaction(System.EnterpriseServices.ITransaction transaction)
        {
            _Transaction = new EnterpriseTransactionAdapter(transaction);
        }

        #endregion Initializers 

        #region Finalizers (1) 

        ~Transaction()
        {
            Dispose(false);
        }

        #endregion Finalizers 

        #region Methods (9) 

        // Public Methods (3)

        public void Commit()
        {
            // If the adapter's Commit throws, OnCommitted is skipped, the flag stays set, and
            // Dispose still rolls back.
            if (_Transaction != null)
            {
                _Transaction.Commit();
                OnCommitted(new EventArgs());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the ADO.NET transaction only for a connection-based instance, beginning one if
        /// none exists yet; a Data.DbTransactionAdapter wrapper is unwrapped first, and any other
        /// instance gives null.
        /// </summary>
        public static explicit operator DbTransaction(Transaction t)
        {
            DbConnectionAdapter dbConnectionAdapter = t._Transaction as DbConnectionAdapter;

            if (dbConnectionAdapter != null)
            {
                IDbTransaction transaction = dbConnectionAdapter.ActualTransaction;

                Elremex.DataAccess.Data.DbTransactionAdapter dbTransactionAdapter = transaction as Elremex.DataAccess.Data.DbTransactionAdapter;

                if (dbTransactionAdapter != null)
                {
                    transaction = dbTransactionAdapter.DbTransaction;
                }

                // A provider transaction that is not a DbTransaction also gives null.
                return transaction as DbTransaction;
            }

            return null;
        }

        /// <summary>
        /// Explicit System.Transactions adapters return their wrapped transaction; a scope-based
        /// instance returns Transaction.Current, which is the scope's transaction only while that
        /// scope is still current; any other wrapped object gives null.
        /// </summary>
        public static explicit operator System.Transactions.Transaction(Transaction t)
        {
            if (t._Transaction == null)
            {
                return null;
            }

            var transaction = t._Transaction.Transaction as System.Transactions.Transaction;

            if (transaction == null)
            {
                var transactionScope = t._Transaction.Transaction as TransactionScope;

                if (transactionScope != null)
                {
                    transaction = System.Transactions.Transaction.Current;
                }
            }

            return transaction;
        }

        // Private Methods (4)

        private void OnCommitted(EventArgs e)
        {
            // Clearing the flag makes a later Dispose skip Rollback and only dispose the adapter.
            _RollbackRequired = false;
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                // Rollback runs before the adapter is disposed, and the flag is cleared so it
                // never runs twice. From the finalizer the adapter is left to its own finalizer.
                if (disposing && _RollbackRequired)
                {
                    if (_Transaction != null)
                    {
                        _Transaction.Rollback();
                    }

                    _RollbackRequired = false;
                }

                // For a scope adapter, this is what finally commits a completed scope or rolls
                // back an uncompleted one.
                if (disposing && _Transaction != null)
                {
                    _Transaction.Dispose();
                }

                _Disposed = true;
            }
        }

        #endregion Methods 
    }
}
