/*
 * Drives the Sdml designer package through the SdmlHost program. The tests create the package with
 * and without the toolbox, open a copy of the sample in an editor view, show it in the explorer
 * and save a change through the document. Each test works on its own temporary copy of the sample
 * model and diagram, made in the constructor and deleted in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using Elremex.Sdml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using SdmlHost;
using Xunit;
using DomainModel = Elremex.Sdml.DomainModel;

namespace Elremex.Tests
{
    [Collection("Sdml")]
    public class SdmlPackageTests : IDisposable
    {
        private readonly string _File = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdml");

        public SdmlPackageTests()
        {
            File.Copy(OrdersModel.SampleFile("Orders.sdml"), _File);
            File.Copy(OrdersModel.SampleFile("Orders.sdml.diagram"), _File + ".diagram");
        }

        public void Dispose()
        {
            File.Delete(_File);
            File.Delete(_File + ".diagram");
        }

        [Fact]
        public void InitializeRegistersTheEditorTheExplorerAndInDesignTimeTheToolbox()
        {
            // The flag turns the toolbox on: with true the seven designer items are registered,
            // with false the list is null.
            ModelingPackage package = Program.CreatePackage(true);
            Assert.Equal("ElremexDomainModelLanguageEditorFactory", package.EditorFactories.Single().GetType().Name);
            Assert.Equal("ElremexDomainModelLanguageExplorerToolWindow", package.ToolWindowTypes.Single().Name);
            Assert.Equal(7, package.ToolboxItems.Count);
            Assert.Null(Program.CreatePackage(false).ToolboxItems);
        }

        [Fact]
        public void TheEditorOpensTheSampleAndTheExplorerShowsItsEntities()
        {
            ModelingPackage package = Program.CreatePackage(false);
            ModelingDocView view = Program.Open(package, _File);
            ModelExplorerToolWindow explorer = Program.Explore(package, view.DocData);
            Assert.Equal("Sdml Explorer", explorer.WindowTitle);
            // Only entity children of the Elements node are compared; other kinds of element under
            // that node are filtered out.
            ExplorerTreeNode elements = explorer.TreeContainer.Root.Nodes.Single(n => n.Text == "Elements");
            Assert.Equal(new[] { "Customer", "Order", "Person", "Employee" },
                elements.Nodes.Where(n => n.Element is DomainEntity).Select(n => ((DomainEntity)n.Element).Name));
            // Opening the sample leaves no validation messages on the document.
            Assert.Empty(view.DocData.ValidationController.ValidationMessages);
        }

        [Fact]
        public void AChangedModelSavedThroughTheDocumentLoadsBack()
        {
            ModelingPackage package = Program.CreatePackage(false);
            ModelingDocData docData = Program.Open(package, _File).DocData;
            DomainModel model = (DomainModel)docData.RootElement;
            // The rename is committed in its own transaction on the document's store before SaveAs
            // writes the file back over the copy.
            using (Transaction transaction = docData.Store.TransactionManager.BeginTransaction("rename"))
            {
                model.Elements.OfType<DomainEntity>().Single(e => e.Name == "Order").Name = "Purchase";
                transaction.Commit();
            }
            docData.SaveAs(_File);

            // A new package reads the saved file, and the Customer association's target carries
            // the new name, so the reference to the renamed entity still resolves.
            DomainModel reloaded = (DomainModel)Program.Open(Program.CreatePackage(false), _File).DocData.RootElement;
            Assert.Contains(reloaded.Elements.OfType<DomainEntity>(), e => e.Name == "Purchase");
            Assert.Equal("Purchase", Association.GetLinksToTargets(reloaded.Elements.OfType<DomainEntity>().Single(e => e.Name == "Customer")).Single().Target.Name);
        }
    }
}
