/*
 * Tests saving and loading Sdml model files without a diagram through the serialization helper. A
 * model built in code, with a comment and a multiple association added, must load back with the
 * same content and reserialize to the same text. The sample must load, and edited copies of it
 * must report their problems in the SerializationResult. Each test writes only to its own temp
 * file, which Dispose removes.
 */
using System;
using System.IO;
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
    [Collection("Sdml")]
    public class SdmlSerializationTests : IDisposable
    {
        private readonly string _File = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdml");
        private static ElremexDomainModelLanguageSerializationHelper Helper { get { return ElremexDomainModelLanguageSerializationHelper.Instance; } }

        public void Dispose()
        {
            File.Delete(_File);
            File.Delete(_File + ".diagram");
        }

        /// <summary>
        /// Loads into a new store inside a committed transaction. Problems go into the caller's
        /// result rather than being asserted here, so tests can expect failures.
        /// </summary>
        private static DomainModel Load(string file, SerializationResult result, out Store store)
        {
            store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(ElremexDomainModelLanguageDomainModel));
            using (Transaction transaction = store.TransactionManager.BeginTransaction("load"))
            {
                DomainModel model = Helper.LoadModel(result, store, file, null, new ValidationController());
                transaction.Commit();
                return model;
            }
        }

        [Fact]
        public void ASavedModelLoadsBackTheSame()
        {
            OrdersModel orders = new OrdersModel();
            orders.Change(() =>
            {
                Comment comment = new Comment(orders.Store) { Text = "Who buys" };
                orders.Model.Comments.Add(comment);
                comment.Subjects.Add(orders.Customer);
                // Team has one role, to Person with OneMany multiplicity and role name Members,
                // and Employee as its association class.
                MultipleAssociation team = new MultipleAssociation(orders.Store) { Name = "Team" };
                orders.Model.Elements.Add(team);
                new MultipleAssociationRole(team, orders.Person) { Multiplicity = Multiplicity.OneMany, RoleName = "Members" };
                team.AssociationClass = orders.Employee;
            });
            SerializationResult saved = new SerializationResult();
            Helper.SaveModel(saved, orders.Model, _File);
            Assert.False(saved.Failed, string.Join("\n", saved));

            SerializationResult result = new SerializationResult();
            Store store;
            DomainModel model = Load(_File, result, out store);
            // On failure the message also carries the written file's text.
            Assert.False(result.Failed, string.Join("\n", result) + File.ReadAllText(_File));
            Assert.Equal("Orders", model.Name);
            DomainEntity customer = model.Elements.OfType<DomainEntity>().Single(e => e.Name == "Customer");
            DomainEntity order = model.Elements.OfType<DomainEntity>().Single(e => e.Name == "Order");
            Association places = Association.GetLinksToTargets(customer).Single();
            Assert.Same(order, places.Target);
            Assert.Equal(Multiplicity.One, places.SourceMultiplicity);
            Assert.Equal("Number : int", order.Attributes[0].NameAndType);
            Assert.Equal("Person", model.Elements.OfType<DomainEntity>().Single(e => e.Name == "Employee").Parent.Name);
            Assert.Equal(new[] { "Open = 0", "Closed = 1" }, model.Elements.OfType<DomainEnum>().Single().Values.Select(v => v.NameAndUnderlyingValue));
            Assert.Same(customer, model.Comments.Single().Subjects.Single());
            MultipleAssociation loadedTeam = model.Elements.OfType<MultipleAssociation>().Single();
            Assert.Equal("Person", loadedTeam.Types.Single().Name);
            Assert.Equal("Members", MultipleAssociationRole.GetLinksToTypes(loadedTeam).Single().RoleName);
            Assert.Equal("Employee", loadedTeam.AssociationClass.Name);

            // Serializing the reloaded model to a UTF-8 string must give exactly the saved text,
            // so a load and save changes neither content nor order.
            Assert.Equal(File.ReadAllText(_File), Helper.GetSerializedModelString(model, System.Text.Encoding.UTF8));
        }

        private static string Sample
        {
            // Read from disk on every access, so each test starts from the unedited sample text.
            get { return File.ReadAllText(OrdersModel.SampleFile("Orders.sdml")); }
        }

        [Fact]
        public void TheSampleModelLoads()
        {
            File.WriteAllText(_File, Sample);
            SerializationResult result = new SerializationResult();
            Store store;
            DomainModel model = Load(_File, result, out store);
            Assert.False(result.Failed, string.Join("\n", result));
            Assert.Equal(4, model.Elements.OfType<DomainEntity>().Count());
            Assert.Equal("Customer", model.Comments.Single().Subjects.Single().Name);
        }

        /// <summary>
        /// Each case swaps one piece of the sample. One changes the dslVersion, one renames the
        /// Order domainEntity element to unknownThing, and one makes a moniker name an entity that
        /// is not in the model.
        /// </summary>
        [Theory]
        [InlineData("dslVersion=\"1.0.0.0\"", "dslVersion=\"2.0.0.0\"")]
        [InlineData("<domainEntity name=\"Order\">", "<unknownThing name=\"Order\">")]
        [InlineData("<domainEntityMoniker name=\"/Orders/Order\" />", "<domainEntityMoniker name=\"/Orders/Nowhere\" />")]
        public void AFaultyFileIsReportedInTheResult(string good, string bad)
        {
            // If the sample stopped containing the good text, Replace would change nothing and the
            // test would prove nothing.
            Assert.Contains(good, Sample);
            File.WriteAllText(_File, Sample.Replace(good, bad));
            SerializationResult result = new SerializationResult();
            Store store;
            Load(_File, result, out store);
            // Only some reported message is required here, not a failed result.
            Assert.NotEmpty(result);
        }

        [Fact]
        public void ValidationOnLoadReportsIntoTheResult()
        {
            // Replace affects every occurrence, so each subEntities element in the sample gets a
            // reference to Person at its start. Validation run during load reports this as SDML01
            // in the result and marks the result failed.
            File.WriteAllText(_File, Sample.Replace("<subEntities>", "<subEntities><domainEntityMoniker name=\"/Orders/Person\" />"));
            SerializationResult result = new SerializationResult();
            Store store;
            Load(_File, result, out store);
            Assert.True(result.Failed);
            Assert.Contains(result, m => m.Message.StartsWith("SDML01"));
        }
    }
}
