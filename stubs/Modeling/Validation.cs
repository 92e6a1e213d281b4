// Stand-in for the Visual Studio modeling runtime: validation. The controller runs the
// [ValidationMethod] methods of each element's class and base classes for the asked categories
// and hands the messages to its observers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling.Validation
{
    [Flags]
    public enum ValidationCategories { None = 0, Open = 1, Save = 2, Menu = 4, Load = 8, Custom = 16 }

    public enum ValidationState { Enabled, Disabled, Inherited }

    public enum ViolationType { MinimumMultiplicityMissingLink, MaximumMultiplicityExceeded }

    public enum ViolationSeverity { Error, Warning, Info }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ValidationStateAttribute : Attribute
    {
        public ValidationStateAttribute(ValidationState state) { State = state; }
        public ValidationState State { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ValidationMethodAttribute : Attribute
    {
        public ValidationMethodAttribute(ValidationCategories categories) { Categories = categories; }
        public ValidationMethodAttribute(string customCategory) { Categories = ValidationCategories.Custom; CustomCategory = customCategory; }
        public ValidationCategories Categories { get; private set; }
        public string CustomCategory { get; private set; }
    }

    public class ValidationMessage
    {
        internal ValidationMessage(string description, string code, ViolationSeverity type, IList<ModelElement> elements)
        {
            Description = description;
            Code = code;
            Type = type;
            Elements = new ReadOnlyCollection<ModelElement>(elements);
        }

        public string Description { get; private set; }
        public string Code { get; private set; }
        public ViolationSeverity Type { get; private set; }
        public ReadOnlyCollection<ModelElement> Elements { get; private set; }

        public override string ToString() { return Type + " " + Code + ": " + Description; }
    }

    public class ValidationContext
    {
        private List<ValidationMessage> _Messages = new List<ValidationMessage>();

        internal ValidationContext(ValidationCategories categories)
        {
            Categories = categories;
        }

        public ValidationCategories Categories { get; private set; }
        public ReadOnlyCollection<ValidationMessage> CurrentViolations { get { return _Messages.AsReadOnly(); } }

        public void LogError(string description, string code, params ModelElement[] elements) { Log(description, code, ViolationSeverity.Error, elements); }
        public void LogWarning(string description, string code, params ModelElement[] elements) { Log(description, code, ViolationSeverity.Warning, elements); }
        public void LogMessage(string description, string code, params ModelElement[] elements) { Log(description, code, ViolationSeverity.Info, elements); }

        public void LogViolation(ViolationType type, string description, string code, params ModelElement[] elements)
        {
            Log(description, code, ViolationSeverity.Error, elements);
        }

        private void Log(string description, string code, ViolationSeverity type, ModelElement[] elements)
        {
            _Messages.Add(new ValidationMessage(description, code, type, elements));
        }
    }

    public class ValidationMessageObserver
    {
        private List<ValidationMessage> _Messages = new List<ValidationMessage>();

        public ReadOnlyCollection<ValidationMessage> AllMessages { get { return _Messages.AsReadOnly(); } }

        protected virtual void OnValidationMessageAdded(ValidationMessage addedMessage)
        {
            _Messages.Add(addedMessage);
        }

        protected virtual void OnValidationMessagesCleared()
        {
            _Messages.Clear();
        }

        internal void Added(ValidationMessage message) { OnValidationMessageAdded(message); }
        internal void Cleared() { OnValidationMessagesCleared(); }
    }

    public class ValidationController
    {
        private List<ValidationMessageObserver> _Observers = new List<ValidationMessageObserver>();
        private List<ValidationMessage> _Messages = new List<ValidationMessage>();

        public ReadOnlyCollection<ValidationMessage> ValidationMessages { get { return _Messages.AsReadOnly(); } }

        public bool ErrorMessagesPresent
        {
            get { return _Messages.Exists(m => m.Type == ViolationSeverity.Error); }
        }

        public void AddObserver(ValidationMessageObserver observer) { _Observers.Add(observer); }
        public void RemoveObserver(ValidationMessageObserver observer) { _Observers.Remove(observer); }

        public bool Validate(Store store, ValidationCategories categories)
        {
            return Validate(store.DefaultPartition, categories);
        }

        public bool Validate(Partition partition, ValidationCategories categories)
        {
            return Validate(partition.ElementDirectory.AllElements, categories);
        }

        public bool Validate(ModelElement element, ValidationCategories categories)
        {
            return Validate(new[] { element }, categories);
        }

        /// <summary>
        /// Runs, for each element whose class is not disabled, the validation methods of the asked
        /// categories declared on its class and base classes; false when any error was logged.
        /// </summary>
        public bool Validate(IEnumerable<ModelElement> elements, ValidationCategories categories)
        {
            _Messages.Clear();
            foreach (ValidationMessageObserver observer in _Observers) observer.Cleared();

            ValidationContext context = new ValidationContext(categories);
            foreach (ModelElement element in new List<ModelElement>(elements))
            {
                if (element.IsDeleted || !IsEnabled(element.GetType())) continue;
                foreach (MethodInfo method in Methods(element.GetType(), categories))
                {
                    method.Invoke(element, new object[] { context });
                }
            }
            foreach (ValidationMessage message in context.CurrentViolations)
            {
                _Messages.Add(message);
                foreach (ValidationMessageObserver observer in _Observers) observer.Added(message);
            }
            return !ErrorMessagesPresent;
        }

        private static bool IsEnabled(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                ValidationStateAttribute state = (ValidationStateAttribute)Attribute.GetCustomAttribute(t, typeof(ValidationStateAttribute), false);
                if (state != null && state.State != ValidationState.Inherited) return state.State == ValidationState.Enabled;
            }
            return true;
        }

        private static IEnumerable<MethodInfo> Methods(Type type, ValidationCategories categories)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null; t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ValidationMethodAttribute attribute = (ValidationMethodAttribute)Attribute.GetCustomAttribute(method, typeof(ValidationMethodAttribute));
                    if (attribute != null && (attribute.Categories & categories) != 0) yield return method;
                }
            }
        }
    }
}
