using System;

namespace Elremex.DataAccess
{
    public interface IPersistenceContext : IDisposable
    {
        #region Methods (1) 

        // Public Methods (1) 

        void Commit();

        #endregion Methods 
        #region Properties (2) 

        bool ForceAction
        { get; }

        /// <summary>
        /// Resolves to Elremex.DataAccess.ITransaction, not the one in the Data namespace.
        /// </summary>
        ITransaction Transaction
        { get; }

        #endregion Properties 
    }
}
