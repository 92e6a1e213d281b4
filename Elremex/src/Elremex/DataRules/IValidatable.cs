/*
 * Declares contracts for objects that check themselves against a list of rules, as a whole or for
 * one property, report which rules are broken and expose a Validating event. The extensible form
 * lets registered providers contribute further rules.
 */
using System;

namespace Elremex.DataRules
{
    #region Interfaces

    public interface IValidatable
    {
        bool Validate();
        bool Validate(string propertyName);

        System.Collections.Generic.IList<IRule> GetBrokenRules();
        System.Collections.Generic.IList<IRule> GetBrokenRules(string propertyName);

        System.Collections.Generic.IList<IRule> Rules
        {
            get;
        }

        event EventHandler<ValidationEventArgs> Validating;
    }

    public interface IValidationExtensible: IValidatable
    {
        bool RegisterExtender(IValidationExtenderProvider provider);
        void UnregisterExtender(IValidationExtenderProvider provider);
    }

    public interface IValidationExtenderProvider
    {
        /// <summary>
        /// The extendee is passed in, so the rules a provider returns can depend on which object
        /// asks.
        /// </summary>
        System.Collections.Generic.IList<IRule> GetExtendedRules(Elremex.DataRules.IValidationExtensible extendee);
    }

    #endregion Interfaces

    #region Enumerations

    public enum RuleValidationMode
    {
        Always,
        PropertyGeneral,
        PropertySpecific,
    }

    #endregion Enumerations
}
