using System;
using System.Data;
using System.Data.Common;

namespace Elremex.DataAccess.Data
{
	/// <summary>
	/// Wraps the transaction a DbConnectionAdapter begins. DbTransaction gives the wrapped ADO.NET
	/// transaction, so commands can be enlisted in it.
	/// </summary>
	public class DbTransactionAdapter : IDbTransaction
	{
		#region Fields
		private IDbTransaction _Transaction;
		#endregion Fields

		#region Constructors
		public DbTransactionAdapter(IDbTransaction transaction)
		{
			_Transaction = transaction;
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Null when the wrapped transaction is not a DbTransaction.
		/// </summary>
		public DbTransaction DbTransaction
		{
			get { return _Transaction as DbTransaction; }
		}

		public IDbConnection Connection
		{
			get { return _Transaction.Connection; }
		}

		public IsolationLevel IsolationLevel
		{
			get { return _Transaction.IsolationLevel; }
		}
		#endregion Properties

		#region Methods
		public void Commit()
		{
			_Transaction.Commit();
		}

		public void Rollback()
		{
			_Transaction.Rollback();
		}

		public void Dispose()
		{
			_Transaction.Dispose();
		}
		#endregion Methods
	}
}
