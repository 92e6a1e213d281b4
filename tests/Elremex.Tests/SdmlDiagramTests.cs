/*
 * Exercises the Sdml diagram layer on an OrdersModel built with its diagram rules on. New elements
 * must get shapes and connectors, and compartments must list attributes. Connect actions must
 * create or refuse links, toolbox prototypes must merge into the right parents, and a model with
 * its diagram must survive a save and reload. Each test gets a fresh model and its own temporary
 * file pair, which Dispose removes. The class is in the "Sdml" collection, so xUnit does not run
 * it in parallel with the other Sdml test classes.
 */
using System;
using System.IO;
using System.Linq;
using Elremex.Sdml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using Xunit;
using DomainModel = Elremex.Sdml.DomainModel;

namespace Elremex.Tests
{
    [Collection("Sdml")]
    public class SdmlDiagramTests : IDisposable
    {
        /// <summary>
        /// Built with a diagram, so the diagram rules are already enabled when the entities, the
        /// enum and the association are added.
        /// </summary>
        private readonly OrdersModel _Orders = new OrdersModel(true);
        /// <summary>
        /// A GUID name keeps runs from clashing on the same file; the diagram file sits beside it
        /// with a .diagram suffix.
        /// </summary>
        private readonly string _File = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdml");

        public void Dispose()
        {
            // File.Delete does not throw for a missing file, so tests that never wrote either file
            // still dispose without error.
            File.Delete(_File);
            File.Delete(_File + ".diagram");
        }

        private T ShapeOf<T>(ModelElement element) where T : ShapeElement
        {
            // Single fails the test unless the element has exactly one presentation of type T, so
            // every use also proves no duplicate shape was made.
            return PresentationViewsSubject.GetPresentation(element).OfType<T>().Single();
        }

        [Fact]
        public void NewElementsGetTheirShapesAndConnectors()
        {
            DomainEntityShape customer = ShapeOf<DomainEntityShape>(_Orders.Customer);
            Assert.Same(_Orders.Diagram, customer.Diagram);
            ShapeOf<DomainEnumShape>(_Orders.Status);
            AssociationConnector places = ShapeOf<AssociationConnector>(_Orders.Places);
            Assert.Same(customer, places.FromShape);
            Assert.Same(ShapeOf<DomainEntityShape>(_Orders.Order), places.ToShape);
            // Employee's parent Person is stored as a Generalization link, which needs its own
            // connector.
            ShapeOf<GeneralizationConnector>(Generalization.GetLinksToSubEntities(_Orders.Person).Single());

            // The comment, its place in the model and its subject link are made in one
            // transaction, and the shapes are looked for only after it commits.
            _Orders.Change(() =>
            {
                Comment comment = new Comment(_Orders.Store) { Text = "note" };
                _Orders.Model.Comments.Add(comment);
                comment.Subjects.Add(_Orders.Order);
            });
            ShapeOf<CommentBoxShape>(_Orders.Model.Comments.Single());
            ShapeOf<CommentConnector>(CommentReferencesSubjects.GetLinks(_Orders.Model.Comments.Single(), _Orders.Order).Single());
        }

        [Fact]
        public void ANewAttributeShowsInItsEntitysCompartment()
        {
            _Orders.Change(() => _Orders.Customer.Attributes.Add(new EntityAttribute(_Orders.Store) { NameAndType = "Email : string" }));
            ElementListCompartment compartment = (ElementListCompartment)ShapeOf<DomainEntityShape>(_Orders.Customer).FindCompartment("AttributesCompartment");
            // Email comes after the two attributes Customer was built with, so the compartment
            // keeps the order of the Attributes collection.
            Assert.Equal(new[] { "Name : string", "Born : DateTime", "Email : string" }, compartment.ItemTexts);
        }

        [Fact]
        public void ALinkBetweenShapesOnTwoDiagramsGetsNoConnector()
        {
            DomainModelDiagram second = null;
            // A second diagram on the same model root.
            _Orders.Change(() => second = new DomainModelDiagram(_Orders.Store) { ModelElement = _Orders.Model });
            DomainEntity product = null;
            _Orders.Change(() => product = _Orders.Entity("Product"));
            // After this deletion exactly one Product shape remains, on the second diagram, so
            // Product had a shape on both diagrams.
            _Orders.Change(() => PresentationViewsSubject.GetPresentation(product).OfType<DomainEntityShape>().First(s => s.Diagram == _Orders.Diagram).Delete());
            Assert.Same(second, ShapeOf<DomainEntityShape>(product).Diagram);

            Association sells = null;
            // Customer now has a shape only on the first diagram and Product only on the second,
            // so no diagram holds both ends and the association gets no presentation at all.
            _Orders.Change(() => sells = new Association(_Orders.Customer, product));
            Assert.Empty(PresentationViewsSubject.GetPresentation(sells));
        }

        private ConnectionType ConnectionTypeOf(string connectAction)
        {
            // Each connect action is looked up by name in the designer assembly and built with the
            // diagram as its constructor argument; it must offer exactly one connection type.
            ConnectAction action = (ConnectAction)Activator.CreateInstance(typeof(DomainModelDiagram).Assembly.GetType("Elremex.Sdml." + connectAction), _Orders.Diagram);
            return action.GetConnectionTypesFor(null, null).Single();
        }

        private bool Connect(string connectAction, ModelElement source, ModelElement target)
        {
            // Returns false without touching the store when the connection type refuses the pair;
            // otherwise it creates the connection in its own transaction. The warning text is
            // ignored.
            ConnectionType type = ConnectionTypeOf(connectAction);
            ShapeElement from = ShapeOf<ShapeElement>(source), to = ShapeOf<ShapeElement>(target);
            string warning = null;
            if (!type.CanCreateConnection(from, to, ref warning)) return false;
            _Orders.Change(() => type.CreateConnection(from, to, null));
            return true;
        }

        [Fact]
        public void ConnectActionsCreateTheirLinksAndRefuseOtherPairs()
        {
            Assert.True(Connect("AssociationConnectAction", _Orders.Order, _Orders.Person));
            Assert.Single(Association.GetLinks(_Orders.Order, _Orders.Person));
            // An enum is refused as an end of an association.
            Assert.False(Connect("AssociationConnectAction", _Orders.Status, _Orders.Person));

            // Connecting Order to Customer makes Customer the parent of Order. The reverse pair,
            // which would make each the parent of the other, is then refused.
            Assert.True(Connect("GeneralizationConnectAction", _Orders.Order, _Orders.Customer));
            Assert.True(_Orders.Order.Parent == _Orders.Customer);
            Assert.False(Connect("GeneralizationConnectAction", _Orders.Customer, _Orders.Order));

            Comment comment = null;
            _Orders.Change(() => { comment = new Comment(_Orders.Store); _Orders.Model.Comments.Add(comment); });
            Assert.True(Connect("CommentsReferenceTypesConnectAction", comment, _Orders.Customer));
            Assert.True(comment.Subjects.Single() == _Orders.Customer);
            // A comment may point at an entity but not at the enum.
            Assert.False(Connect("CommentsReferenceTypesConnectAction", comment, _Orders.Status));
        }

        [Fact]
        public void ToolboxItemsMakeTheirElementsWhenMerged()
        {
            // The helper is given an empty service container. Of its seven items, those with no
            // prototype are skipped below.
            var items = new ElremexDomainModelLanguageToolboxHelper(new System.ComponentModel.Design.ServiceContainer()).CreateToolboxItems();
            Assert.Equal(7, items.Count);
            ElementOperations operations = new ElementOperations(null, _Orders.Store.DefaultPartition);
            foreach (ModelingToolboxItem item in items.Where(i => i.Prototype != null))
            {
                // The attribute item is merged into Order and every other item into the model
                // root. Each new element must end up embedded directly in that target.
                ModelElement target = item.Id == "AttributeToolboxItem" ? (ModelElement)_Orders.Order : _Orders.Model;
                ElementGroup group = null;
                _Orders.Change(() => group = operations.Merge(target, item.Prototype));
                ModelElement made = group.RootElements.Single();
                Assert.Same(target, DomainClassInfo.FindEmbeddingElement(made));
            }
            // The model began with five elements (four entities and Status) and Order with three
            // attributes. So the merges added two model elements and one attribute, and any
            // further items were embedded in the model root outside Elements.
            Assert.Equal(7, _Orders.Model.Elements.Count);
            Assert.Equal(4, _Orders.Order.Attributes.Count);
        }

        /// <summary>
        /// Loads a model file and its diagram file into a new store that registers the core
        /// design-surface model beside the Sdml one. A failed load fails the test with every
        /// message joined into its text.
        /// </summary>
        private static DomainModel LoadWithDiagram(string model, string diagram, out Store store)
        {
            store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(ElremexDomainModelLanguageDomainModel));
            SerializationResult result = new SerializationResult();
            using (Transaction transaction = store.TransactionManager.BeginTransaction("load"))
            {
                DomainModel loaded = ElremexDomainModelLanguageSerializationHelper.Instance.LoadModelAndDiagram(result, store, model, diagram, null, new ValidationController());
                transaction.Commit();
                Assert.False(result.Failed, string.Join("\n", result));
                return loaded;
            }
        }

        [Fact]
        public void TheSampleAndItsDiagramRoundTrip()
        {
            Store store;
            DomainModel model = LoadWithDiagram(OrdersModel.SampleFile("Orders.sdml"), OrdersModel.SampleFile("Orders.sdml.diagram"), out store);
            DomainModelDiagram diagram = store.ElementDirectory.FindElements<DomainModelDiagram>().Single();
            Assert.True(diagram.ModelElement == model);
            SerializationResult saved = new SerializationResult();
            // Saved to the temp pair, then reloaded into a second store so nothing is shared with
            // the first load.
            ElremexDomainModelLanguageSerializationHelper.Instance.SaveModelAndDiagram(saved, model, _File, diagram, _File + ".diagram");
            Assert.False(saved.Failed, string.Join("\n", saved));

            Store again;
            DomainModel reloaded = LoadWithDiagram(_File, _File + ".diagram", out again);
            DomainModelDiagram reloadedDiagram = again.ElementDirectory.FindElements<DomainModelDiagram>().Single();
            DomainEntity customer = reloaded.Elements.OfType<DomainEntity>().Single(e => e.Name == "Customer");
            DomainEntityShape shape = PresentationViewsSubject.GetPresentation(customer).OfType<DomainEntityShape>().Single();
            // The Customer shape keeps the id and X position that the sample diagram gives it,
            // through the save and reload.
            Assert.Equal(Guid.Parse("1d2410ee-70ff-4faa-816e-b14be492fe82"), shape.Id);
            Assert.Equal(1.7, shape.AbsoluteBounds.X);
            // Both id lists are sorted, so only the set of node shapes is compared, not their
            // order.
            Assert.Equal(diagram.NestedChildShapes.OfType<NodeShape>().Select(n => n.Id).OrderBy(i => i),
                reloadedDiagram.NestedChildShapes.OfType<NodeShape>().Select(n => n.Id).OrderBy(i => i));
            Assert.Equal(7, reloadedDiagram.NestedChildShapes.OfType<NodeShape>().Count());
            // Only connectors with both ends attached are counted.
            Assert.Equal(5, reloadedDiagram.NestedChildShapes.OfType<BinaryLinkShape>().Count(l => l.FromShape != null && l.ToShape != null));
            Assert.Equal(new[] { "Name : string", "Born : DateTime" }, ((ElementListCompartment)shape.FindCompartment("AttributesCompartment")).ItemTexts);
        }
    }
}
