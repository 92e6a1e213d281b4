/*
 * An exception carrying the rules an object broke and the object itself. The constructor builds
 * the message from the rules before its own body runs, one line per rule. The rule list and the
 * target are left out of serialization, so only the base exception's own data, such as the
 * message, is serialized.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Elremex.DataRules
{
    /// <summary>
    /// Thrown when an object that breaks its rules is about to be persisted.
    /// </summary>
    [Serializable]
    public class BrokenRulesException : Exception
    {
        #region Fields

        [NonSerialized]
        private IList<IRule> _BrokenRules;
        [NonSerialized]
        private object _Target;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// brokenRules must not be null, since GetMessage enumerates it before the body runs. The
        /// list is stored as given, not copied.
        /// </summary>
        public BrokenRulesException(IList<IRule> brokenRules, object target)
            : base(GetMessage(brokenRules))
        {
            _BrokenRules = brokenRules;
            _Target = target;
        }

        #endregion Constructors

        #region Properties

        public IList<IRule> BrokenRules
        {
            get { return _BrokenRules; }
        }

        public object Target
        {
            get { return _Target; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// One line per broken rule: its property, when it has one, and its description.
        /// </summary>
        private static string GetMessage(IList<IRule> brokenRules)
        {
            StringBuilder message = new StringBuilder();

            foreach (IRule rule in brokenRules)
            {
                // The line break is added only once some text has been written, so the message
                // never starts with one.
                if (message.Length > 0)
                {
                    message.AppendLine();
                }
                // A rule on the whole object has a null property name and shows its description
                // alone, while a rule with property "Answer" and description "An answer is
                // needed." gives "Answer: An answer is needed."
                if (rule.PropertyName != null)
                {
                    message.Append(rule.PropertyName).Append(": ");
                }
                message.Append(rule.Description);
            }
            return message.ToString();
        }

        #endregion Methods
    }
}
