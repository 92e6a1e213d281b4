/*
 * Builds an Orders model in a store the way the designer does and tests the Sdml domain model on
 * it. The tests cover property handlers that split combined text, association form rules,
 * validation codes, the copy closure and type mapping. They also cover the generated DataSet,
 * dependency ordering, naming, delete propagation and rollback. OrdersModel is the fixture that
 * the diagram, package and serialization tests also use; store changes go through its Change
 * method, which wraps the action in a committed transaction. xUnit creates a new test class
 * instance for each test, so every test starts from a freshly built model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Elremex.Sdml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using Xunit;
using DomainModel = Elremex.Sdml.DomainModel;
using Multiplicity = Elremex.Sdml.Multiplicity;

namespace Elremex.Tests
{
    /// <summary>
    /// An Orders model built in a store the way the designer builds it: through the element
    /// factory, the role collections and the property handlers.
    /// </summary>
    public class OrdersModel
    {
        /// <summary>
        /// The core design surface is registered next to the Sdml model so that diagrams can be
        /// created in this store.
        /// </summary>
        public readonly Store Store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(ElremexDomainModelLanguageDomainModel));
        public DomainModel Model;
        public DomainEntity Customer, Order, Person, Employee;
        public DomainEnum Status;
        public Association Places;
        public DomainModelDiagram Diagram;

        /// <summary>
        /// With a diagram, the diagram rules are on while the model is built.
        /// </summary>
        public OrdersModel(bool withDiagram = false)
        {
            // The model, and the diagram if asked for, are committed first, and the diagram rules
            // are enabled only after that.
            Change(() =>
            {
                Model = new DomainModel(Store) { Name = "Orders" };
                if (withDiagram) Diagram = new DomainModelDiagram(Store) { ModelElement = Model };
            });
            if (withDiagram) ElremexDomainModelLanguageDomainModel.EnableDiagramRules(Store);
            Change(() =>
            {
                Customer = Entity("Customer", "Name : string", "Born : DateTime");
                Order = Entity("Order", "Number : int", "Total : double", "State : Status");
                Person = Entity("Person", "Name : string");
                Employee = Entity("Employee", "Salary : double");
                // Setting Parent creates the Generalization link that the diagram and validation
                // tests look up.
                Employee.Parent = Person;
                // Status is made through the element factory like an entity, then named and given
                // an int underlying type and two values.
                Status = (DomainEnum)Store.ElementFactory.CreateElement(DomainEnum.DomainClassId);
                Status.Name = "Status";
                Status.UnderlyingType = "int";
                Status.Values.Add(Value("Open = 0"));
                Status.Values.Add(Value("Closed = 1"));
                Model.Elements.Add(Status);
                // Customer becomes the source and Order the target; building the link adds it to
                // the store.
                Places = new Association(Customer, Order) { SourceMultiplicity = Multiplicity.One, TargetMultiplicity = Multiplicity.ZeroMany };
            });
        }

        /// <summary>
        /// The path of a file of examples/Sdml.
        /// </summary>
        public static string SampleFile(string name)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir, "Elremex.sln"))) dir = System.IO.Path.GetDirectoryName(dir);
            return System.IO.Path.Combine(dir, "examples/Sdml", name);
        }

        /// <summary>
        /// Sets each attribute through its combined "name : type" text and adds the entity to the
        /// model. It must be called inside Change, since every step modifies the store.
        /// </summary>
        public DomainEntity Entity(string name, params string[] attributes)
        {
            DomainEntity entity = (DomainEntity)Store.ElementFactory.CreateElement(DomainEntity.DomainClassId);
            entity.Name = name;
            foreach (string attribute in attributes)
            {
                EntityAttribute element = new EntityAttribute(Store);
                element.NameAndType = attribute;
                entity.Attributes.Add(element);
            }
            Model.Elements.Add(entity);
            return entity;
        }

        /// <summary>
        /// The value is not added to any enum; the caller adds it to an enum's Values.
        /// </summary>
        public EnumValue Value(string nameAndValue)
        {
            EnumValue value = new EnumValue(Store);
            value.NameAndUnderlyingValue = nameAndValue;
            return value;
        }

        public void Change(Action change)
        {
            // If the action throws, Commit is skipped and disposing the transaction rolls the
            // change back.
            using (Transaction transaction = Store.TransactionManager.BeginTransaction("change"))
            {
                change();
                transaction.Commit();
            }
        }

        /// <summary>
        /// Runs a new controller over the whole store for the given categories and returns one code
        /// per message, so repeated messages are counted.
        /// </summary>
        public IList<string> Validate(ValidationCategories categories)
        {
            ValidationController controller = new ValidationController();
            controller.Validate(Store, categories);
            return controller.ValidationMessages.Select(m => m.Code).ToList();
        }
    }

    // The designer's generated code fills its static maps lazily, as on the one thread the designer runs on,
    // so the Sdml test classes share one collection and run one at a time.
    [Collection("Sdml")]
    public class SdmlModelTests
    {
        /// <summary>
        /// Built without a diagram, so no diagram rules run in these tests.
        /// </summary>
        private readonly OrdersModel _Model = new OrdersModel();

        [Fact]
        public void ElementsAreBuiltThroughTheFactoryAndPropertyHandlers()
        {
            // Name and type come from splitting "Number : int", and the combined property gives
            // the same text back.
            EntityAttribute number = _Model.Order.Attributes[0];
            Assert.Equal("Number", number.Name);
            Assert.Equal("int", number.Type);
            Assert.Equal("Number : int", number.NameAndType);
            Assert.Equal("Closed", _Model.Status.Values[1].Name);
            Assert.Equal("1", _Model.Status.Values[1].UnderlyingValue);
            Assert.Same(_Model.Model, _Model.Order.DomainModel);
            Assert.Same(_Model.Person, _Model.Employee.Parent);
            Assert.Contains(_Model.Employee, _Model.Person.SubEntities);

            // Making Places a composition leaves the source at One. Setting the source to ZeroMany
            // and the form to Aggregation in one transaction leaves the source at ZeroOne.
            _Model.Change(() => _Model.Places.Form = AssociationForm.Composition);
            Assert.Equal(Multiplicity.One, _Model.Places.SourceMultiplicity);
            _Model.Change(() => { _Model.Places.SourceMultiplicity = Multiplicity.ZeroMany; _Model.Places.Form = AssociationForm.Aggregation; });
            Assert.Equal(Multiplicity.ZeroOne, _Model.Places.SourceMultiplicity);
        }

        [Fact]
        public void AGoodModelValidatesWithoutMessages()
        {
            // All four categories together report nothing for the fixture as built.
            Assert.Empty(_Model.Validate(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu | ValidationCategories.Load));
        }

        [Fact]
        public void ValidationReportsTheSdmlMessagesOfABadModel()
        {
            // Makes several changes at once. Customer becomes abstract, Person is sealed while
            // Employee still inherits from it, and Employee gets "name" beside Person's "Name".
            // Places becomes ZeroMany to One, and Status gains a repeated "Open = 0", a
            // non-numeric value and a value with nothing after the equals sign.
            _Model.Change(() =>
            {
                _Model.Customer.InheritanceModifier = InheritanceModifier.Abstract;
                _Model.Person.InheritanceModifier = InheritanceModifier.Sealed;
                _Model.Employee.Attributes.Add(new EntityAttribute(_Model.Store) { NameAndType = "name : string" });
                _Model.Places.SourceMultiplicity = Multiplicity.ZeroMany;
                _Model.Places.TargetMultiplicity = Multiplicity.One;
                _Model.Status.Values.Add(_Model.Value("Open = 0"));
                _Model.Status.Values.Add(_Model.Value("Lost = x"));
                _Model.Status.Values.Add(_Model.Value("Empty ="));
            });
            IList<string> codes = _Model.Validate(ValidationCategories.Open);
            // SDML03 must appear exactly twice; the other codes need only appear.
            Assert.Equal(2, codes.Count(c => c == "SDML03"));
            Assert.Contains("SDML05", codes);
            Assert.Contains("SDML02", codes);
            Assert.Contains("SDML10", codes);
            Assert.Contains("SDML11", codes);
            Assert.Contains("SDML12", codes);
            Assert.Contains("SDML13", codes);
        }

        [Fact]
        public void CyclicInheritanceIsReportedOnLoad()
        {
            // Adds a second generalization between Employee and Person, where Person is already
            // Employee's parent.
            _Model.Change(() => new Generalization(_Model.Employee, _Model.Person));
            Assert.Contains("SDML01", _Model.Validate(ValidationCategories.Load));
        }

        [Fact]
        public void InheritanceFromASealedEntityIsReportedOnLoad()
        {
            _Model.Change(() => _Model.Employee.InheritanceModifier = InheritanceModifier.Sealed);
            // Sealing Employee, which has no sub-entities, raises nothing; sealing Person, which
            // Employee inherits from, brings SDML01.
            Assert.DoesNotContain("SDML01", _Model.Validate(ValidationCategories.Load));
            _Model.Change(() => _Model.Person.InheritanceModifier = InheritanceModifier.Sealed);
            Assert.Contains("SDML01", _Model.Validate(ValidationCategories.Load));
        }

        [Fact]
        public void CopyingAnEnumTakesItsValuesButAValueLeavesItsEnum()
        {
            // The role on the enum's side of the enum-to-values relationship.
            DomainRoleInfo enumRole = _Model.Store.DomainDataDirectory.GetDomainRole(DomainEnumHasValues.DomainEnumDomainRoleId);
            IElementVisitorFilter closure = new ElremexDomainModelLanguageCopyClosure();
            // From the enum the copy closure follows the link to its values; from a value, across
            // the opposite role, it does not follow back to the enum.
            Assert.Equal(VisitorFilterResult.Yes, closure.ShouldVisitRelationship(null, _Model.Status, enumRole, null, null));
            Assert.Equal(VisitorFilterResult.DoNotVisit, closure.ShouldVisitRelationship(null, _Model.Status.Values[0], enumRole.OppositeDomainRole, null, null));
        }

        [Fact]
        public void TypesProviderMapsAttributeTypes()
        {
            // Order's first attribute is "Number : int", which maps to Int32 for ADO.NET and to
            // int in C#.
            SdmlType number = TypesProvider.GetType(_Model.Order.Attributes[0]);
            Assert.Equal(typeof(int), number.DataType);
            Assert.Equal(DbType.Int32, number.DbType);
            Assert.Equal(typeof(int), number.CSharpType);
            SdmlType name = TypesProvider.GetType(_Model.Customer.Attributes[0]);
            // With no MaxLength, a string maps to nvarchar(MAX); setting MaxLength to 40 gives
            // nvarchar(40).
            Assert.Equal("nvarchar(MAX)", name.SqlType);
            _Model.Change(() => _Model.Customer.Attributes[0].MaxLength = 40);
            Assert.Equal("nvarchar(40)", TypesProvider.GetType(_Model.Customer.Attributes[0]).SqlType);
            // Order's third attribute has type Status, which maps to the enum's underlying int.
            Assert.Equal(typeof(int), TypesProvider.GetType(_Model.Order.Attributes[2]).DataType);

            DomainEnum codes = null;
            // An enum with a string underlying type maps to nvarchar(MAX), and still does after a
            // value with nothing set is added.
            _Model.Change(() => { codes = new DomainEnum(_Model.Store) { Name = "Codes", UnderlyingType = "string" }; _Model.Model.Elements.Add(codes); });
            Assert.Equal("nvarchar(MAX)", TypesProvider.GetType(codes).SqlType);
            _Model.Change(() => codes.Values.Add(new EnumValue(_Model.Store)));
            Assert.Equal("nvarchar(MAX)", TypesProvider.GetType(codes).SqlType);
        }

        [Fact]
        public void TheDataSetHasATablePerEntityAndEnumAndARelationPerAssociation()
        {
            DataSet dataSet = _Model.Model.DataSet;
            DataTable orders = _Model.Order.DataTable;
            Assert.Same(dataSet, orders.DataSet);
            // The table is named by Order's plural "Orders" and keyed by a single Guid column;
            // Status gets one row per enum value.
            Assert.Equal("Orders", orders.TableName);
            Assert.Equal(typeof(Guid), orders.PrimaryKey.Single().DataType);
            Assert.Equal(typeof(double), _Model.Order.Attributes[1].DataColumn.DataType);
            Assert.Equal(2, _Model.Status.DataTable.Rows.Count);
            DataRelation relation = _Model.Places.DataRelation;
            // Places runs from Customer to Order, so Customer's table is the parent and the child
            // column is CustomerId. The relation name joins the source role name "Customer" and
            // the target role name "Orders".
            Assert.Same(_Model.Customer.DataTable, relation.ParentTable);
            Assert.Equal("CustomerId", relation.ChildColumns.Single().ColumnName);
            Assert.Equal("CustomerOrders", relation.RelationName);
        }

        [Fact]
        public void EntitiesAreGroupedInDependencyOrder()
        {
            IList<IList<DomainEntity>> groups = _Model.Model.GroupedEntities;
            // Finds the index of the one group that holds the entity; Single fails if an entity is
            // in no group or in more than one.
            Func<DomainEntity, int> layer = entity => groups.IndexOf(groups.Single(g => g.Contains(entity)));
            Assert.True(layer(_Model.Customer) < layer(_Model.Order));
            Assert.True(layer(_Model.Person) < layer(_Model.Employee));
            // DomainEntity is comparable. The list starts with each entity placed before the one
            // it depends on, and sorting must put them in dependency order, as the groups do.
            List<DomainEntity> sorted = new List<DomainEntity> { _Model.Order, _Model.Employee, _Model.Customer, _Model.Person };
            sorted.Sort();
            Assert.True(sorted.IndexOf(_Model.Customer) < sorted.IndexOf(_Model.Order));
            Assert.True(sorted.IndexOf(_Model.Person) < sorted.IndexOf(_Model.Employee));
        }

        [Fact]
        public void PluralAndRoleNamesFollowTheMultiplicities()
        {
            // With nothing set, the ZeroMany target end takes Order's plural and the One source
            // end takes the entity name. Explicit names then replace them, and the target role
            // follows a changed PluralName.
            Assert.Equal("Orders", _Model.Order.GetPluralName());
            Assert.Equal("Customer", _Model.Places.GetSourceRoleName());
            Assert.Equal("Orders", _Model.Places.GetTargetRoleName());
            _Model.Change(() => { _Model.Order.PluralName = "Purchases"; _Model.Places.SourceRoleName = "Buyer"; });
            Assert.Equal("Purchases", _Model.Places.GetTargetRoleName());
            Assert.Equal("Buyer", _Model.Places.GetSourceRoleName());
        }

        [Fact]
        public void DeletingPropagatesToEmbeddedElementsAndLinks()
        {
            EntityAttribute number = _Model.Order.Attributes[0];
            // Deleting Order removes its embedded attributes and the Places link that ends on it,
            // but not Customer at the other end.
            _Model.Change(() => _Model.Order.Delete());
            Assert.True(number.IsDeleted);
            Assert.True(_Model.Places.IsDeleted);
            Assert.False(_Model.Customer.IsDeleted);
            Assert.DoesNotContain(_Model.Order, _Model.Model.Elements);

            // Deleting the model root leaves no DomainModelElement in the store.
            _Model.Change(() => _Model.Model.Delete());
            Assert.Empty(_Model.Store.ElementDirectory.FindElements<DomainModelElement>());
        }

        [Fact]
        public void ARolledBackChangeLeavesTheModelAsItWas()
        {
            // The transaction is disposed without Commit, so the rename and the delete are both
            // rolled back and Places targets Order again.
            using (Transaction transaction = _Model.Store.TransactionManager.BeginTransaction("undone"))
            {
                _Model.Order.Name = "Purchase";
                _Model.Order.Delete();
            }
            Assert.False(_Model.Order.IsDeleted);
            Assert.Equal("Order", _Model.Order.Name);
            Assert.Contains(_Model.Order, _Model.Model.Elements);
            Assert.Same(_Model.Order, _Model.Places.Target);
        }
    }
}
