namespace Elremex.DataAccess.EnterpriseLibrary.Data
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Data.Common;

  /// <summary>
  /// Provides a custom EventArgs for the DataMapper's events.
  /// </summary>
  /// <typeparam name="TDomainEntity">The type of the domain entity the event relates to.</typeparam>
  public class DataMapperEventArgs<TDomainEntity> : EventArgs where TDomainEntity : IDomainEntity
  {
    /// <summary>
    /// The entity is stored as given, with no null check.
    /// </summary>
    private TDomainEntity _DomainEntity;
    private ReadOnlyCollection<DbCommand> _Commands;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataMapperEventArgs"/> class.
    /// </summary>
    /// <param name="domainEntity">
    /// The <typeparamref name="TDomainEntity"/> that triggered this event.
    /// </param>
    /// <param name="commands">
    /// An <see cref="IList{DbCommand}"/> being used against the <typeparamref name="TDomainEntity"/>.
    /// </param>
    public DataMapperEventArgs(TDomainEntity domainEntity, IList<DbCommand> commands)
    {
      _DomainEntity = domainEntity;
      // ReadOnlyCollection wraps the list without copying, so later changes to the list show
      // through. A null list throws ArgumentNullException.
      _Commands = new ReadOnlyCollection<DbCommand>(commands);
    }

    /// <summary>
    /// Gets the <see cref="DomainEntity"/>.
    /// </summary>
    public TDomainEntity DomainEntity
    {
      get
      {
        return _DomainEntity;
      }
    }

    /// <summary>
    /// Gets a collection of <see cref="DbCommand"/>.
    /// </summary>
    public ReadOnlyCollection<DbCommand> Commands
    {
      get { return _Commands; }
    }
  }
}
