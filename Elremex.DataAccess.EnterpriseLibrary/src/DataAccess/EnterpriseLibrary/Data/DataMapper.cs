namespace Elremex.DataAccess.EnterpriseLibrary.Data
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Runtime.CompilerServices;
  using Elremex.Collections;
  using DataAccess.Collections;
  using DataAccess.Data;
  using Microsoft.Practices.EnterpriseLibrary.Data;
  using Elremex.Resources;

  /// <summary>
  /// Provides the base abstract class for all data mappers.
  /// </summary>
  /// <typeparam name="TDomainEntity">The type of the <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> implementing this instance.</typeparam>
  public abstract class DataMapper<TDomainEntity, TPrimaryKey, TDataTransferObject> : DataMapperBase<TDomainEntity, TPrimaryKey, TDataTransferObject>
    where TDomainEntity : DomainEntity<TPrimaryKey, TDataTransferObject> 
    where TPrimaryKey : IPrimaryKey, new()
    where TDataTransferObject: class, IDataTransferObject, new()
  {
    /// <summary>
    /// Every command issued by this mapper runs against this database.
    /// </summary>
    private Database _Database;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataMapper<TDomainEntity, TPrimaryKey, TDataTransferObject>"/> class.
    /// </summary>
    /// <param name="database">
    /// The <see cref="Database"/> to which commands will be issued. Cannot be <c>null</c>.
    /// </param>
    /// <param name="instanceCreator">
    /// A <see cref="DomainEntityCreateHandler<TDomainEntity>"/> delegate used to create new 
    /// instances of the <see cref="DataMapper<TDomainEntity, TPrimaryKey, TDataTransferObject>"/>. Cannot be null.
    /// </param>
    /// <param name="cacheManager">
    /// The <see cref="ICacheManager"/> used by the <see cref="DataMapper<TDomainEntity, TPrimaryKey, TDataTransferObject>"/>. When null, caching is disabled.
    /// </param>
    protected DataMapper(Database database, DomainEntityCreateHandler<TDomainEntity> instanceCreator, ICacheManager cacheManager)
      : base(instanceCreator, cacheManager)
    {
      _Database = database;
    }

    /// <summary>
    /// Occurs when executing commands to refresh instances.
    /// </summary>
    public event EventHandler<DataMapperEventArgs<TDomainEntity>> Refreshed;

    /// <summary>
    /// Occurs before executing commands to refresh instances.
    /// </summary>
    public event EventHandler<DataMapperEventArgs<TDomainEntity>> Refreshing;

    /// <summary>
    /// Occurs after executing commands to delete instances.
    /// </summary>
    public event EventHandler<DataMapperEventArgs<TDomainEntity>> Deleted;

    /// <summary>
    /// Occurs after executing commands to insert instances.
    /// </summary>
    public event EventHandler<DataMapperEventArgs<TDomainEntity>> Inserted;

    /// <summary>
    /// Occurs after executing commands to update instances.
    /// </summary>
    public event EventHandler<DataMapperEventArgs<TDomainEntity>> Updated;

    /// <summary>
    /// Occurs before executing commands to delete instances.
    /// </summary>
    public event EventHandler<DataMapperEventArgs<TDomainEntity>> Deleting;

    /// <summary>
    /// Occurs before executing commands to insert instances.
    /// </summary>
    public event EventHandler<DataMapperEventArgs<TDomainEntity>> Inserting;

    /// <summary>
    /// Occurs before executing commands to update instances.
    /// </summary>
    public event EventHandler<DataMapperEventArgs<TDomainEntity>> Updating;

    /// <summary>
    /// Creates a collection of <see cref="DbCommand"/> to load or refresh a <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/>.
    /// </summary>
    /// <param name="key">
    /// The <typeparamref name="TPrimaryKey"/> created from this instance of a <see cref="DataMapper"/>.
    /// Use this key to query the <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/>.
    /// </param>
    /// <returns>
    /// A <see cref="IList<DbCommand>"/>. 
    /// </returns>
    protected abstract IList<DbCommand> CreateSelectCommands(TPrimaryKey key);


    /// <summary>
    /// Creates a collection of <see cref="DbCommand"/> to delete a database entry.
    /// </summary>
    /// <param name="data">The <typeparamref name="TDataTransferObject"/> that holds the data.</param>
    /// <returns>
    /// A <see cref="IList<DbCommand>"/>. 
    /// </returns>
    protected abstract IList<DbCommand> CreateDeleteCommands(TDataTransferObject data);

    /// <summary>
    /// Creates a collection of <see cref="DbCommand"/> to insert a new database entry.
    /// </summary>
    /// <param name="data">The <typeparamref name="TDataTransferObject"/> that holds the data.</param>
    /// <returns>
    /// A <see cref="IList<DbCommand>"/>. 
    /// </returns>
    protected abstract IList<DbCommand> CreateInsertCommands(TDataTransferObject data);

    /// <summary>
    /// Creates a collection of <see cref="DbCommand"/> to update an existing database entry.
    /// </summary>
    /// <param name="data">The <typeparamref name="TDataTransferObject"/> that holds the data.</param>
    /// <returns>
    /// A <see cref="IList<DbCommand>"/>. 
    /// </returns>
    protected abstract IList<DbCommand> CreateUpdateCommands(TDataTransferObject data);

    /// <summary>
    /// Gets the <see cref="TDataTransferObject"/> based on the <see cref="IList{IDataRecord}"/> supplied.
    /// </summary>
    /// <param name="records">The records from which the data is read.</param>
    /// <returns>A <see cref="TDataTransferObject"/></returns>
    protected abstract TDataTransferObject GetDataTransferObject(IList<IDataRecord> records);

    #region Members of DataMapperBase<TDomainEntity,TPrimaryKey,TDataTransferObject>

    /// <summary>
    /// Finds a <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> based on the given <paramref name="key"/>.
    /// </summary>
    /// <param name="key">
    /// The <typeparamref name="TPrimaryKey"/> created in this instance of a <see cref="DataMapper"/>.
    /// Use this key to query the <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/>.
    /// </param>
    /// <returns>
    /// A <typeparamref name="TDomainEntity"/> if it matches the key, otherwise null.
    /// </returns>
    public override TDomainEntity Find(TPrimaryKey key, DataMapperCollection dataMappers)
    {
      TDomainEntity domainModel = default(TDomainEntity);

      // The database is queried only when GetInstance gives back null.
      domainModel = base.GetInstance(key, domainModel);

      if (domainModel == null)
      {
        // If no loaded row carries the requested key, null is returned.
        DomainEntityKeyedCollection<TDomainEntity> loaded = Load(CreateSelectCommands(key), dataMappers);

        if (loaded.Contains(key))
        {
          domainModel = loaded[key];
        }
      }
      
      return domainModel;
    }
    /// <summary>
    /// Refreshes the attributes of a <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> using the DataMapper.
    /// </summary>
    /// <param name="domainModel">
    /// The <typeparamref name="TDomainEntity"/> to refresh.
    /// </param>
    protected override void Refresh(TDomainEntity domainModel)
    {
      if (domainModel == null) throw new ArgumentNullException("domainModel");

      // The select commands are disposed when this block ends, including when a command or handler
      // throws.
      using (DisposableCollection<DbCommand> commands = new DisposableCollection<DbCommand>(CreateSelectCommands((TPrimaryKey)domainModel.Id)))
      {
        // Refreshing handlers see the commands before any of them has run.
        OnRefreshing(domainModel, commands);

        // The whole batch is traced before anything executes, so the trace shows every command
        // even if a later one fails.
        foreach (DbCommand cmd in commands)
        {
          Traces.TraceBeforeCommand(Configuration.DataSwitch, cmd, "ExecuteReader");
        }

        using (DataReaderCollection<IDataReader> readers = new DataReaderCollection<IDataReader>())
        {
          // Commands run in list order and each adds one reader. All readers stay open together,
          // so GetDataTransferObject gets one record per command.
          foreach (DbCommand cmd in commands)
          {
            readers.Add(Database.ExecuteReader(cmd));
            Traces.TraceAfterCommand(Configuration.DataSwitch, cmd, "ExecuteReader");
          }

          // A row that is no longer stored leaves nothing to read, and the entity as it was.
          if (!readers.Read()) throw new InvalidOperationException(SR.DomainEntityNotFound);

          if (Configuration.DataSwitch.TraceVerbose)
          {
            foreach (IDataReader reader in readers)
            {
              object[] values = new object[reader.FieldCount];

              reader.GetValues(values);
            }
          }

          // The data goes into the existing instance rather than a new one, so references held
          // elsewhere keep pointing at it.
          TransferData(domainModel, GetDataTransferObject(readers.DataRecords));
        }

        // The readers are closed by now, before the Refreshed handlers run.
        OnRefreshed(domainModel, commands);
      }
    }

    /// <summary>
    /// Runs all commands, then walks their readers in step. Each row produces one entity built from
    /// the current record of every reader. When no rows come back, the result is an empty
    /// collection.
    /// </summary>
    protected DomainEntityKeyedCollection<TDomainEntity> Load(IList<DbCommand> cmds, DataMapperCollection dataMappers)
    {
      TDomainEntity domainModel;
      TDataTransferObject data;
      TPrimaryKey primaryKey;

      List<TDomainEntity> list = new List<TDomainEntity>();

      using (DisposableCollection<DbCommand> commands = new DisposableCollection<DbCommand>(cmds))
      {
        foreach (DbCommand cmd in commands)
        {
          Traces.TraceBeforeCommand(Configuration.DataSwitch, cmd, "ExecuteReader");
        }

        using (DataReaderCollection<IDataReader> readers = new DataReaderCollection<IDataReader>())
        {
          foreach (DbCommand cmd in commands)
          {
            readers.Add(Database.ExecuteReader(cmd));
            Traces.TraceAfterCommand(Configuration.DataSwitch, cmd, "ExecuteReader");
          }

          // Each Read advances the readers together, and the loop ends when it returns false.
          while (readers.Read())
          {
            if (Configuration.DataSwitch.TraceVerbose)
            {
              foreach (IDataReader reader in readers)
              {
                object[] values = new object[reader.FieldCount];

                reader.GetValues(values);
              }
            }

            data = GetDataTransferObject(readers.DataRecords);
            domainModel = CreateDomainEntity(data);

            // dataMappers is passed on unchecked and may be null.
            domainModel.DataMappers = dataMappers;

            TransferData(domainModel, data);

            primaryKey = (TPrimaryKey)domainModel.Id;

            // The list receives what GetInstance returns, which need not be the instance just
            // built.
            list.Add(GetInstance(primaryKey, domainModel));
          }
        }
      }

      return new DomainEntityKeyedCollection<TDomainEntity>(list);
    }

    /// <summary>
    /// Deletes the <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> from the persistence layer.
    /// </summary>
    /// <param name="domainModel">
    /// The <typeparamref name="TDomainEntity"/> instance to delete.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// Thrown when the <paramref name="context"/> or <paramref name="domainModel"/> is null.
    /// </exception>
    protected override void Delete(TDomainEntity domainModel, IPersistenceContext context)
    {
      if (context == null) throw new ArgumentNullException("context");
      if (domainModel == null) throw new ArgumentNullException("domainModel");
      // A new entity is rejected before any event is raised.
      if (domainModel.IsNew) throw new InvalidOperationException(SR.CannotDeleteNewDomainEntity);

      // The entity's Deleting handlers run before GetData is called, so changes they make reach
      // the delete commands.
      domainModel.TriggerDeletingEvent(new PersistenceEventArgs(context));

      if (context.ForceAction || domainModel.IsNew == false)
      {
        using (DisposableCollection<DbCommand> commands = new DisposableCollection<DbCommand>(CreateDeleteCommands((TDataTransferObject)domainModel.GetData())))
        {
          // Work around for EntLibrary 3.1.
          // The Database in Entlibrary 3.1 has an overload to execute a DbCommand or IDbCommand. But because this library needs to have to 
          // work with both a DbCommand and an IDbCommand requires that we execute the command using DbCommand.

          Transaction trans = context.Transaction as Transaction;

          // The context's database transaction is attached only when it is this library's Transaction
          // type over a connection. A command that already has a transaction keeps its own.
          if (trans != null && (DbTransaction)trans != null)
          {
            foreach (DbCommand cmd in commands)
            {
              if (cmd.Transaction == null)
              {
                cmd.Transaction = (DbTransaction)trans;
              }
            }
          }

          // The key is read before the commands run so the cache entry can be removed under that
          // key afterwards.
          TPrimaryKey primaryKey = (TPrimaryKey)domainModel.Id;

          // Deleting handlers get the built commands and can inspect them before execution.
          DoDeleting(domainModel, commands, context);

          foreach (DbCommand cmd in commands)
          {
            Traces.TraceBeforeCommand(Configuration.DataSwitch, cmd, "ExecuteNonQuery");

            // Commands with a transaction go through the transaction overload. The others run on a
            // connection that Database opens and closes for that call.
            if (cmd.Transaction != null)
            {
              Database.ExecuteNonQuery(cmd, cmd.Transaction);
            }
            else
            {
              Database.ExecuteNonQuery(cmd);
            }

            Traces.TraceAfterCommand(Configuration.DataSwitch, cmd, "ExecuteNonQuery");
          }
          
          // If any command throws, neither the state reset nor the cache removal happens, so the
          // entity stays cached and not new.
          DoDeleted(domainModel, commands, context);

          CacheManager.Remove(primaryKey);
        }
      }

      // The entity's Deleted event fires even when the guard above skipped the commands.
      domainModel.TriggerDeletedEvent(new PersistenceEventArgs(context));
    }

    /// <summary>
    /// Saves the <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to the persistence layer.
    /// </summary>
    /// <param name="domainModel">
    /// The <typeparamref name="TDomainEntity"/> instance to save.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// Thrown when the <paramref name="context"/> or <paramref name="domainModel"/> is null.
    /// </exception>
    protected override void Save(TDomainEntity domainModel, IPersistenceContext context)
    {
      if (context == null) throw new ArgumentNullException("context");
      if (domainModel == null) throw new ArgumentNullException("domainModel");

      // Saving handlers run before the guard below, so changes they make decide whether anything
      // is written.
      domainModel.TriggerSavingEvent(new PersistenceEventArgs(context));

      // && binds before ||. The entity is written when forced, or when it is modified and either
      // new or loaded. A modified entity that is neither is skipped, yet Saved still fires.
      if (context.ForceAction || domainModel.IsModified && (domainModel.IsNew || domainModel.IsLoaded))
      {
        // Validation runs only on the writing path and throws before any command is built.
        if (domainModel.Validate() == false)
        {
          throw new Elremex.DataRules.BrokenRulesException(domainModel.GetBrokenRules(), domainModel);
        }

        List<DbCommand> commands = new List<DbCommand>();

        if (domainModel.IsNew)
        {
          // The list is still empty here. Commands a handler adds run before the generated insert
          // or update commands, which are appended next.
          DoInserting(domainModel, commands, context);
        }
        else
        {
          DoUpdating(domainModel, commands, context);
        }

        if (domainModel.IsNew)
        {
          commands.AddRange(CreateInsertCommands((TDataTransferObject)domainModel.GetData()));
        }
        else
        {
          commands.AddRange(CreateUpdateCommands((TDataTransferObject)domainModel.GetData()));
        }

        // Every command, including those added by handlers, is disposed when this block ends.
        using (DisposableCollection<DbCommand> cmds = new DisposableCollection<DbCommand>(commands))
        {
          Transaction trans = context.Transaction as Transaction;

          if (trans != null && (DbTransaction)trans != null)
          {
            foreach (DbCommand cmd in cmds)
            {
              if (cmd.Transaction == null)
              {
                cmd.Transaction = (DbTransaction)trans;
              }
            }
          }

          foreach (DbCommand cmd in cmds)
          {
            Traces.TraceBeforeCommand(Configuration.DataSwitch, cmd, "ExecuteNonQuery");

            if (cmd.Transaction != null)
            {
              Database.ExecuteNonQuery(cmd, cmd.Transaction);
            }
            else
            {
              Database.ExecuteNonQuery(cmd);
            }

            Traces.TraceAfterCommand(Configuration.DataSwitch, cmd, "ExecuteNonQuery");
          }

          // IsNew still holds its pre-save value, because only DoInserted clears it.
          if (domainModel.IsNew)
          {
            DoInserted(domainModel, cmds, context);

            // we add to cache only new instances
            // existing instances are already there!
            CacheManager.Add(domainModel.Id, domainModel);
          }
          else
          {
            DoUpdated(domainModel, cmds, context);
          }
        }
      }

      domainModel.TriggerSavedEvent(new PersistenceEventArgs(context));
    }

    #endregion

    #region Methods that needs to be changed

    /// <summary>
    /// Marking the entity new and not loaded means a later Save inserts it again rather than
    /// updating it.
    /// </summary>
    private void DoDeleted(TDomainEntity domainModel, IList<DbCommand> commands, IPersistenceContext context)
    {
      // Ignore the commands and context argument for now.
      domainModel.SetNew(true);
      domainModel.SetLoaded(false);

      OnDeleted(domainModel, commands);
    }

    /// <summary>
    /// Flags are set before Inserted is raised, so handlers already see the entity as saved and
    /// clean.
    /// </summary>
    private void DoInserted(TDomainEntity domainModel, IList<DbCommand> commands, IPersistenceContext context)
    {
      // Ignore the commands and context argument for now.
      domainModel.SetModified(false);
      domainModel.SetNew(false);
      domainModel.SetLoaded(true);

      OnInserted(domainModel, commands);
    }

    /// <summary>
    /// Only the modified flag is cleared, because an updated entity is already loaded and not new.
    /// </summary>
    private void DoUpdated(TDomainEntity domainModel, IList<DbCommand> commands, IPersistenceContext context)
    {
      // Ignore the commands and context argument for now.
      domainModel.SetModified(false);

      OnUpdated(domainModel, commands);
    }

    private void DoDeleting(TDomainEntity domainModel, IList<DbCommand> commands, IPersistenceContext context)
    {
      // Ignore the commands and context argument for now.
      OnDeleting(domainModel, commands);
    }

    private void DoInserting(TDomainEntity domainModel, IList<DbCommand> commands, IPersistenceContext context)
    {
      // Ignore the commands and context argument for now.
      OnInserting(domainModel, commands);
    }

    private void DoUpdating(TDomainEntity domainModel, IList<DbCommand> commands, IPersistenceContext context)
    {
      // Ignore the commands and context argument for now.
      OnUpdating(domainModel, commands);
    }

    #endregion


    #region Events

    /// <summary>
    /// Raises the <see cref="Refreshed"/> event. Use this method to provide custom event modifiers.
    /// Override this method in a derived class before calling the base method.
    /// </summary>
    /// <param name="domainModel">The <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to refresh.</param>
    /// <param name="commands">A collection of <see cref="DbCommand"/> to be used to refresh instances.</param>
    protected virtual void OnRefreshed(TDomainEntity domainModel, IList<DbCommand> commands)
    {
      // Mapper-level handlers run first, then the entity's own Refreshed event.
      if (Refreshed != null)
      {
        Refreshed(this, new DataMapperEventArgs<TDomainEntity>(domainModel, commands));
      }

      domainModel.TriggerRefreshedEvent(new EventArgs());
    }

    /// <summary>
    /// Raises the <see cref="Refreshing"/> event. Use this method to provide custom event modifiers.
    /// Override this method in a derived class before calling the base method.
    /// </summary>
    /// <param name="domainModel">The <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to refresh.</param>
    /// <param name="commands">A collection of <see cref="DbCommand"/> to be used to refresh instances.</param>
    protected virtual void OnRefreshing(TDomainEntity domainModel, IList<DbCommand> commands)
    {
      if (Refreshing != null)
      {
        Refreshing(this, new DataMapperEventArgs<TDomainEntity>(domainModel, commands));
      }

      // The entity's Refreshing event follows the mapper's, both before any command executes.
      domainModel.TriggerRefreshingEvent(new EventArgs());
    }

    /// <summary>
    /// Raises the <see cref="Deleted"/> event. Use this method to provide custom event modifiers.
    /// Override this method in a derived class before calling the base method.
    /// </summary>
    /// <param name="domainModel">The <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to delete.</param>
    /// <param name="commands">A collection of <see cref="DbCommand"/> to be used to delete instances.</param>
    protected virtual void OnDeleted(TDomainEntity domainModel, IList<DbCommand> commands)
    {
      // Only the mapper event is raised here; Delete and Save raise the entity's own events
      // directly.
      if (Deleted != null)
      {
        Deleted(this, new DataMapperEventArgs<TDomainEntity>(domainModel, commands));
      }
    }

    /// <summary>
    /// Raises the <see cref="Inserted"/> event. Use this method to provide custom event modifiers.
    /// Override this method in a derived class before calling the base method.
    /// </summary>
    /// <param name="domainModel">The <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to insert.</param>
    /// <param name="commands">A collection of <see cref="DbCommand"/> to be used to insert instances.</param>
    protected virtual void OnInserted(TDomainEntity domainModel, IList<DbCommand> commands)
    {
      if (Inserted != null)
      {
        Inserted(this, new DataMapperEventArgs<TDomainEntity>(domainModel, commands));
      }
    }

    /// <summary>
    /// Raises the <see cref="Updated"/> event. Use this method to provide custom event modifiers.
    /// Override this method in a derived class before calling the base method.
    /// </summary>
    /// <param name="domainModel">The <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to update.</param>
    /// <param name="commands">A collection of <see cref="DbCommand"/> to be used to update instances.</param>
    protected virtual void OnUpdated(TDomainEntity domainModel, IList<DbCommand> commands)
    {
      if (Updated != null)
      {
        Updated(this, new DataMapperEventArgs<TDomainEntity>(domainModel, commands));
      }
    }

    /// <summary>
    /// Raises the <see cref="Deleting"/> event. Use this method to provide custom event modifiers.
    /// Override this method in a derived class before calling the base method.
    /// </summary>
    /// <param name="domainModel">The <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to delete.</param>
    /// <param name="commands">A collection of <see cref="DbCommand"/> to be used to delete instances.</param>
    protected virtual void OnDeleting(TDomainEntity domainModel, IList<DbCommand> commands)
    {
      if (Deleting != null)
      {
        Deleting(this, new DataMapperEventArgs<TDomainEntity>(domainModel, commands));
      }
    }

    /// <summary>
    /// Raises the <see cref="Inserting"/> event. Use this method to provide custom event modifiers.
    /// Override this method in a derived class before calling the base method.
    /// </summary>
    /// <param name="domainModel">The <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to insert.</param>
    /// <param name="commands">A collection of <see cref="DbCommand"/> to be used to insert instances.</param>
    protected virtual void OnInserting(TDomainEntity domainModel, IList<DbCommand> commands)
    {
      if (Inserting != null)
      {
        Inserting(this, new DataMapperEventArgs<TDomainEntity>(domainModel, commands));
      }
    }

    /// <summary>
    /// Raises the <see cref="Updating"/> event. Use this method to provide custom event modifiers.
    /// Override this method in a derived class before calling the base method.
    /// </summary>
    /// <param name="domainModel">The <see cref="DomainEntity<TPrimaryKey, TDataTransferObject>"/> to update.</param>
    /// <param name="commands">A collection of <see cref="DbCommand"/> to be used to update instances.</param>
    protected virtual void OnUpdating(TDomainEntity domainModel, IList<DbCommand> commands)
    {
      if (Updating != null)
      {
        Updating(this, new DataMapperEventArgs<TDomainEntity>(domainModel, commands));
      }
    }

    #endregion

    /// <summary>
    /// Gets the <see cref="Database"/> to which commands will be issued.
    /// </summary>
    protected Database Database
    {
      get { return _Database; }
    }
  }
}
