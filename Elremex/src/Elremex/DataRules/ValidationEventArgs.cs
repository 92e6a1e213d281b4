using System;

namespace Elremex.DataRules
{
    /// <summary>
    /// Raised by IValidatable.Validating before the rules are checked.
    /// </summary>
    public class ValidationEventArgs : EventArgs
    {
        private string _PropertyName;

        /// <summary>
        /// A null property name means the whole object is validated.
        /// </summary>
        public ValidationEventArgs(string propertyName)
        {
            _PropertyName = propertyName;
        }

        public string PropertyName
        {
            get { return _PropertyName; }
        }
    }
}
