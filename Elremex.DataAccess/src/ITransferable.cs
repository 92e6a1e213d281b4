/*
 * Contract for objects that export their state as a data transfer object and reload it.
 */
namespace Elremex.DataAccess
{
    public interface ITransferable
    {
        #region Methods (2) 

        // Public Methods (2) 

        IDataTransferObject GetData();
        void SetData(IDataTransferObject data);

        #endregion Methods 
    }
}
