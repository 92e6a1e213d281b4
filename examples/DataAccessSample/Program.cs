/*
 * Runs the data-access sample against a fresh SQLite file: it builds the table and a person
 * mapper, saves one person per command-line name, then finds, updates, refreshes and deletes the
 * first one, and tries an uncommitted save, an invalid save and a delete of an unsaved person,
 * printing each outcome. Each change goes through its own persistence context, while the counts
 * and names printed are read straight from the table.
 */
using System;
using System.IO;
using Elremex.DataAccess;
using Elremex.DataAccess.Collections;
using Elremex.DataAccess.EnterpriseLibrary.Caching;
using Elremex.DataAccess.EnterpriseLibrary.Data;
using Elremex.DataRules;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Mono.Data.Sqlite;

namespace DataAccessSample
{
    /// <summary>
    /// Stores the people named on the command line in a SQLite file, then finds, updates,
    /// refreshes and deletes them, printing what each step gives.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: DataAccessSample <name> [<name> ...]");
                return 1;
            }

            // The file is deleted first so each run starts empty, since CREATE TABLE below would
            // fail on a table left by an earlier run; File.Delete does not throw when the file is
            // missing.
            string file = Path.Combine(Path.GetTempPath(), "DataAccessSample.db");
            File.Delete(file);
            Database database = new Database("Data Source=" + file, SqliteFactory.Instance);
            Execute(database, "CREATE TABLE People (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL)");

            // Entities find their mapper here by type; each person is given this collection before
            // it is saved or deleted.
            DataMapperCollection mappers = new DataMapperCollection();
            PersonMapper mapper = new PersonMapper(database, new CacheManagerAdapter(new CacheManager()));
            mappers.Add(typeof(Person), mapper);
            PersistenceContextProvider provider = new PersistenceContextProvider(database);

            using (IPersistenceContext context = provider.CreatePersistenceContext())
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // Ids run from 1 in argument order: the arguments a b give persons 1 and 2,
                    // and the row count printed after the commit is then 2.
                    Person person = new Person(i + 1, args[i]);
                    person.DataMappers = mappers;
                    person.Save(context);
                    Console.WriteLine("insert: {0} {1}", person.Id, person.Name);
                }
                // Commit comes after the loop, so all inserts go through one context and are
                // committed together.
                context.Commit();
            }
            Console.WriteLine("rows: {0}", Count(database));

            Person first = mapper.Find(new PersonKey(1), mappers);
            // Prints whether a second Find for the same key gives back the very same object as the
            // first.
            Console.WriteLine("find 1: {0}; again the same instance: {1}", first.Name, ReferenceEquals(first, mapper.Find(new PersonKey(1), mappers)));

            first.Name = first.Name + " (updated)";
            using (IPersistenceContext context = provider.CreatePersistenceContext())
            {
                first.Save(context);
                context.Commit();
            }
            // The name is read with plain SQL, not through the mapper, so what is printed is what
            // the table holds after the commit.
            Console.WriteLine("update: {0}", Scalar(database, "SELECT Name FROM People WHERE Id = 1"));

            // This change is never saved; the name printed after the refresh shows whether it was
            // replaced from the store.
            first.Name = "not saved";
            first.Refresh(false);
            Console.WriteLine("refresh: {0}", first.Name);

            using (IPersistenceContext context = provider.CreatePersistenceContext())
            {
                // The context is disposed without Commit; the row count printed next shows whether
                // this insert was kept.
                new Person(100, "rolled back") { DataMappers = mappers }.Save(context);
            }
            Console.WriteLine("rollback: rows {0}", Count(database));

            try
            {
                using (IPersistenceContext context = provider.CreatePersistenceContext())
                {
                    // An empty name breaks the person's name rule, and the refusal is expected as
                    // a BrokenRulesException.
                    new Person(101, "") { DataMappers = mappers }.Save(context);
                }
            }
            catch (BrokenRulesException e)
            {
                Console.WriteLine("validation: refused: {0}", e.Message);
            }

            try
            {
                using (IPersistenceContext context = provider.CreatePersistenceContext())
                {
                    // Person 102 was never saved; deleting it is expected to be refused with an
                    // InvalidOperationException.
                    new Person(102, "new") { DataMappers = mappers }.Delete(context);
                }
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("delete new: refused: {0}", e.Message);
            }

            using (IPersistenceContext context = provider.CreatePersistenceContext())
            {
                first.Delete(context);
                context.Commit();
            }
            // After the delete commits, prints the row count and whether person 1 can still be
            // found.
            Console.WriteLine("delete 1: rows {0}, found: {1}", Count(database), mapper.Find(new PersonKey(1), mappers) != null);
            return 0;
        }

        private static long Count(Database database)
        {
            // The cast needs the count to come back boxed as a long.
            return (long)Scalar(database, "SELECT COUNT(*) FROM People");
        }

        private static object Scalar(Database database, string sql)
        {
            // Each call opens and disposes its own connection, apart from the persistence
            // contexts.
            using (var connection = database.CreateConnection())
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        private static void Execute(Database database, string sql)
        {
            using (var command = database.GetSqlStringCommand(sql))
            {
                database.ExecuteNonQuery(command);
            }
        }
    }
}
