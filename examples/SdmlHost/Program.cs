using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell;

namespace SdmlHost
{
    /// <summary>
    /// Does Visual Studio's part for the Sdml package: creates and sites the package, which
    /// initializes; opens the .sdml file given through the editor factory registered for .sdml;
    /// prints the explorer's tree and the validation messages; saves the model.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: SdmlHost <model.sdml>");
                return 1;
            }

            ModelingPackage package = CreatePackage(true);
            ModelingDocView view = Open(package, args[0]);
            ModelExplorerToolWindow explorer = Explore(package, view.DocData);
            Console.WriteLine(explorer.WindowTitle);
            Console.Write(explorer.TreeContainer);
            foreach (ValidationMessage message in view.DocData.ValidationController.ValidationMessages)
            {
                Console.WriteLine(message);
            }
            view.DocData.SaveAs(args[0]);
            Console.WriteLine("saved " + args[0]);
            return 0;
        }

        /// <summary>
        /// The package that the Sdml package assembly registers, sited in a new host.
        /// </summary>
        public static ModelingPackage CreatePackage(bool designTimeRunMode)
        {
            Type type = Assembly.Load("Elremex.Sdml.DslPackage").GetTypes().Single(t => !t.IsAbstract && typeof(ModelingPackage).IsAssignableFrom(t) && t.IsDefined(typeof(PackageRegistrationAttribute), true));
            ModelingPackage package = (ModelingPackage)Activator.CreateInstance(type, true);
            package.DesignTimeRunMode = designTimeRunMode;
            package.SetSite(new ServiceContainer());
            return package;
        }

        /// <summary>
        /// Opens the file with the editor factory that the package registers for its extension.
        /// </summary>
        public static ModelingDocView Open(ModelingPackage package, string fileName)
        {
            string extension = Path.GetExtension(fileName);
            ProvideEditorExtensionAttribute registration = package.GetType().GetCustomAttributes<ProvideEditorExtensionAttribute>(true)
                .Single(a => string.Equals(a.Extension, extension, StringComparison.OrdinalIgnoreCase));
            ModelingEditorFactory factory = package.EditorFactories.Single(f => f.GetType().GUID == registration.Factory);
            return factory.OpenDocument(Path.GetFullPath(fileName));
        }

        /// <summary>
        /// The package's model explorer, showing the document's model.
        /// </summary>
        public static ModelExplorerToolWindow Explore(ModelingPackage package, ModelingDocData docData)
        {
            Type explorerType = package.ToolWindowTypes.Single(t => typeof(ModelExplorerToolWindow).IsAssignableFrom(t));
            ModelExplorerToolWindow explorer = (ModelExplorerToolWindow)package.GetToolWindow(explorerType);
            explorer.TreeContainer.Refresh(docData.RootElement);
            return explorer;
        }
    }
}
