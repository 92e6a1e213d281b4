namespace Elremex.DataAccess
{
    /// <summary>
    /// Marks the objects that carry a domain entity's data between layers.
    /// </summary>
    public interface IDataTransferObject
    {
    }
}
