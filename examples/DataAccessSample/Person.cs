/*
 * Defines the sample's person: PersonData holds the row values, Person wraps them with a key and a
 * name rule and marks itself modified when changed, and PersonMapper turns keys and data into
 * parameterized SQL on the People table and reads a row back into PersonData.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Elremex.DataAccess;
using Elremex.DataAccess.EnterpriseLibrary.Data;
using Elremex.DataRules;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DataAccessSample
{
    /// <summary>
    /// The key of a person: its number.
    /// </summary>
    public class PersonKey : PrimaryKey<long>
    {
        public PersonKey() { }
        public PersonKey(long id) : base(id) { }
    }

    /// <summary>
    /// A row of the People table.
    /// </summary>
    public class PersonData : IDataTransferObject
    {
        public long Id;
        public string Name;
    }

    /// <summary>
    /// A person must have a name.
    /// </summary>
    public class NameRequiredRule : IRule
    {
        public string PropertyName { get { return "Name"; } }
        public string Description { get { return "A person needs a name."; } }
        /// <summary>
        /// PropertyGeneral: checked both when the whole person is validated and when its Name is.
        /// </summary>
        public RuleValidationMode ValidationMode { get { return RuleValidationMode.PropertyGeneral; } }

        public bool Validate(object target)
        {
            // The cast throws for any target that is not a Person, so the rule only fits a
            // person's Rules; a null or empty Name breaks it, as the empty name saved by the
            // sample does.
            return !string.IsNullOrEmpty(((Person)target).Name);
        }
    }

    public class Person : DomainEntity<PersonKey, PersonData>
    {
        public Person()
        {
            // Both constructors run this, the other one through this(), so each person carries the
            // name rule exactly once.
            Rules.Add(new NameRequiredRule());
        }

        public Person(long id, string name) : this()
        {
            Data.Id = id;
            Data.Name = name;
            // The key is built from the same id put into Data, so key and row agree;
            // SetModified(true) marks the new person as having changes to write.
            SetId(new PersonKey(id));
            SetModified(true);
        }

        public string Name
        {
            get { return Data.Name; }
            // Every assignment marks the person modified, even one that repeats the same name.
            set { Data.Name = value; SetModified(true); }
        }

        public override void SetData(IDataTransferObject data)
        {
            base.SetData(data);
            // After the base takes the new data, the key is rebuilt from its Id, so a loaded
            // person's key follows the row it came from.
            SetId(new PersonKey(Data.Id));
        }
    }

    /// <summary>
    /// Maps people to the People table; every value goes in as a parameter.
    /// </summary>
    public class PersonMapper : DataMapper<Person, PersonKey, PersonData>
    {
        public PersonMapper(Database database, ICacheManager cacheManager)
            : base(database, data => new Person(), cacheManager)
        {
        }

        protected override IList<DbCommand> CreateSelectCommands(PersonKey key)
        {
            DbCommand command = Database.GetSqlStringCommand("SELECT Id, Name FROM People WHERE Id = @Id");
            Database.AddInParameter(command, "@Id", DbType.Int64, key.Value);
            return new List<DbCommand> { command };
        }

        protected override IList<DbCommand> CreateDeleteCommands(PersonData data)
        {
            DbCommand command = Database.GetSqlStringCommand("DELETE FROM People WHERE Id = @Id");
            Database.AddInParameter(command, "@Id", DbType.Int64, data.Id);
            return new List<DbCommand> { command };
        }

        protected override IList<DbCommand> CreateInsertCommands(PersonData data)
        {
            return CreateWriteCommands("INSERT INTO People (Id, Name) VALUES (@Id, @Name)", data);
        }

        protected override IList<DbCommand> CreateUpdateCommands(PersonData data)
        {
            // Id appears only in the WHERE clause, so an update changes the name of an existing
            // row and never its id.
            return CreateWriteCommands("UPDATE People SET Name = @Name WHERE Id = @Id", data);
        }

        private IList<DbCommand> CreateWriteCommands(string sql, PersonData data)
        {
            DbCommand command = Database.GetSqlStringCommand(sql);
            Database.AddInParameter(command, "@Id", DbType.Int64, data.Id);
            // Both parameters are added for insert and update alike; each statement passed in uses
            // both.
            Database.AddInParameter(command, "@Name", DbType.String, data.Name);
            return new List<DbCommand> { command };
        }

        protected override PersonData GetDataTransferObject(IList<IDataRecord> records)
        {
            // Only the first record is read; the casts need Id back as a long and Name as a
            // non-null string, which the table's NOT NULL column keeps.
            return new PersonData { Id = (long)records[0]["Id"], Name = (string)records[0]["Name"] };
        }
    }
}
