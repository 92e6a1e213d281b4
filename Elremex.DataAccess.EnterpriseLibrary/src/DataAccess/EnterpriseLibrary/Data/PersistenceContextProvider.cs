namespace Elremex.DataAccess.EnterpriseLibrary.Data
{
  using System;
  using Microsoft.Practices.EnterpriseLibrary.Data;

  /// <summary>
  /// Provides the centralized <see cref="IPersistenceContext"/> factory.
  /// </summary>
  /// <seealso cref="IPersistenceContext"/>
  public sealed class PersistenceContextProvider : IPersistenceContextProvider
  {
    private Database _Database;

    /// <summary>
    /// Initializes a new instance of the <see cref="PersistenceContextProvider"/> class.
    /// </summary>
    /// <param name="database">
    /// The database with which to work. Cannot be null.
    /// </param>
    public PersistenceContextProvider(Database database)
    {
      // The database is stored unchecked; a null one fails only when a context is created.
      _Database = database;
    }

    /// <summary>
    /// Creates a <see cref="IPersistenceContext"/> in which <see cref="IDataMapper"/> operations can be performed.
    /// </summary>
    /// <returns>
    /// A <see cref="IPersistenceContext"/>
    /// </returns>
    public IPersistenceContext CreatePersistenceContext()
    {
      // Every call opens a new connection and transaction. The returned object is a
      // PersistenceContext, which is IDisposable, and the caller owns it.
      return new PersistenceContext(_Database);
    }

    /// <summary>
    /// Creates a <see cref="IPersistenceContext"/> in which <see cref="IDataMapper"/> operations can be performed.
    /// </summary>
    /// <param name="forceAction">
    /// A <see cref="Boolean"/> indicating whether or not DataMappers should save or delete a <see cref="IDomainEntity"/> instance even if it has not been modified.
    /// </param>
    /// <returns>
    /// A <see cref="IPersistenceContext"/>
    /// </returns>
    public IPersistenceContext CreatePersistenceContext(bool forceAction)
    {
      // forceAction makes mappers write or delete even unmodified entities.
      return new PersistenceContext(_Database, forceAction);
    }
  }
}
