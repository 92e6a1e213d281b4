// Stand-in for the Visual Studio modeling runtime: rules, the change event arguments they and the
// store's events get, and the event manager directory.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Modeling
{
    /// <summary>
    /// Change event arguments carry the changed element and its domain class, and each subclass
    /// adds what changed: property values, role players or ordinals. Each rule kind claims one
    /// argument type through Handles and passes the cast argument to its virtual handler through
    /// Fire. RuleManager creates one rule for each RuleOn attribute on a concrete rule type of the
    /// models, sorts them by priority, and at each fire time calls every enabled rule whose kind
    /// and class match; deleted elements are skipped except for deletions. EventManagerDirectory
    /// routes a change to the manager for its kind, which calls handlers with no class or a base
    /// class; the store is the sender. Both loops run over a copied array, so rules and handlers
    /// may be added or removed while firing.
    /// </summary>
    public abstract class ElementEventArgs : EventArgs
    {
        protected ElementEventArgs(ModelElement element)
        {
            ModelElement = element;
            DomainClass = element.GetDomainClass();
        }

        public ModelElement ModelElement { get; private set; }
        public DomainClassInfo DomainClass { get; private set; }
    }

    public class ElementAddedEventArgs : ElementEventArgs
    {
        public ElementAddedEventArgs(ModelElement element) : base(element) { }
    }

    public class ElementDeletedEventArgs : ElementEventArgs
    {
        public ElementDeletedEventArgs(ModelElement element) : base(element) { }
    }

    public class ElementPropertyChangedEventArgs : ElementEventArgs
    {
        public ElementPropertyChangedEventArgs(ModelElement element, DomainPropertyInfo property, object oldValue, object newValue)
            : base(element)
        {
            DomainProperty = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DomainPropertyInfo DomainProperty { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class RolePlayerChangedEventArgs : ElementEventArgs
    {
        public RolePlayerChangedEventArgs(ElementLink link, DomainRoleInfo role, ModelElement oldRolePlayer, ModelElement newRolePlayer)
            : base(link)
        {
            DomainRole = role;
            OldRolePlayer = oldRolePlayer;
            NewRolePlayer = newRolePlayer;
        }

        public ElementLink ElementLink { get { return (ElementLink)ModelElement; } }
        public DomainRoleInfo DomainRole { get; private set; }
        public DomainRelationshipInfo DomainRelationship { get { return DomainRole.DomainRelationship; } }
        public ModelElement OldRolePlayer { get; private set; }
        public ModelElement NewRolePlayer { get; private set; }
    }

    public class RolePlayerOrderChangedEventArgs : ElementEventArgs
    {
        public RolePlayerOrderChangedEventArgs(ElementLink link, DomainRoleInfo sourceRole, ModelElement sourceElement, ModelElement counterpart, int oldOrdinal, int newOrdinal)
            : base(link)
        {
            SourceDomainRole = sourceRole;
            SourceElement = sourceElement;
            CounterpartRolePlayer = counterpart;
            OldOrdinal = oldOrdinal;
            NewOrdinal = newOrdinal;
        }

        public ElementLink ElementLink { get { return (ElementLink)ModelElement; } }
        public DomainRoleInfo SourceDomainRole { get; private set; }
        public DomainRoleInfo CounterpartDomainRole { get { return SourceDomainRole.OppositeDomainRole; } }
        public DomainRelationshipInfo DomainRelationship { get { return SourceDomainRole.DomainRelationship; } }
        public ModelElement SourceElement { get; private set; }
        public ModelElement CounterpartRolePlayer { get; private set; }
        public int OldOrdinal { get; private set; }
        public int NewOrdinal { get; private set; }
    }

    public abstract class Rule
    {
        internal RuleOnAttribute On;
        internal DomainClassInfo OnClass;
        internal bool Enabled;

        public virtual TimeToFire FireTime { get { return On.FireTime; } }

        internal abstract bool Handles(ElementEventArgs change);
        internal abstract void Fire(ElementEventArgs change);
    }

    public abstract class AddRule : Rule
    {
        public virtual void ElementAdded(ElementAddedEventArgs e) { }
        internal override bool Handles(ElementEventArgs change) { return change is ElementAddedEventArgs; }
        internal override void Fire(ElementEventArgs change) { ElementAdded((ElementAddedEventArgs)change); }
    }

    public abstract class DeleteRule : Rule
    {
        public virtual void ElementDeleted(ElementDeletedEventArgs e) { }
        internal override bool Handles(ElementEventArgs change) { return change is ElementDeletedEventArgs; }
        internal override void Fire(ElementEventArgs change) { ElementDeleted((ElementDeletedEventArgs)change); }
    }

    public abstract class ChangeRule : Rule
    {
        public virtual void ElementPropertyChanged(ElementPropertyChangedEventArgs e) { }
        internal override bool Handles(ElementEventArgs change) { return change is ElementPropertyChangedEventArgs; }
        internal override void Fire(ElementEventArgs change) { ElementPropertyChanged((ElementPropertyChangedEventArgs)change); }
    }

    public abstract class RolePlayerChangeRule : Rule
    {
        public virtual void RolePlayerChanged(RolePlayerChangedEventArgs e) { }
        internal override bool Handles(ElementEventArgs change) { return change is RolePlayerChangedEventArgs; }
        internal override void Fire(ElementEventArgs change) { RolePlayerChanged((RolePlayerChangedEventArgs)change); }
    }

    public abstract class RolePlayerPositionChangeRule : Rule
    {
        public virtual void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e) { }
        internal override bool Handles(ElementEventArgs change) { return change is RolePlayerOrderChangedEventArgs; }
        internal override void Fire(ElementEventArgs change) { RolePlayerPositionChanged((RolePlayerOrderChangedEventArgs)change); }
    }

    /// <summary>
    /// The rules that the loaded models list, each on the class its RuleOn attribute names; a rule
    /// fires for changes to elements of that class or a derived one, lowest priority first.
    /// </summary>
    public class RuleManager
    {
        private List<Rule> _Rules = new List<Rule>();

        internal RuleManager(IList<DomainModel> models)
        {
            foreach (DomainModel model in models)
            {
                foreach (Type type in model.GetTypes())
                {
                    if (!typeof(Rule).IsAssignableFrom(type) || type.IsAbstract) continue;
                    foreach (RuleOnAttribute on in type.GetCustomAttributes(typeof(RuleOnAttribute), false))
                    {
                        Rule rule = (Rule)Activator.CreateInstance(type, true);
                        rule.On = on;
                        rule.OnClass = model.Store.DomainDataDirectory.GetDomainClass(on.TypeRuleOn);
                        rule.Enabled = !on.InitiallyDisabled;
                        _Rules.Add(rule);
                    }
                }
            }
            _Rules.Sort((a, b) => a.On.Priority.CompareTo(b.On.Priority));
        }

        public void EnableRule(Type ruleType) { SetEnabled(ruleType, true); }
        public void DisableRule(Type ruleType) { SetEnabled(ruleType, false); }

        public bool IsRuleEnabled(Type ruleType)
        {
            foreach (Rule rule in _Rules) if (rule.GetType() == ruleType) return rule.Enabled;
            return false;
        }

        private void SetEnabled(Type ruleType, bool enabled)
        {
            foreach (Rule rule in _Rules) if (rule.GetType() == ruleType) rule.Enabled = enabled;
        }

        internal void Fire(ElementEventArgs change, TimeToFire time)
        {
            foreach (Rule rule in _Rules.ToArray())
            {
                if (rule.Enabled && rule.FireTime == time && rule.Handles(change) && Matches(rule, change))
                {
                    rule.Fire(change);
                }
            }
        }

        private static bool Matches(Rule rule, ElementEventArgs change)
        {
            if (change.ModelElement.IsDeleted && !(change is ElementDeletedEventArgs)) return false;
            return change.DomainClass.IsDerivedFrom(rule.OnClass);
        }
    }

    /// <summary>
    /// Handlers of one kind of change, for every class or for one class and its derived classes.
    /// </summary>
    public class EventManager<T> where T : ElementEventArgs
    {
        private List<KeyValuePair<DomainClassInfo, EventHandler<T>>> _Handlers = new List<KeyValuePair<DomainClassInfo, EventHandler<T>>>();

        public void Add(EventHandler<T> handler) { Add(null, handler); }
        public void Remove(EventHandler<T> handler) { Remove(null, handler); }

        public void Add(DomainClassInfo domainClass, EventHandler<T> handler)
        {
            _Handlers.Add(new KeyValuePair<DomainClassInfo, EventHandler<T>>(domainClass, handler));
        }

        public void Remove(DomainClassInfo domainClass, EventHandler<T> handler)
        {
            int i = _Handlers.FindIndex(h => h.Key == domainClass && h.Value == handler);
            if (i >= 0) _Handlers.RemoveAt(i);
        }

        internal void Raise(T change)
        {
            foreach (KeyValuePair<DomainClassInfo, EventHandler<T>> handler in _Handlers.ToArray())
            {
                if (handler.Key == null || change.DomainClass.IsDerivedFrom(handler.Key))
                {
                    handler.Value(change.ModelElement.Store, change);
                }
            }
        }
    }

    public class EventManagerDirectory
    {
        public readonly EventManager<ElementAddedEventArgs> ElementAdded = new EventManager<ElementAddedEventArgs>();
        public readonly EventManager<ElementDeletedEventArgs> ElementDeleted = new EventManager<ElementDeletedEventArgs>();
        public readonly EventManager<ElementPropertyChangedEventArgs> ElementPropertyChanged = new EventManager<ElementPropertyChangedEventArgs>();
        public readonly EventManager<RolePlayerChangedEventArgs> RolePlayerChanged = new EventManager<RolePlayerChangedEventArgs>();
        public readonly EventManager<RolePlayerOrderChangedEventArgs> RolePlayerOrderChanged = new EventManager<RolePlayerOrderChangedEventArgs>();

        internal void Raise(ElementEventArgs change)
        {
            if (change is ElementAddedEventArgs) ElementAdded.Raise((ElementAddedEventArgs)change);
            else if (change is ElementDeletedEventArgs) ElementDeleted.Raise((ElementDeletedEventArgs)change);
            else if (change is ElementPropertyChangedEventArgs) ElementPropertyChanged.Raise((ElementPropertyChangedEventArgs)change);
            else if (change is RolePlayerChangedEventArgs) RolePlayerChanged.Raise((RolePlayerChangedEventArgs)change);
            else if (change is RolePlayerOrderChangedEventArgs) RolePlayerOrderChanged.Raise((RolePlayerOrderChangedEventArgs)change);
        }
    }
}
