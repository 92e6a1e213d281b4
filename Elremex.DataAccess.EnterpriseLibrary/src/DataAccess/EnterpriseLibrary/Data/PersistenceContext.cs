namespace Elremex.DataAccess.EnterpriseLibrary.Data
{
  using System;
  using System.Data;
  using System.Data.Common;
  using Microsoft.Practices.EnterpriseLibrary.Data;

  /// <summary>
  /// Provides the context in which data persistence operations is being executed against an underlying database.
  /// </summary>
  /// <seealso cref="IPersistenceContext"/>
  public sealed class PersistenceContext : IPersistenceContext, IDisposable
  {
    private bool _ForceAction;
    private ITransaction _Transaction;
    private IDbConnection _Connection;

    private bool _Disposed;
    /// <summary>
    /// True only when this context created the transaction itself. A transaction passed in by the
    /// caller is never disposed here.
    /// </summary>
    private bool _DisposeTransaction;

    /// <summary>
    /// Initializes a new instance of the <see cref="PersistenceContext"/> class.
    /// </summary>
    /// <param name="database">The <see cref="Database"/> with which this persistence context will work.</param>
    public PersistenceContext(Database database)
      : this(database, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PersistenceContext"/> class.
    /// </summary>
    /// <param name="database">The <see cref="Database"/> with which this persistence context will work.</param>
    /// <param name="forceAction">A <see cref="Boolean"/> indicating whether or not persistence action should be forced.</param>
    public PersistenceContext(Database database, bool forceAction)
    {
      _ForceAction = forceAction;

      // This context owns the connection and the transaction built on it, and disposes both.
      _Connection = database.CreateConnection();
      _Transaction = new Transaction(_Connection);

      _DisposeTransaction = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PersistenceContext"/> class.
    /// </summary>
    /// <param name="forceAction">A <see cref="Boolean"/> indicating whether or not persistence action should be forced.</param>
    /// <param name="transaction">The <see cref="ITransaction"/> with which this persistence context will work.</param>
    public PersistenceContext(bool forceAction, ITransaction transaction)
    {
      // The caller keeps ownership of this transaction. _Connection stays null, so Dispose
      // releases nothing.
      if (transaction == null) throw new ArgumentNullException("transaction");

      _ForceAction = forceAction;
      _Transaction = transaction;
    }

    /// <summary>
    /// Destructor.
    /// </summary>
    ~PersistenceContext()
    {
      // The finalizer runs only when Dispose was never called.
      Dispose(false);
    }

    /// <summary>
    /// Commits the context and its underlying <see cref="ITransaction"/>.
    /// </summary>
    public void Commit()
    {
      // Committing does not dispose the context; callers must still dispose it.
      _Transaction.Commit();
    }

    /// <summary>
    /// <see cref="IDisposable.Dispose"/>.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Provides the resource cleanup implementation.
    /// </summary>
    /// <param name="disposing">
    /// Indicates whether or not dispose has been called or called from the finalizer.
    /// </param>
    private void Dispose(bool disposing)
    {
      // Calls after the first do nothing. The finalizer leaves the transaction and the
      // connection to their own finalizers.
      if (_Disposed == false)
      {
        if (disposing && _DisposeTransaction)
        {
          // The transaction is disposed before the connection it was created on.
          Transaction.Dispose();
        }

        if (disposing && _Connection != null)
        {
          _Connection.Dispose();
        }

        _Disposed = true;
      }
    }

    /// <summary>
    /// Gets a <see cref="Boolean"/> value indicating whether or not the instance is to be saved or deleted 
    /// even if it is not new nor modified.
    /// </summary>
    public bool ForceAction
    {
      get { return _ForceAction; }
    }

    /// <summary>
    /// Gets the <see cref="ITransaction"/> that wraps the necessary ADO.NET entities to execute data operations in a transaction.
    /// </summary>
    public ITransaction Transaction
    {
      get { return _Transaction; }
    }
  }
}
