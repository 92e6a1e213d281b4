namespace Elremex.DataRules
{
    #region Interfaces

    /// <summary>
    /// One rule that an IValidatable object checks itself against.
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// The property the rule belongs to; null for a rule on the whole object.
        /// </summary>
        string PropertyName { get; }

        /// <summary>
        /// Text that tells what the rule asks for.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Always: checked by every validation. PropertyGeneral: checked by the whole object's
        /// validation and by its property's. PropertySpecific: checked only by its property's.
        /// </summary>
        RuleValidationMode ValidationMode { get; }

        /// <summary>
        /// True when the target keeps the rule.
        /// </summary>
        bool Validate(object target);
    }

    #endregion Interfaces
}
