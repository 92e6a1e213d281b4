namespace Elremex.DataAccess
{
    /// <summary>
    /// Represents the method that will handle domain entity creation.
    /// </summary>
    public delegate TDomainEntity DomainEntityCreateHandler<TDomainEntity>(IDataTransferObject data)
        where TDomainEntity : IDomainEntity;
}
