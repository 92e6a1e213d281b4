// Stand-in for the Visual Studio modeling runtime: the attributes that describe domain classes,
// relationships, roles, properties and rules.
using System;

namespace Microsoft.VisualStudio.Modeling
{
    public enum Multiplicity { ZeroMany, One, ZeroOne, OneMany }

    public enum DomainRoleOrder { Source = 0, Target = 1, SourceRole = 0, TargetRole = 1 }

    public enum TimeToFire { Inline, LocalCommit, TopLevelCommit }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class DomainObjectIdAttribute : Attribute
    {
        public DomainObjectIdAttribute(string id) { Id = new Guid(id); }
        public Guid Id { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DomainRelationshipAttribute : Attribute
    {
        public bool IsEmbedding { get; set; }
        public bool AllowsDuplicates { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DomainRoleAttribute : Attribute
    {
        public DomainRoleAttribute(DomainRoleOrder order) { Order = order; }
        public DomainRoleOrder Order { get; private set; }
        public string PropertyName { get; set; }
        public string PropertyDisplayNameKey { get; set; }
        public Multiplicity Multiplicity { get; set; }
        public bool PropagatesDelete { get; set; }
        public bool PropagatesCopy { get; set; }
        public bool IsPropertyGenerator { get; set; }
        public bool IsPropertyBrowsable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DomainPropertyAttribute : Attribute
    {
        public DomainPropertyKind Kind { get; set; }
    }

    public enum DomainPropertyKind { Normal, Calculated, CustomStorage }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RuleOnAttribute : Attribute
    {
        public RuleOnAttribute(Type typeRuleOn) { TypeRuleOn = typeRuleOn; FireTime = TimeToFire.TopLevelCommit; }
        public Type TypeRuleOn { get; private set; }
        public TimeToFire FireTime { get; set; }
        public int Priority { get; set; }
        public bool InitiallyDisabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DomainModelExtensionAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExtendsDomainModelAttribute : Attribute
    {
        public ExtendsDomainModelAttribute(string extendedModelId) { }
    }
}
