/*
 * Creates persistence contexts; one overload takes the ForceAction value each context exposes.
 */
namespace Elremex.DataAccess
{
    public interface IPersistenceContextProvider
    {
        #region Methods (2) 

        // Public Methods (2) 

        IPersistenceContext CreatePersistenceContext();
        IPersistenceContext CreatePersistenceContext(bool forceAction);

        #endregion Methods 
    }
}
