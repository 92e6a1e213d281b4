/*
 * Every IDbConnection member except the two BeginTransaction overloads passes straight through to
 * one wrapped connection. Properties, state, open, close and CreateCommand therefore act on that
 * connection itself, so commands made here belong to it. Only the transactions change type, which
 * lets callers cast the IDbTransaction they get back to DbTransactionAdapter.
 */
using System;
using System.Data;

namespace Elremex.DataAccess.Data
{
	/// <summary>
	/// Wraps a connection so that the transactions it begins come back as DbTransactionAdapter.
	/// Disposing the adapter disposes the connection.
	/// </summary>
	public class DbConnectionAdapter : IDbConnection
	{
		#region Fields
		/// <summary>
		/// The one connection that every member forwards to; set once in the constructor and never
		/// null after it.
		/// </summary>
		private IDbConnection _Connection;
		#endregion Fields

		#region Constructors
		public DbConnectionAdapter(IDbConnection connection)
		{
			// Checking for null here means the failure comes at construction, not as a
			// NullReferenceException at the first forwarded call.
			if (connection == null) throw new ArgumentNullException("connection");

			_Connection = connection;
		}
		#endregion Constructors

		#region Properties
		public string ConnectionString
		{
			get { return _Connection.ConnectionString; }
			set { _Connection.ConnectionString = value; }
		}

		public int ConnectionTimeout
		{
			get { return _Connection.ConnectionTimeout; }
		}

		public string Database
		{
			get { return _Connection.Database; }
		}

		public ConnectionState State
		{
			get { return _Connection.State; }
		}
		#endregion Properties

		#region Methods
		public IDbTransaction BeginTransaction()
		{
			// Both overloads wrap whatever the inner connection returns, so the result can always
			// be cast to DbTransactionAdapter.
			return new DbTransactionAdapter(_Connection.BeginTransaction());
		}

		public IDbTransaction BeginTransaction(IsolationLevel il)
		{
			return new DbTransactionAdapter(_Connection.BeginTransaction(il));
		}

		public void ChangeDatabase(string databaseName)
		{
			_Connection.ChangeDatabase(databaseName);
		}

		public void Close()
		{
			_Connection.Close();
		}

		public IDbCommand CreateCommand()
		{
			return _Connection.CreateCommand();
		}

		public void Open()
		{
			_Connection.Open();
		}

		public void Dispose()
		{
			_Connection.Dispose();
		}
		#endregion Methods
	}
}
