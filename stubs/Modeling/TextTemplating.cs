// Stand-in for the Visual Studio modeling runtime: the base of text templates that read a model.
// It holds a store of the domain models the template's directives add, and validates it.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Microsoft.VisualStudio.TextTemplating.VSHost
{
    public abstract class ModelingTextTransformation : TextTransformation
    {
        private List<Type> _DomainModels = new List<Type>();
        private Store _Store;

        /// <summary>
        /// The store of the added domain models, made when it is first used.
        /// </summary>
        public Store Store
        {
            get
            {
                if (_Store == null) _Store = new Store(_DomainModels.ToArray());
                return _Store;
            }
        }

        protected void AddDomainModel(Type domainModelType)
        {
            if (!_DomainModels.Contains(domainModelType)) _DomainModels.Add(domainModelType);
        }

        /// <summary>
        /// Validates the store for the categories named, as "Open|Load"; each message becomes an
        /// error or a warning of the template.
        /// </summary>
        protected bool ValidateStore(string categories, CompilerErrorCollection errors)
        {
            ValidationCategories asked = ValidationCategories.None;
            foreach (string name in categories.Split('|', ',', ' '))
            {
                if (name.Length > 0) asked |= (ValidationCategories)Enum.Parse(typeof(ValidationCategories), name, true);
            }
            ValidationController controller = new ValidationController();
            bool valid = controller.Validate(Store, asked);
            foreach (ValidationMessage message in controller.ValidationMessages)
            {
                errors.Add(new CompilerError(null, 0, 0, message.Code, message.Description) { IsWarning = message.Type != ViolationSeverity.Error });
            }
            return valid;
        }

        /// <summary>
        /// A path relative to the model file, made relative to the template file.
        /// </summary>
        public static string ConvertModelRelativePathToTemplateRelativePath(string modelPath, string templatePath, string path)
        {
            string full = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(modelPath), path));
            Uri from = new Uri(Path.GetFullPath(templatePath));
            return Uri.UnescapeDataString(from.MakeRelativeUri(new Uri(full)).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _Store != null) _Store.Dispose();
            base.Dispose(disposing);
        }
    }
}


/// <summary>
/// Stands for the text templating EncodingHelper, which the served T4 engine leaves unimplemented:
/// declared outside any namespace, it is found before the one a using directive imports.
/// </summary>
public static class EncodingHelper
{
    /// <summary>
    /// The encoding the file's byte order mark names; UTF-8 without one.
    /// </summary>
    public static System.Text.Encoding GetEncoding(string filePath)
    {
        using (System.IO.StreamReader reader = new System.IO.StreamReader(filePath, System.Text.Encoding.UTF8, true))
        {
            reader.Peek();
            return reader.CurrentEncoding;
        }
    }
}
