/*
 * Minimal unit-of-work contract, a Commit plus Dispose, implemented by Transaction.
 */
using System;
using System.Transactions;

namespace Elremex.DataAccess
{
    public interface ITransaction : IDisposable
    {
        #region Methods (1) 

        // Void Methods (1) 

        void Commit();

        #endregion Methods 
    }
}
