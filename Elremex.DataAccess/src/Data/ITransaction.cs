/*
 * Extends IDbTransaction with Committed and Disposed events for implementers to raise.
 */
using System;
using System.Data;

namespace Elremex.DataAccess.Data
{
    public interface ITransaction : IDbTransaction
    {
        #region Events (2) 

        event EventHandler Committed;
        event EventHandler Disposed;

        #endregion Events 
    }
}
