// Stand-in for the Visual Studio modeling runtime: the design-time attributes that name a domain
// class, property or role through the domain model's resources.
using System;
using System.ComponentModel;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling.Design
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DisplayNameResourceAttribute : DisplayNameAttribute
    {
        private string _Key;
        private Type _ResourceAssemblyType;
        private string _ResourceBaseName;

        public DisplayNameResourceAttribute(string key, Type resourceAssemblyType, string resourceBaseName)
        {
            _Key = key;
            _ResourceAssemblyType = resourceAssemblyType;
            _ResourceBaseName = resourceBaseName;
        }

        public override string DisplayName
        {
            get { return new ResourceManager(_ResourceBaseName, _ResourceAssemblyType.Assembly).GetString(_Key) ?? _Key; }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DescriptionResourceAttribute : DescriptionAttribute
    {
        private string _Key;
        private Type _ResourceAssemblyType;
        private string _ResourceBaseName;

        public DescriptionResourceAttribute(string key, Type resourceAssemblyType, string resourceBaseName)
        {
            _Key = key;
            _ResourceAssemblyType = resourceAssemblyType;
            _ResourceBaseName = resourceBaseName;
        }

        public override string Description
        {
            get { return new ResourceManager(_ResourceBaseName, _ResourceAssemblyType.Assembly).GetString(_Key) ?? _Key; }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class CategoryResourceAttribute : CategoryAttribute
    {
        /// <summary>
        /// The resource type and base name are ignored in this stub, so the category is the key
        /// itself, whereas the modeling runtime's attribute looks the key up in the domain model's
        /// resources.
        /// </summary>
        public CategoryResourceAttribute(string key, Type resourceAssemblyType, string resourceBaseName) : base(key) { }
    }
}

namespace Microsoft.VisualStudio.Modeling.Design
{
    /// <summary>
    /// A toolbox item that carries the prototype of the elements it makes.
    /// </summary>
    [Serializable]
    public class ModelingToolboxItem : System.Drawing.Design.ToolboxItem
    {
        public ModelingToolboxItem(string id, int position, string displayName, System.Drawing.Bitmap bitmap, string tabNameId, string tabName,
            string contextSensitiveHelpKeyword, string description, ElementGroupPrototype prototype, System.Collections.ICollection filter)
        {
            Id = id;
            Position = position;
            DisplayName = displayName;
            Bitmap = bitmap;
            TabNameId = tabNameId;
            TabName = tabName;
            ContextSensitiveHelpKeyword = contextSensitiveHelpKeyword;
            Description = description;
            Prototype = prototype;
            Filter = filter;
        }

        public string Id { get; private set; }
        public int Position { get; private set; }
        public string TabNameId { get; private set; }
        public string TabName { get; private set; }
        public string ContextSensitiveHelpKeyword { get; private set; }
        public ElementGroupPrototype Prototype { get; private set; }
    }
}
