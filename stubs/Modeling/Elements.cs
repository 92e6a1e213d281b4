// Stand-in for the Visual Studio modeling runtime: model elements, links between them, the
// element directory and factory, and the property value handlers that record every change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling
{
    /// <summary>
    /// Imitates the modeling runtime's elements, links, element directory, factory and property
    /// handlers. New elements and links are added to their partition's ElementDirectory. Additions,
    /// deletions, role-player moves, reorders and property writes are passed to Store.Record with a
    /// callback that reverses them. A link holds its players in a two-slot array (source first),
    /// and each player keeps per-role lists of its links, which LinkedElementCollection reads as a
    /// live view. Deleting an element deletes its links, and a link's deletion spreads to the
    /// players of roles that propagate delete.
    /// </summary>
    public sealed class PropertyAssignment
    {
        public PropertyAssignment(Guid propertyId, object value)
        {
            PropertyId = propertyId;
            Value = value;
        }

        public Guid PropertyId { get; private set; }
        public object Value { get; private set; }
    }

    public sealed class RoleAssignment
    {
        public RoleAssignment(Guid domainRoleId, ModelElement rolePlayer)
        {
            DomainRoleId = domainRoleId;
            RolePlayer = rolePlayer;
        }

        /// <summary>
        /// The role's player is the element the moniker names, once it is resolved.
        /// </summary>
        public RoleAssignment(Guid domainRoleId, Moniker moniker)
        {
            DomainRoleId = domainRoleId;
            Moniker = moniker;
        }

        public Guid DomainRoleId { get; private set; }
        public ModelElement RolePlayer { get; private set; }
        internal Moniker Moniker { get; private set; }

        /// <summary>
        /// A role whose player a moniker gives later, when it is resolved.
        /// </summary>
        public static RoleAssignment CreatePlaceholderRoleAssignment(Guid domainRoleId)
        {
            return new RoleAssignment(domainRoleId, (ModelElement)null);
        }
    }

    public abstract class ModelElement
    {
        public static readonly Guid DomainClassId = new Guid("8dc8b5e2-0a4e-4d21-9a52-28b1f66e1a31");

        private Guid _Id = Guid.NewGuid();
        private Partition _Partition;
        private bool _IsDeleted;
        private bool _IsDeleting;
        private Dictionary<Guid, List<ElementLink>> _Links = new Dictionary<Guid, List<ElementLink>>();

        /// <summary>
        /// Puts the element in the partition's store, with the assigned property values and id.
        /// </summary>
        protected ModelElement(Partition partition, params PropertyAssignment[] propertyAssignments)
        {
            if (partition == null) throw new ArgumentNullException("partition");
            _Partition = partition;
            Store.CheckTransaction();

            if (propertyAssignments != null)
            {
                foreach (PropertyAssignment assignment in propertyAssignments)
                {
                    if (assignment.PropertyId == ElementFactory.IdPropertyAssignment) _Id = (Guid)assignment.Value;
                }
            }
            if (!(this is ElementLink)) Created(propertyAssignments);
        }

        internal void Created(PropertyAssignment[] propertyAssignments)
        {
            using (Store.Silence())
            {
                if (propertyAssignments != null)
                {
                    foreach (PropertyAssignment assignment in propertyAssignments)
                    {
                        if (assignment.PropertyId != ElementFactory.IdPropertyAssignment)
                        {
                            Store.DomainDataDirectory.GetDomainProperty(assignment.PropertyId).SetValue(this, assignment.Value);
                        }
                    }
                }
            }
            _Partition.ElementDirectory.Add(this);
            Store.Record(new ElementAddedEventArgs(this), Undelete_Remove);
            OnInitialize();
        }

        private void Undelete_Remove()
        {
            ElementLink self = this as ElementLink;
            if (self != null) self.Unlink();
            _Partition.ElementDirectory.Remove(this);
            _IsDeleted = true;
        }

        public Guid Id { get { return _Id; } }
        public Partition Partition { get { return _Partition; } }
        public Store Store { get { return _Partition.Store; } }
        public bool IsDeleted { get { return _IsDeleted; } }
        public bool IsDeleting { get { return _IsDeleting; } }
        public bool IsActive { get { return !_IsDeleted && !_IsDeleting; } }

        public DomainClassInfo GetDomainClass()
        {
            return Store.DomainDataDirectory.GetDomainClass(GetType());
        }

        public virtual void OnInitialize() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }

        #region Links

        internal IList<ElementLink> GetLinks(Guid roleId)
        {
            List<ElementLink> links;
            return _Links.TryGetValue(roleId, out links) ? (IList<ElementLink>)links : new ElementLink[0];
        }

        internal IEnumerable<ElementLink> GetAllLinks()
        {
            List<ElementLink> all = new List<ElementLink>();
            foreach (List<ElementLink> links in _Links.Values) all.AddRange(links);
            return all;
        }

        internal void AddLink(Guid roleId, ElementLink link, int index)
        {
            List<ElementLink> links;
            if (!_Links.TryGetValue(roleId, out links)) _Links[roleId] = links = new List<ElementLink>();
            links.Insert(index < 0 ? links.Count : index, link);
        }

        internal int RemoveLink(Guid roleId, ElementLink link)
        {
            List<ElementLink> links = _Links[roleId];
            int index = links.IndexOf(link);
            links.RemoveAt(index);
            return index;
        }

        /// <summary>
        /// The elements this one embeds, through the embedding relationships it is the parent of.
        /// </summary>
        public IEnumerable<ModelElement> GetEmbeddedElements()
        {
            foreach (ElementLink link in GetAllLinks())
            {
                DomainRelationshipInfo relationship = (DomainRelationshipInfo)link.GetDomainClass();
                if (relationship.IsEmbedding && link.GetRolePlayer(relationship.DomainRoles[0]) == this)
                {
                    yield return link.GetRolePlayer(relationship.DomainRoles[1]);
                }
            }
        }

        #endregion

        #region Delete

        public void Delete()
        {
            Delete(new Guid[0]);
        }

        /// <summary>
        /// Deletes the element and its links; a link's deletion deletes the player of each of its
        /// roles that propagates delete, but for the roles given.
        /// </summary>
        public virtual void Delete(params Guid[] rolesToIgnore)
        {
            if (_IsDeleted || _IsDeleting) return;
            Store.CheckTransaction();
            _IsDeleting = true;
            OnDeleting();

            foreach (ElementLink link in GetAllLinks())
            {
                link.Delete(rolesToIgnore);
            }
            ElementLink self = this as ElementLink;
            if (self != null) self.Detach(rolesToIgnore);

            _Partition.ElementDirectory.Remove(this);
            _IsDeleting = false;
            _IsDeleted = true;
            Store.Record(new ElementDeletedEventArgs(this), Undelete);
            OnDeleted();
        }

        private void Undelete()
        {
            _IsDeleted = false;
            _Partition.ElementDirectory.Add(this);
            ElementLink self = this as ElementLink;
            if (self != null) self.Reattach();
        }

        #endregion

        #region Merge

        protected virtual bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
        {
            return false;
        }

        protected virtual void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup) { }

        protected virtual void MergeDisconnect(ModelElement sourceElement) { }

        internal bool CallCanMerge(ProtoElementBase rootElement, ElementGroupPrototype prototype) { return CanMerge(rootElement, prototype); }
        internal void CallMergeRelate(ModelElement sourceElement, ElementGroup group) { MergeRelate(sourceElement, group); }
        internal void CallMergeDisconnect(ModelElement sourceElement) { MergeDisconnect(sourceElement); }

        #endregion
    }

    public abstract class ElementLink : ModelElement
    {
        public static new readonly Guid DomainClassId = new Guid("a6d1a1b4-7b8c-4f0c-9f61-2e54fa0fd0d7");

        private ModelElement[] _Players = new ModelElement[2];
        private int[] _Positions = new int[2];

        protected ElementLink(Partition partition, params RoleAssignment[] roleAssignments)
            : this(partition, roleAssignments, null)
        {
        }

        protected ElementLink(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
            if (roleAssignments == null) throw new ArgumentNullException("roleAssignments");
            DomainRelationshipInfo relationship = (DomainRelationshipInfo)GetDomainClass();

            foreach (RoleAssignment assignment in roleAssignments)
            {
                DomainRoleInfo role = Store.DomainDataDirectory.GetDomainRole(assignment.DomainRoleId);
                _Players[relationship._Roles.IndexOf(role)] = assignment.RolePlayer;
            }
            for (int i = 0; i < 2; i++)
            {
                if (_Players[i] != null) _Players[i].AddLink(relationship._Roles[i].Id, this, -1);
            }
            Created(propertyAssignments);
            foreach (RoleAssignment assignment in roleAssignments)
            {
                if (assignment.Moniker != null) DomainRoleInfo.SetRolePlayerMoniker(this, assignment.DomainRoleId, assignment.Moniker);
            }
        }

        private DomainRoleInfo Role(int i)
        {
            return ((DomainRelationshipInfo)GetDomainClass())._Roles[i];
        }

        public ModelElement GetRolePlayer(DomainRoleInfo role)
        {
            return _Players[role.IsSource ? 0 : 1];
        }

        public ReadOnlyCollection<ModelElement> LinkedElements
        {
            get { return new List<ModelElement>(_Players).AsReadOnly(); }
        }

        /// <summary>
        /// Moves this end of the link to another player, keeping the link.
        /// </summary>
        public void SetRolePlayer(DomainRoleInfo role, ModelElement newRolePlayer)
        {
            int i = role.IsSource ? 0 : 1;
            ModelElement old = _Players[i];
            if (old == newRolePlayer) return;
            Store.CheckTransaction();

            int position = old != null ? old.RemoveLink(role.Id, this) : -1;
            if (newRolePlayer != null) newRolePlayer.AddLink(role.Id, this, -1);
            _Players[i] = newRolePlayer;
            Store.Record(new RolePlayerChangedEventArgs(this, role, old, newRolePlayer), () =>
            {
                if (newRolePlayer != null) newRolePlayer.RemoveLink(role.Id, this);
                if (old != null) old.AddLink(role.Id, this, position);
                _Players[i] = old;
            });
        }

        /// <summary>
        /// Takes the link off its players, and deletes those that the other role's deletion
        /// propagates to.
        /// </summary>
        internal void Detach(Guid[] rolesToIgnore)
        {
            for (int i = 0; i < 2; i++)
            {
                if (_Players[i] != null) _Positions[i] = _Players[i].RemoveLink(Role(i).Id, this);
            }
            for (int i = 0; i < 2; i++)
            {
                if (_Players[i] != null && Role(i).PropagatesDelete && Array.IndexOf(rolesToIgnore, Role(i).Id) < 0)
                {
                    _Players[i].Delete(rolesToIgnore);
                }
            }
        }

        internal void Unlink()
        {
            for (int i = 0; i < 2; i++)
            {
                if (_Players[i] != null) _Players[i].RemoveLink(Role(i).Id, this);
            }
        }

        internal void Reattach()
        {
            for (int i = 0; i < 2; i++)
            {
                if (_Players[i] != null) _Players[i].AddLink(Role(i).Id, this, _Positions[i]);
            }
        }

        internal void Move(int roleIndex, int newPosition)
        {
            ModelElement player = _Players[roleIndex];
            int old = player.RemoveLink(Role(roleIndex).Id, this);
            player.AddLink(Role(roleIndex).Id, this, newPosition);
            Store.Record(new RolePlayerOrderChangedEventArgs(this, Role(roleIndex), player, _Players[1 - roleIndex], old, newPosition), () =>
            {
                player.RemoveLink(Role(roleIndex).Id, this);
                player.AddLink(Role(roleIndex).Id, this, old);
            });
        }
    }

    /// <summary>
    /// The elements linked to a source element through one of its roles: a live view, whose Add
    /// and Remove make and delete links.
    /// </summary>
    public class LinkedElementCollection<T> : IList<T>, IList where T : ModelElement
    {
        private ModelElement _Source;
        private DomainRoleInfo _Role;

        public LinkedElementCollection(ModelElement sourceElement, Guid sourceDomainRoleId)
        {
            _Source = sourceElement;
            _Role = sourceElement.Store.DomainDataDirectory.GetDomainRole(sourceDomainRoleId);
        }

        public ModelElement SourceElement { get { return _Source; } }
        public DomainRoleInfo SourceDomainRole { get { return _Role; } }

        private List<T> Items
        {
            get
            {
                List<T> items = new List<T>();
                foreach (ElementLink link in _Source.GetLinks(_Role.Id))
                {
                    items.Add((T)link.GetRolePlayer(_Role.OppositeDomainRole));
                }
                return items;
            }
        }

        public T this[int index]
        {
            get { return Items[index]; }
            set { throw new NotSupportedException(); }
        }

        public int Count { get { return _Source.GetLinks(_Role.Id).Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(T item)
        {
            _Source.Store.ElementFactory.CreateElementLink(_Role.DomainRelationship,
                new RoleAssignment(_Role.Id, _Source), new RoleAssignment(_Role.OppositeDomainRole.Id, item));
        }

        public void Insert(int index, T item)
        {
            Add(item);
            Move(Count - 1, index);
        }

        public bool Remove(T item)
        {
            foreach (ElementLink link in new List<ElementLink>(_Source.GetLinks(_Role.Id)))
            {
                if (link.GetRolePlayer(_Role.OppositeDomainRole) == item)
                {
                    link.Delete();
                    return true;
                }
            }
            return false;
        }

        public void RemoveAt(int index)
        {
            _Source.GetLinks(_Role.Id)[index].Delete();
        }

        public void Move(int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex) return;
            ((ElementLink)_Source.GetLinks(_Role.Id)[oldIndex]).Move(_Role.IsSource ? 0 : 1, newIndex);
        }

        public void Clear()
        {
            foreach (ElementLink link in new List<ElementLink>(_Source.GetLinks(_Role.Id))) link.Delete();
        }

        public bool Contains(T item) { return Items.Contains(item); }
        public int IndexOf(T item) { return Items.IndexOf(item); }
        public void CopyTo(T[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        int IList.Add(object value) { Add((T)value); return Count - 1; }
        bool IList.Contains(object value) { return Contains(value as T); }
        int IList.IndexOf(object value) { return IndexOf(value as T); }
        void IList.Insert(int index, object value) { Insert(index, (T)value); }
        void IList.Remove(object value) { Remove((T)value); }
        object IList.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }
        bool IList.IsFixedSize { get { return false; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
    }

    /// <summary>
    /// Reads and writes one domain property of an element; a write is recorded as a change.
    /// </summary>
    public abstract class DomainPropertyValueHandler
    {
        public abstract Guid DomainPropertyId { get; }
        internal abstract Type ElementType { get; }
        internal abstract Type ValueType { get; }
        public abstract object GetValueAsObject(ModelElement element);
        public abstract void SetValueAsObject(ModelElement element, object value);
    }

    public abstract class DomainPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler
        where TElement : ModelElement
    {
        public abstract TValue GetValue(TElement element);
        public abstract void SetValue(TElement element, TValue newValue);

        internal override Type ElementType { get { return typeof(TElement); } }
        internal override Type ValueType { get { return typeof(TValue); } }

        public override object GetValueAsObject(ModelElement element) { return GetValue((TElement)element); }
        public override void SetValueAsObject(ModelElement element, object value) { SetValue((TElement)element, (TValue)value); }

        protected void ValueChanging(TElement element, TValue oldValue, TValue newValue)
        {
            element.Store.CheckTransaction();
            OnValueChanging(element, oldValue, newValue);
        }

        protected void ValueChanged(TElement element, TValue oldValue, TValue newValue)
        {
            OnValueChanged(element, oldValue, newValue);
            DomainPropertyInfo property = element.Store.DomainDataDirectory.GetDomainProperty(DomainPropertyId);
            element.Store.Record(new ElementPropertyChangedEventArgs(element, property, oldValue, newValue), () => SetValue(element, oldValue));
        }

        protected virtual void OnValueChanging(TElement element, TValue oldValue, TValue newValue) { }
        protected virtual void OnValueChanged(TElement element, TValue oldValue, TValue newValue) { }
    }

    public class Partition
    {
        internal Partition(Store store)
        {
            Store = store;
            ElementDirectory = new ElementDirectory();
        }

        public Store Store { get; private set; }
        public ElementDirectory ElementDirectory { get; private set; }
        public DomainDataDirectory DomainDataDirectory { get { return Store.DomainDataDirectory; } }
        public ElementFactory ElementFactory { get { return Store.ElementFactory; } }
    }

    public class ElementDirectory
    {
        private Dictionary<Guid, ModelElement> _Elements = new Dictionary<Guid, ModelElement>();
        private List<ModelElement> _Order = new List<ModelElement>();

        internal void Add(ModelElement element)
        {
            _Elements[element.Id] = element;
            _Order.Add(element);
        }

        internal void Remove(ModelElement element)
        {
            _Elements.Remove(element.Id);
            _Order.Remove(element);
        }

        public ReadOnlyCollection<ModelElement> AllElements { get { return _Order.AsReadOnly(); } }

        /// <summary>
        /// The live elements of the type or a type derived from it, in the order they were made.
        /// </summary>
        public ReadOnlyCollection<T> FindElements<T>() where T : ModelElement
        {
            List<T> found = new List<T>();
            foreach (ModelElement element in _Order)
            {
                T item = element as T;
                if (item != null) found.Add(item);
            }
            return found.AsReadOnly();
        }

        public ReadOnlyCollection<ModelElement> FindElements(DomainClassInfo domainClass)
        {
            List<ModelElement> found = new List<ModelElement>();
            foreach (ModelElement element in _Order)
            {
                if (element.GetDomainClass().IsDerivedFrom(domainClass)) found.Add(element);
            }
            return found.AsReadOnly();
        }

        public ModelElement FindElement(Guid id)
        {
            ModelElement element;
            _Elements.TryGetValue(id, out element);
            return element;
        }

        public ModelElement GetElement(Guid id)
        {
            ModelElement element = FindElement(id);
            if (element == null) throw new ArgumentException("No element with id " + id, "id");
            return element;
        }
    }

    public class ElementFactory
    {
        /// <summary>
        /// The property id that gives a new element its id.
        /// </summary>
        public static readonly Guid IdPropertyAssignment = new Guid("ba7d4d2e-7c59-4a4f-b9a6-3f5a8bf2ad3c");

        private Partition _Partition;

        internal ElementFactory(Partition partition)
        {
            _Partition = partition;
        }

        private DomainModel ModelOf(Type type)
        {
            return _Partition.Store.GetDomainModelOf(type);
        }

        public ModelElement CreateElement(DomainClassInfo domainClass, params PropertyAssignment[] propertyAssignments)
        {
            Type type = domainClass.ImplementationClass;
            return ModelOf(type).CreateElement(_Partition, type, propertyAssignments);
        }

        public ModelElement CreateElement(Guid domainClassId, params PropertyAssignment[] propertyAssignments)
        {
            return CreateElement(_Partition.DomainDataDirectory.GetDomainClass(domainClassId), propertyAssignments);
        }

        public ElementLink CreateElementLink(DomainRelationshipInfo domainRelationship, params RoleAssignment[] roleAssignments)
        {
            return CreateElementLink(domainRelationship, roleAssignments, null);
        }

        public ElementLink CreateElementLink(DomainRelationshipInfo domainRelationship, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
        {
            Type type = domainRelationship.ImplementationClass;
            return ModelOf(type).CreateElementLink(_Partition, type, roleAssignments, propertyAssignments);
        }
    }
}
