/*
 * Signature for factories that build a domain model from transfer data.
 */
namespace Elremex.DataAccess
{
    public delegate TDomainModel DomainModelCreateHandler<TDomainModel>(IDataTransferObject data) where TDomainModel : IDomainModel;
}
