/*
 * Exposes an entity's primary key value untyped, as an object.
 */
namespace Elremex.DataAccess
{
    public interface IPrimaryKey
    {
        #region Properties (1) 

        object Value
        { get; }

        #endregion Properties 
    }
}
