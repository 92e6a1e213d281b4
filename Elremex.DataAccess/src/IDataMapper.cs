using Elremex.DataAccess.Collections;

namespace Elremex.DataAccess
{
    /// <summary>
    /// Converts between domain entities and their data transfer objects, and persists entities.
    /// </summary>
    public interface IDataMapper
    {
        /// <summary>
        /// Returns a domain entity with the specified primary key.
        /// </summary>
        /// <param name="key">The primary key that identifies the domain entity to find.</param>
        /// <returns>A domain entity with the specified primary key.</returns>
        IDomainEntity Find(IPrimaryKey key, DataMapperCollection dataMappers);

        void Refresh(IDomainEntity domainModel);

        /// <summary>
        /// The context supplies the transaction and the ForceAction flag the operation runs under.
        /// </summary>
        void Delete(IDomainEntity domainModel, IPersistenceContext context);
        void Save(IDomainEntity domainModel, IPersistenceContext context);

        /// <summary>
        /// Returns a domain entity represented by the specified data transfer object.
        /// </summary>
        /// <param name="data">The data transfer object that contains information about a domain entity.</param>
        /// <returns>A domain entity represented by the specified data transfer object.</returns>
        IDomainEntity GetDomainEntity(IDomainEntityDataTransferObject data, DataMapperCollection dataMappers);

        /// <summary>
        /// Returns a data transfer object that contains information about the specified domain entity.
        /// </summary>
        /// <param name="domainModel">The domain entity whose associated data transfer object will be populated.</param>
        /// <returns>
        /// A data transfer object that contains information about the specified
        /// domain entity.
        /// </returns>
        IDomainEntityDataTransferObject GetData(IDomainEntity domainModel, bool deep);

        /// <summary>
        /// Populates the specified domain entity's associated data transfer object with information of the specified domain entity.
        /// </summary>
        /// <param name="domainModel">The domain entity whose associated data transfer object will be populated.</param>
        void SetData(IDomainEntity domainModel, IDomainEntityDataTransferObject data);
    }
}
