/*
 * Tests of the Elremex data-access layer, each run against a fresh SQLite file. The constructor
 * creates the People table, registers a PersonMapper with its own cache for Person, and builds a
 * persistence context provider over the same database. xUnit makes a new instance for each test
 * and calls Dispose afterwards to delete the file, so no test sees another's rows or cached
 * entities. The tests cover transactions over a connection, an ambient scope or a committable
 * transaction; cache keys; finding, inserting, updating, deleting and refreshing a Person; rule
 * checking; mapper lookup by type; and primary key equality.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Transactions;
using DataAccessSample;
using Elremex.DataAccess;
using Elremex.DataAccess.Collections;
using Elremex.DataAccess.EnterpriseLibrary.Caching;
using Elremex.DataAccess.EnterpriseLibrary.Data;
using Elremex.DataRules;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Mono.Data.Sqlite;
using Xunit;
using Transaction = Elremex.DataAccess.Transaction;

namespace Elremex.Tests
{
    public class DataAccessTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file, which SQLite opens as a new, empty database.
        /// </summary>
        private readonly string _File = Path.GetTempFileName();
        private readonly Database _Database;
        private readonly DataMapperCollection _Mappers = new DataMapperCollection();
        private readonly PersonMapper _Mapper;
        private readonly PersistenceContextProvider _Provider;

        public DataAccessTests()
        {
            _Database = new Database("Data Source=" + _File, SqliteFactory.Instance);
            // Scalar opens its own connection, so the table is on disk before any mapper or
            // context touches the database.
            Scalar("CREATE TABLE People (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL)");
            // A new CacheManager per test instance keeps one test's cached Person out of the next.
            _Mapper = new PersonMapper(_Database, new CacheManagerAdapter(new CacheManager()));
            // Persons given _Mappers find this mapper by their type; the duplicate test re-adds
            // the same key to show it is refused.
            _Mappers.Add(typeof(Person), _Mapper);
            _Provider = new PersistenceContextProvider(_Database);
        }

        public void Dispose()
        {
            File.Delete(_File);
        }

        /// <summary>
        /// Opens, runs and closes a connection per call; ExecuteScalar gives the first column of
        /// the first row, or null for statements such as CREATE or INSERT that return no rows.
        /// </summary>
        private object Scalar(string sql)
        {
            using (DbConnection connection = _Database.CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        private long Count()
        {
            // SQLite's COUNT comes back as a 64-bit integer, so it is unboxed as long, and the
            // asserts compare with 1L and 0L.
            return (long)Scalar("SELECT COUNT(*) FROM People");
        }

        private Person Insert(long id, string name)
        {
            // The context is committed before disposal; without Commit the insert would be rolled
            // back, as UncommittedContextRollsBack shows.
            Person person = new Person(id, name) { DataMappers = _Mappers };
            using (IPersistenceContext context = _Provider.CreatePersistenceContext())
            {
                person.Save(context);
                context.Commit();
            }
            return person;
        }

        /// <summary>
        /// Records what System.Transactions tells a resource enlisted in a transaction.
        /// </summary>
        private class Resource : IEnlistmentNotification
        {
            /// <summary>
            /// Set by Commit or Rollback and left null by InDoubt; Prepare votes prepared so that a
            /// commit can complete.
            /// </summary>
            public string Outcome;
            public void Prepare(PreparingEnlistment e) { e.Prepared(); }
            public void Commit(Enlistment e) { Outcome = "commit"; e.Done(); }
            public void Rollback(Enlistment e) { Outcome = "rollback"; e.Done(); }
            public void InDoubt(Enlistment e) { e.Done(); }
        }

        [Fact]
        public void TransactionOverConnectionCommitsOrRollsBack()
        {
            // Both passes share one database. The commit pass leaves 1 row, and the rollback
            // pass's insert is undone when the transaction is disposed without Commit, so the
            // count is 1 after each pass.
            foreach (bool commit in new[] { true, false })
            {
                using (DbConnection connection = _Database.CreateConnection())
                using (Transaction transaction = new Transaction(connection))
                using (DbCommand command = _Database.GetSqlStringCommand("INSERT INTO People (Name) VALUES ('x')"))
                {
                    // The Elremex Transaction is cast to DbTransaction so that the command runs
                    // inside it.
                    _Database.ExecuteNonQuery(command, (DbTransaction)transaction);
                    if (commit) transaction.Commit();
                }
                Assert.Equal(1L, Count());
            }
        }

        /// <summary>
        /// A connection or database transaction that counts the transactions begun on it.
        /// </summary>
        private class Recorder : RealProxy
        {
            /// <summary>
            /// Static so that every proxy, including the transaction proxies it returns, adds to
            /// one count; the test resets it before use.
            /// </summary>
            public static int Begun;
            public Recorder(Type type) : base(type) { }
            /// <summary>
            /// Every call on the proxy returns null and does nothing, except BeginTransaction,
            /// which is counted and answered with a new proxy for IDbTransaction.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                IMethodCallMessage call = (IMethodCallMessage)message;
                object result = null;
                if (call.MethodName == "BeginTransaction")
                {
                    Begun++;
                    result = new Recorder(typeof(IDbTransaction)).GetTransparentProxy();
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void AnAbandonedTransactionOverConnectionBeginsNothingWhenFinalized()
        {
            Recorder.Begun = 0;
            // The Transaction is built on another thread and kept by no reference, so once the
            // thread ends only its finalizer can still run; Collect and WaitForPendingFinalizers
            // force that before the assert.
            Thread thread = new Thread(() => new Transaction((IDbConnection)new Recorder(typeof(IDbConnection)).GetTransparentProxy()));
            thread.Start();
            thread.Join();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Zero means that neither constructing the Transaction over the connection nor
            // finalizing it began a database transaction.
            Assert.Equal(0, Recorder.Begun);
        }

        [Fact]
        public void TransactionOverScopeCommitsOrRollsBack()
        {
            foreach (bool commit in new[] { true, false })
            {
                Resource resource = new Resource();
                using (Transaction transaction = new Transaction())
                {
                    // Enlisting through Transaction.Current relies on the parameterless
                    // Transaction having set up an ambient transaction; the volatile resource then
                    // records whether it was committed or rolled back.
                    System.Transactions.Transaction.Current.EnlistVolatile(resource, EnlistmentOptions.None);
                    // Over an ambient scope there is no database transaction, so the conversion
                    // gives null.
                    Assert.Null((DbTransaction)transaction);
                    if (commit) transaction.Commit();
                }
                Assert.Equal(commit ? "commit" : "rollback", resource.Outcome);
            }
        }

        [Fact]
        public void TransactionOverCommittableTransactionCommitsOrRollsBack()
        {
            foreach (bool commit in new[] { true, false })
            {
                Resource resource = new Resource();
                CommittableTransaction committable = new CommittableTransaction();
                committable.EnlistVolatile(resource, EnlistmentOptions.None);
                using (Transaction transaction = new Transaction(committable))
                {
                    // The conversion back to System.Transactions.Transaction gives the very
                    // CommittableTransaction that was passed in.
                    Assert.Same(committable, (System.Transactions.Transaction)transaction);
                    if (commit) transaction.Commit();
                }
                // Without Commit, disposing the wrapper rolls the committable transaction back,
                // and the resource records "rollback".
                Assert.Equal(commit ? "commit" : "rollback", resource.Outcome);
            }
        }

        [Fact]
        public void PersistenceContextProviderGivesContextsOverTheDatabase()
        {
            // Passing true sets ForceAction, while the parameterless overload checked at the end
            // leaves it false.
            using (IPersistenceContext context = _Provider.CreatePersistenceContext(true))
            {
                Assert.True(context.ForceAction);
                using (DbCommand command = _Database.GetSqlStringCommand("INSERT INTO People (Name) VALUES ('x')"))
                {
                    // Casting through Transaction to DbTransaction runs the insert inside the
                    // context's transaction, so the context's Commit decides whether the row
                    // stays.
                    _Database.ExecuteNonQuery(command, (DbTransaction)(Transaction)context.Transaction);
                }
                context.Commit();
            }
            Assert.Equal(1L, Count());
            Assert.False(_Provider.CreatePersistenceContext().ForceAction);
        }

        [Fact]
        public void CacheManagerAdapterStoresUnderTheGeneratedKey()
        {
            CacheManager cache = new CacheManager();
            CacheManagerAdapter adapter = new CacheManagerAdapter(cache);
            // The handler turns a PersonKey into the cache's string key, so PersonKey(7) is stored
            // as "person:7", which the direct GetData call then checks.
            adapter.GeneratingStringKey += (sender, e) => e.GeneratedKey = "person:" + e.Key.Value;
            ICacheManager manager = adapter;
            Person person = new Person(7, "Ana");

            manager.Add(new PersonKey(7), person);
            object found;
            Assert.True(manager.TryGetValue(new PersonKey(7), out found));
            Assert.Same(person, found);
            Assert.Same(person, cache.GetData("person:7"));
            Assert.False(manager.ContainsKey(new PersonKey(8)));
            Assert.True(manager.Remove(new PersonKey(7)));
            // The first Remove deletes the entry, so the second finds nothing and returns false.
            Assert.False(manager.Remove(new PersonKey(7)));

            cache.Add("person:9", "not an entity");
            // A cached value that is not an entity makes TryGetValue report false, yet the indexer
            // still returns it as stored.
            Assert.False(manager.TryGetValue(new PersonKey(9), out found));
            Assert.Equal("not an entity", manager[new PersonKey(9)]);
        }

        [Fact]
        public void FindGivesTheCachedInstanceOrNull()
        {
            // The row is written by plain SQL, not by the mapper, so the first Find has to read it
            // from the database; the second Find must return the same object from the cache, and a
            // missing key gives null.
            Scalar("INSERT INTO People (Id, Name) VALUES (1, 'Ana')");
            Person found = _Mapper.Find(new PersonKey(1), _Mappers);
            Assert.Equal("Ana", found.Name);
            Assert.True(found.IsLoaded);
            Assert.False(found.IsNew);
            Assert.Same(found, _Mapper.Find(new PersonKey(1), _Mappers));
            Assert.Null(_Mapper.Find(new PersonKey(2), _Mappers));
        }

        [Fact]
        public void FindWithoutCacheReadsAgain()
        {
            Scalar("INSERT INTO People (Id, Name) VALUES (1, 'Ana')");
            PersonMapper mapper = new PersonMapper(_Database, null);
            // With a null cache each Find builds a new Person from the row, so two finds of one
            // key give different objects.
            Assert.NotSame(mapper.Find(new PersonKey(1), _Mappers), mapper.Find(new PersonKey(1), _Mappers));
        }

        [Fact]
        public void InsertWritesTheRowAndCachesTheEntity()
        {
            Person person = Insert(1, "Ana");
            Assert.Equal("Ana", Scalar("SELECT Name FROM People WHERE Id = 1"));
            Assert.False(person.IsNew);
            Assert.False(person.IsModified);
            // Insert puts the saved entity in the cache, so Find returns that same object.
            Assert.Same(person, _Mapper.Find(new PersonKey(1), _Mappers));
        }

        [Fact]
        public void UpdateWritesOnlyModifiedEntitiesUnlessForced()
        {
            Person person = Insert(1, "Ana");
            int updates = 0;
            // Counts Updating events. The first Save in the context updates the modified person,
            // and the second finds it unmodified and skips it, giving 1; a forced context then
            // updates the unmodified person, giving 2.
            _Mapper.Updating += (sender, e) => updates++;
            person.Name = "Eva";
            using (IPersistenceContext context = _Provider.CreatePersistenceContext())
            {
                person.Save(context);
                person.Save(context);
                context.Commit();
            }
            Assert.Equal("Eva", Scalar("SELECT Name FROM People WHERE Id = 1"));
            Assert.Equal(1, updates);

            using (IPersistenceContext context = _Provider.CreatePersistenceContext(true))
            {
                person.Save(context);
                context.Commit();
            }
            Assert.Equal(2, updates);
        }

        [Fact]
        public void DeleteRemovesTheRowAndRefusesANewEntity()
        {
            Person person = Insert(1, "Ana");
            using (IPersistenceContext context = _Provider.CreatePersistenceContext())
            {
                person.Delete(context);
                context.Commit();
            }
            Assert.Equal(0L, Count());
            // After deletion the entity counts as new again and is gone from the cache, and
            // deleting a new entity throws.
            Assert.True(person.IsNew);
            Assert.Null(_Mapper.Find(new PersonKey(1), _Mappers));

            using (IPersistenceContext context = _Provider.CreatePersistenceContext())
            {
                Assert.Throws<InvalidOperationException>(() => person.Delete(context));
            }
        }

        [Fact]
        public void RefreshReadsTheStoredData()
        {
            Person person = Insert(1, "Ana");
            person.Name = "changed";
            bool refreshed = false;
            person.Refreshed += (sender, e) => refreshed = true;
            // Refresh rereads the stored row. It drops the unsaved "changed", clears IsModified
            // and raises Refreshed.
            person.Refresh(false);
            Assert.Equal("Ana", person.Name);
            Assert.False(person.IsModified);
            Assert.True(refreshed);
        }

        [Fact]
        public void SaveAndDeleteWithoutAContextRunInATransactionOfTheirOwn()
        {
            Person person = new Person(1, "Ana") { DataMappers = _Mappers };
            // Without a context, Save and Delete each commit on their own, so each change shows up
            // at once in a separate connection.
            person.Save();
            Assert.Equal("Ana", Scalar("SELECT Name FROM People WHERE Id = 1"));
            person.Delete();
            Assert.Equal(0L, Count());
        }

        [Fact]
        public void UncommittedContextRollsBack()
        {
            using (IPersistenceContext context = _Provider.CreatePersistenceContext())
            {
                // The context is disposed without Commit, so the insert is rolled back and the
                // table stays empty.
                new Person(1, "Ana") { DataMappers = _Mappers }.Save(context);
            }
            Assert.Equal(0L, Count());
        }

        [Fact]
        public void BrokenRulesStopTheSaveBeforeAnyCommand()
        {
            bool inserting = false;
            _Mapper.Inserting += (sender, e) => inserting = true;
            // An empty name breaks NameRequiredRule. Save throws before Inserting is raised, so no
            // command reaches the database.
            Person person = new Person(1, "") { DataMappers = _Mappers };
            using (IPersistenceContext context = _Provider.CreatePersistenceContext())
            {
                BrokenRulesException e = Assert.Throws<BrokenRulesException>(() => person.Save(context));
                Assert.Same(person, e.Target);
                Assert.IsType<NameRequiredRule>(Assert.Single(e.BrokenRules));
            }
            Assert.False(inserting);
            Assert.Equal(0L, Count());
        }

        [Fact]
        public void RulesAreCheckedByTheirMode()
        {
            Person person = new Person(1, "");
            person.Rules.Add(new Rule { ValidationMode = RuleValidationMode.PropertySpecific, PropertyName = "Id" });
            person.Rules.Add(new Rule { ValidationMode = RuleValidationMode.Always });

            // Both added rules always fail. The full check gives 2; "Id" gives the Id-specific
            // rule plus the Always rule, 2; "Other" gives only the Always rule, 1.
            Assert.Equal(2, person.GetBrokenRules().Count);
            Assert.Equal(2, person.GetBrokenRules("Id").Count);
            Assert.Single(person.GetBrokenRules("Other"));
        }

        private class Rule : IRule
        {
            public string PropertyName { get; set; }
            public string Description { get { return "broken"; } }
            public RuleValidationMode ValidationMode { get; set; }
            /// <summary>
            /// Always false, so each added rule is broken whenever its mode lets it be checked.
            /// </summary>
            public bool Validate(object target) { return false; }
        }

        [Fact]
        public void DataMapperCollectionFindsByTypeAndRefusesDuplicates()
        {
            DataMapperCollection mappers = new DataMapperCollection();
            InvalidOperationException missing = Assert.Throws<InvalidOperationException>(() => mappers[typeof(Person)]);
            // The message for a missing mapper names the type, and its "%1" placeholder must have
            // been filled in.
            Assert.Contains(typeof(Person).ToString(), missing.Message);
            Assert.DoesNotContain("%1", missing.Message);

            Assert.Throws<ArgumentException>(() => _Mappers.Add(typeof(Person), _Mapper));
            Person person = new Person(1, "Ana") { DataMappers = mappers };
            // A Person whose mapper collection lacks Person cannot refresh and throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => person.Refresh(false));
        }

        [Fact]
        public void PrimaryKeyWithoutValueEqualsOnlyItself()
        {
            // A key built without a value: reading Value throws, it equals only itself, and two
            // such keys are unequal, while keys built with the same value are equal.
            PersonKey empty = new PersonKey();
            Assert.Throws<InvalidOperationException>(() => empty.Value);
            Assert.Equal(empty, empty);
            Assert.NotEqual(new PersonKey(), empty);
            Assert.Equal(new PersonKey(3), new PersonKey(3));
            Assert.True(new Person().IsNew);
        }
    }
}
