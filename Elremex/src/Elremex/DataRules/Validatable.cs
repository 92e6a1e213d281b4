using System;
using System.Collections.Generic;

namespace Elremex.DataRules
{
    /// <summary>
    /// An object checked against the rules in its Rules list, each rule given the object itself.
    /// </summary>
    public abstract class Validatable : IValidatable
    {
        #region Fields

        private List<IRule> _Rules = new List<IRule>();

        #endregion Fields

        #region Events

        public event EventHandler<ValidationEventArgs> Validating;

        #endregion Events

        #region Properties

        public IList<IRule> Rules
        {
            get { return _Rules; }
        }

        #endregion Properties

        #region Methods

        public bool Validate()
        {
            return GetBrokenRules().Count == 0;
        }

        public bool Validate(string propertyName)
        {
            return GetBrokenRules(propertyName).Count == 0;
        }

        /// <summary>
        /// The whole object is checked against every rule but those that are checked only with
        /// their property.
        /// </summary>
        public IList<IRule> GetBrokenRules()
        {
            OnValidating(new ValidationEventArgs(null));

            return _Rules.FindAll(rule => rule.ValidationMode != RuleValidationMode.PropertySpecific && !rule.Validate(this));
        }

        /// <summary>
        /// A property is checked against its own rules and those that are always checked.
        /// </summary>
        public IList<IRule> GetBrokenRules(string propertyName)
        {
            OnValidating(new ValidationEventArgs(propertyName));

            return _Rules.FindAll(rule => (rule.ValidationMode == RuleValidationMode.Always || rule.PropertyName == propertyName) && !rule.Validate(this));
        }

        protected virtual void OnValidating(ValidationEventArgs e)
        {
            if (Validating != null)
            {
                Validating(this, e);
            }
        }

        #endregion Methods
    }
}
