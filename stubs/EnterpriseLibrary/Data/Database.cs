// Stand-in for Enterprise Library's Data Access Application Block: a Database over any ADO.NET
// DbProviderFactory and connection string, with only the members this project calls.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private string _ConnectionString;
        private DbProviderFactory _Factory;
        private Dictionary<System.Transactions.Transaction, DbConnection> _TransactionConnections = new Dictionary<System.Transactions.Transaction, DbConnection>();

        public Database(string connectionString, DbProviderFactory factory)
        {
            _ConnectionString = connectionString;
            _Factory = factory;
        }

        /// <summary>
        /// A new connection on the database, not opened.
        /// </summary>
        public DbConnection CreateConnection()
        {
            DbConnection connection = _Factory.CreateConnection();

            connection.ConnectionString = _ConnectionString;
            return connection;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand command = _Factory.CreateCommand();

            command.CommandText = query;
            return command;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter parameter = command.CreateParameter();

            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Runs the command on a connection of its own, which closes with the reader.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection connection = CreateConnection();

            connection.Open();
            command.Connection = connection;
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Runs the command on a connection of its own, opened and closed for this call. Inside an
        /// ambient transaction, its commands share one connection, which enlists in it and stays open
        /// until the transaction ends.
        /// </summary>
        public int ExecuteNonQuery(DbCommand command)
        {
            System.Transactions.Transaction ambient = System.Transactions.Transaction.Current;

            if (ambient != null)
            {
                DbConnection shared;

                if (!_TransactionConnections.TryGetValue(ambient, out shared))
                {
                    shared = CreateConnection();
                    shared.Open();
                    _TransactionConnections.Add(ambient, shared);
                    ambient.TransactionCompleted += delegate
                    {
                        _TransactionConnections.Remove(ambient);
                        shared.Dispose();
                    };
                }

                command.Connection = shared;
                return command.ExecuteNonQuery();
            }

            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the command in the transaction, on the transaction's connection.
        /// </summary>
        public int ExecuteNonQuery(DbCommand command, DbTransaction transaction)
        {
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
            return command.ExecuteNonQuery();
        }
    }
}
