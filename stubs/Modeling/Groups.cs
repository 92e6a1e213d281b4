// Stand-in for the Visual Studio modeling runtime: element groups and their prototypes, which the
// toolbox carries and a drop merges into a target element, and the closure filter types.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling
{
    public enum VisitorFilterResult { DoNotVisit = 0, Yes = 1, Never = 2 }

    /// <summary>
    /// In this stub ElementWalker has no members and walks nothing, so filters only receive it as
    /// an argument. The runtime's ElementWalker visits elements, calling on a visitor and asking a
    /// filter which links and role players to follow.
    /// </summary>
    public class ElementWalker { }

    public interface IElementVisitorFilter
    {
        VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);
        VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
    }

    /// <summary>
    /// Visits what the first of its filters that does not refuse visits.
    /// </summary>
    public class ChainingElementVisitorFilter : IElementVisitorFilter
    {
        private List<IElementVisitorFilter> _Filters = new List<IElementVisitorFilter>();

        public void AddFilter(IElementVisitorFilter filter) { _Filters.Add(filter); }

        public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            foreach (IElementVisitorFilter filter in _Filters)
            {
                if (filter.ShouldVisitRelationship(walker, sourceElement, sourceRoleInfo, domainRelationshipInfo, targetRelationship) == VisitorFilterResult.Yes) return VisitorFilterResult.Yes;
            }
            return VisitorFilterResult.DoNotVisit;
        }

        public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            foreach (IElementVisitorFilter filter in _Filters)
            {
                if (filter.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer) == VisitorFilterResult.Yes) return VisitorFilterResult.Yes;
            }
            return VisitorFilterResult.DoNotVisit;
        }
    }

    public abstract class ProtoElementBase
    {
        public Guid DomainClassId { get; internal set; }
    }

    /// <summary>
    /// One element of a prototype: its class and property values.
    /// </summary>
    [Serializable]
    public class ProtoElement : ProtoElementBase
    {
        internal Guid SourceId;
        internal List<KeyValuePair<Guid, object>> Properties = new List<KeyValuePair<Guid, object>>();
    }

    /// <summary>
    /// One link of a prototype between two of its elements.
    /// </summary>
    [Serializable]
    public class ProtoLink : ProtoElementBase
    {
        internal Guid SourceRoleId, TargetRoleId, SourceId, TargetId;
    }

    /// <summary>
    /// A copy of a group of elements and the links among them, which can be merged into any store
    /// that has their domain models.
    /// </summary>
    [Serializable]
    public class ElementGroupPrototype
    {
        internal List<ProtoElement> Roots = new List<ProtoElement>();
        internal List<ProtoElement> Elements = new List<ProtoElement>();
        internal List<ProtoLink> Links = new List<ProtoLink>();

        public ReadOnlyCollection<ProtoElement> RootProtoElements { get { return Roots.AsReadOnly(); } }
    }

    public class ElementGroup
    {
        private Partition _Partition;
        private List<ModelElement> _Roots = new List<ModelElement>();
        private List<ModelElement> _Elements = new List<ModelElement>();

        public ElementGroup(Partition partition)
        {
            _Partition = partition;
        }

        public Partition Partition { get { return _Partition; } }
        public ReadOnlyCollection<ModelElement> RootElements { get { return _Roots.AsReadOnly(); } }
        public ReadOnlyCollection<ModelElement> Elements { get { return _Elements.AsReadOnly(); } }

        /// <summary>
        /// Adds the element as a root, and with embedded set the elements it embeds, all the way
        /// down.
        /// </summary>
        public void AddGraph(ModelElement element, bool embedded)
        {
            _Roots.Add(element);
            Add(element, embedded);
        }

        private void Add(ModelElement element, bool embedded)
        {
            if (_Elements.Contains(element)) return;
            _Elements.Add(element);
            if (embedded)
            {
                foreach (ModelElement child in element.GetEmbeddedElements()) Add(child, true);
            }
        }

        public ElementGroupPrototype CreatePrototype()
        {
            ElementGroupPrototype prototype = new ElementGroupPrototype();
            foreach (ModelElement element in _Elements)
            {
                ProtoElement proto = new ProtoElement { DomainClassId = element.GetDomainClass().Id, SourceId = element.Id };
                foreach (DomainPropertyInfo property in element.GetDomainClass().AllDomainProperties)
                {
                    proto.Properties.Add(new KeyValuePair<Guid, object>(property.Id, property.GetValue(element)));
                }
                prototype.Elements.Add(proto);
                if (_Roots.Contains(element)) prototype.Roots.Add(proto);

                foreach (ElementLink link in element.GetAllLinks())
                {
                    DomainRelationshipInfo relationship = (DomainRelationshipInfo)link.GetDomainClass();
                    ModelElement source = link.GetRolePlayer(relationship.DomainRoles[0]);
                    ModelElement target = link.GetRolePlayer(relationship.DomainRoles[1]);
                    if (source == element && _Elements.Contains(target))
                    {
                        prototype.Links.Add(new ProtoLink
                        {
                            DomainClassId = relationship.Id,
                            SourceRoleId = relationship.DomainRoles[0].Id,
                            TargetRoleId = relationship.DomainRoles[1].Id,
                            SourceId = source.Id,
                            TargetId = target.Id
                        });
                    }
                }
            }
            return prototype;
        }
    }

    /// <summary>
    /// Merges a prototype into a target element, as a drop from the toolbox does.
    /// </summary>
    public class ElementOperations
    {
        private Partition _Partition;

        public ElementOperations(IServiceProvider serviceProvider, Partition partition)
        {
            _Partition = partition;
        }

        public bool CanMerge(ModelElement targetElement, ElementGroupPrototype prototype)
        {
            foreach (ProtoElement root in prototype.Roots)
            {
                if (!targetElement.CallCanMerge(root, prototype)) return false;
            }
            return prototype.Roots.Count > 0;
        }

        /// <summary>
        /// Makes the prototype's elements and links anew, then relates each root to the target.
        /// </summary>
        public ElementGroup Merge(ModelElement targetElement, ElementGroupPrototype prototype)
        {
            if (!CanMerge(targetElement, prototype)) throw new InvalidOperationException("The target does not accept the prototype.");

            ElementGroup group = new ElementGroup(_Partition);
            Dictionary<Guid, ModelElement> made = new Dictionary<Guid, ModelElement>();
            foreach (ProtoElement proto in prototype.Elements)
            {
                List<PropertyAssignment> values = new List<PropertyAssignment>();
                foreach (KeyValuePair<Guid, object> property in proto.Properties) values.Add(new PropertyAssignment(property.Key, property.Value));
                made[proto.SourceId] = _Partition.ElementFactory.CreateElement(proto.DomainClassId, values.ToArray());
            }
            foreach (ProtoLink link in prototype.Links)
            {
                _Partition.ElementFactory.CreateElementLink(_Partition.DomainDataDirectory.GetDomainRelationship(link.DomainClassId),
                    new RoleAssignment(link.SourceRoleId, made[link.SourceId]), new RoleAssignment(link.TargetRoleId, made[link.TargetId]));
            }
            foreach (ProtoElement root in prototype.Roots)
            {
                group.AddGraph(made[root.SourceId], true);
            }
            foreach (ModelElement root in group.RootElements)
            {
                targetElement.CallMergeRelate(root, group);
            }
            return group;
        }
    }
}
