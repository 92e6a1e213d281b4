// Stand-in for the Visual Studio modeling runtime: the shell part. A package keeps the editor
// factories, tool windows and toolbox items it registers; an editor factory's document data holds
// a store with a loaded model; the model explorer shows the model as a tree of its elements.
// Visual Studio itself, its windows and its registry are not here: a host program sites the
// package and uses what it registered.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Text;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Microsoft.VisualStudio.Modeling.Shell
{
    public enum RelatedFileType { FileName, FileExtension }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideRelatedFileAttribute : Attribute
    {
        public ProvideRelatedFileAttribute(string fileExtension, string relatedFileExtension)
        {
            FileExtension = fileExtension;
            RelatedFileExtension = relatedFileExtension;
        }

        public string FileExtension { get; private set; }
        public string RelatedFileExtension { get; private set; }
        public string ProjectSystem { get; set; }
        public RelatedFileType FileOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAsDslToolsEditorAttribute : Attribute { }

    /// <summary>
    /// A package: sited by its host, it initializes and registers its parts.
    /// </summary>
    public abstract class ModelingPackage : IServiceProvider
    {
        private IServiceProvider _Site;
        private List<ModelingEditorFactory> _EditorFactories = new List<ModelingEditorFactory>();
        private List<Type> _ToolWindowTypes = new List<Type>();
        private Dictionary<Type, object> _ToolWindows = new Dictionary<Type, object>();

        /// <summary>
        /// Whether the shell runs in design-time mode, where the toolbox is set up.
        /// </summary>
        public bool DesignTimeRunMode { get; set; }

        public ReadOnlyCollection<ModelingEditorFactory> EditorFactories { get { return _EditorFactories.AsReadOnly(); } }
        public ReadOnlyCollection<Type> ToolWindowTypes { get { return _ToolWindowTypes.AsReadOnly(); } }
        public IList<ModelingToolboxItem> ToolboxItems { get; private set; }

        /// <summary>
        /// Sites the package in its host, which initializes it.
        /// </summary>
        public void SetSite(IServiceProvider site)
        {
            _Site = site;
            Initialize();
        }

        protected virtual void Initialize() { }

        protected void RegisterEditorFactory(ModelingEditorFactory factory) { _EditorFactories.Add(factory); }

        protected void AddToolWindow(Type toolWindowType) { _ToolWindowTypes.Add(toolWindowType); }

        protected void SetupDynamicToolbox() { ToolboxItems = CreateToolboxItems(); }

        protected virtual IList<ModelingToolboxItem> CreateToolboxItems() { return new List<ModelingToolboxItem>(); }

        /// <summary>
        /// The one instance of a registered tool window, made on first request.
        /// </summary>
        public object GetToolWindow(Type toolWindowType)
        {
            if (!_ToolWindowTypes.Contains(toolWindowType)) return null;
            object window;
            if (!_ToolWindows.TryGetValue(toolWindowType, out window))
            {
                window = Activator.CreateInstance(toolWindowType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { this }, null);
                _ToolWindows[toolWindowType] = window;
            }
            return window;
        }

        public object GetService(Type serviceType)
        {
            return _Site != null ? _Site.GetService(serviceType) : null;
        }
    }

    /// <summary>
    /// Opens a file of the editor's kind as document data and shows it in a view.
    /// </summary>
    public abstract class ModelingEditorFactory
    {
        protected ModelingEditorFactory(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }

        protected abstract ModelingDocData CreateDocData(string fileName);
        protected abstract ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption);

        /// <summary>
        /// Loads the file into new document data, and opens a view of it.
        /// </summary>
        public ModelingDocView OpenDocument(string fileName)
        {
            ModelingDocData docData = CreateDocData(fileName);
            docData.Load(fileName);
            string caption;
            return CreateDocView(docData, null, out caption);
        }
    }

    /// <summary>
    /// A document: its store, the model loaded from its file, and the validation of that load.
    /// </summary>
    public abstract class ModelingDocData
    {
        private Store _Store;

        protected ModelingDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
        {
            ServiceProvider = serviceProvider;
            ValidationController = new ValidationController();
        }

        public IServiceProvider ServiceProvider { get; private set; }
        public string FileName { get; private set; }
        public ModelElement RootElement { get; protected set; }
        public ValidationController ValidationController { get; private set; }
        public SerializationResult SerializationResult { get; protected set; }

        public Store Store
        {
            get
            {
                if (_Store == null) _Store = new Store(ServiceProvider, GetDomainModels());
                return _Store;
            }
        }

        protected abstract Type[] GetDomainModels();
        protected abstract void Load(string fileName, bool isReload);
        protected abstract void Save(string fileName);

        public void Load(string fileName)
        {
            FileName = fileName;
            Load(fileName, false);
        }

        public void SaveAs(string fileName)
        {
            Save(fileName);
            FileName = fileName;
        }
    }

    public abstract class ModelingDocView
    {
        protected ModelingDocView(ModelingDocData docData, IServiceProvider serviceProvider)
        {
            DocData = docData;
        }

        public ModelingDocData DocData { get; private set; }
    }

    /// <summary>
    /// The commands a package adds to the menus, handed to the menu command service.
    /// </summary>
    public abstract class CommandSet
    {
        protected CommandSet(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }

        protected virtual IList<MenuCommand> GetMenuCommands() { return new List<MenuCommand>(); }

        public virtual void Initialize()
        {
            IMenuCommandService menus = ServiceProvider.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            if (menus == null) return;
            foreach (MenuCommand command in GetMenuCommands()) menus.AddCommand(command);
        }
    }

    /// <summary>
    /// One node of the model explorer: an element, or the group of elements in one role.
    /// </summary>
    public class ExplorerTreeNode
    {
        internal ExplorerTreeNode(string text, ModelElement element)
        {
            Text = text;
            Element = element;
            Nodes = new List<ExplorerTreeNode>();
        }

        public string Text { get; private set; }
        public ModelElement Element { get; private set; }
        public IList<ExplorerTreeNode> Nodes { get; private set; }
    }

    /// <summary>
    /// The tree of a model: each element, with a group for each role in which it embeds others.
    /// </summary>
    public abstract class ModelExplorerTreeContainer
    {
        protected ModelExplorerTreeContainer(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }
        public ExplorerTreeNode Root { get; private set; }

        public void Refresh(ModelElement rootElement)
        {
            Root = rootElement != null ? CreateNode(rootElement) : null;
        }

        private static ExplorerTreeNode CreateNode(ModelElement element)
        {
            DomainClassInfo domainClass = element.GetDomainClass();
            string name = DomainClassInfo.HasNameProperty(element) ? (string)domainClass.NameDomainProperty.GetValue(element) : null;
            ExplorerTreeNode node = new ExplorerTreeNode(string.IsNullOrEmpty(name) ? domainClass.Name : name + " (" + domainClass.Name + ")", element);
            foreach (DomainRoleInfo role in domainClass.AllDomainRolesPlayed)
            {
                if (!role.IsEmbedding) continue;
                ReadOnlyCollection<ElementLink> links = DomainRoleInfo.GetElementLinks(element, role.Id);
                if (links.Count == 0) continue;
                ExplorerTreeNode group = new ExplorerTreeNode(role.PropertyName, null);
                foreach (ElementLink link in links) group.Nodes.Add(CreateNode(link.GetRolePlayer(role.OppositeDomainRole)));
                node.Nodes.Add(group);
            }
            return node;
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            if (Root != null) Append(text, Root, 0);
            return text.ToString();
        }

        private static void Append(StringBuilder text, ExplorerTreeNode node, int depth)
        {
            text.Append(' ', depth * 2).AppendLine(node.Text);
            foreach (ExplorerTreeNode child in node.Nodes) Append(text, child, depth + 1);
        }
    }

    /// <summary>
    /// The model explorer window: its title and tree, and the element selected in it.
    /// </summary>
    public abstract class ModelExplorerToolWindow : IServiceProvider
    {
        private ModelExplorerTreeContainer _TreeContainer;
        private object _PrimarySelection;

        protected ModelExplorerToolWindow(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }
        public abstract string WindowTitle { get; }
        protected virtual int BitmapResource { get { return 0; } }
        protected virtual int BitmapIndex { get { return 0; } }
        protected abstract ModelExplorerTreeContainer CreateTreeContainer();

        public ModelExplorerTreeContainer TreeContainer
        {
            get
            {
                if (_TreeContainer == null) _TreeContainer = CreateTreeContainer();
                return _TreeContainer;
            }
        }

        public object PrimarySelection { get { return _PrimarySelection; } }

        protected IHelpService SelectionHelpService
        {
            get { return GetService(typeof(IHelpService)) as IHelpService; }
        }

        public object GetService(Type serviceType)
        {
            return ServiceProvider.GetService(serviceType);
        }

        public void Select(object element)
        {
            _PrimarySelection = element;
            OnSelectionChanged(EventArgs.Empty);
        }

        protected virtual void OnSelectionChanged(EventArgs e) { }
    }
}
