// Stand-in for the Visual Studio modeling runtime: the metadata of the loaded domain models, read
// from the types each model lists and the attributes on them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling
{
    public abstract class DomainObjectInfo
    {
        internal DomainObjectInfo(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }
    }

    public class DomainClassInfo : DomainObjectInfo
    {
        internal List<DomainClassInfo> _LocalDescendants = new List<DomainClassInfo>();
        internal List<DomainRoleInfo> _RolesPlayed = new List<DomainRoleInfo>();
        internal List<DomainPropertyInfo> _Properties = new List<DomainPropertyInfo>();

        internal DomainClassInfo(Type type, Guid id)
            : base(id, type.Name)
        {
            ImplementationClass = type;
        }

        public Type ImplementationClass { get; private set; }
        public DomainClassInfo BaseDomainClass { get; internal set; }

        public ReadOnlyCollection<DomainClassInfo> LocalDescendants { get { return _LocalDescendants.AsReadOnly(); } }

        public ReadOnlyCollection<DomainClassInfo> AllDescendants
        {
            get
            {
                List<DomainClassInfo> all = new List<DomainClassInfo>();
                foreach (DomainClassInfo child in _LocalDescendants)
                {
                    all.Add(child);
                    all.AddRange(child.AllDescendants);
                }
                return all.AsReadOnly();
            }
        }

        public ReadOnlyCollection<DomainPropertyInfo> LocalDomainProperties { get { return _Properties.AsReadOnly(); } }

        public ReadOnlyCollection<DomainPropertyInfo> AllDomainProperties
        {
            get
            {
                List<DomainPropertyInfo> all = new List<DomainPropertyInfo>();
                for (DomainClassInfo c = this; c != null; c = c.BaseDomainClass) all.InsertRange(0, c._Properties);
                return all.AsReadOnly();
            }
        }

        /// <summary>
        /// The roles that elements of this class, or of its bases, play.
        /// </summary>
        public ReadOnlyCollection<DomainRoleInfo> AllDomainRolesPlayed
        {
            get
            {
                List<DomainRoleInfo> all = new List<DomainRoleInfo>();
                for (DomainClassInfo c = this; c != null; c = c.BaseDomainClass) all.AddRange(c._RolesPlayed);
                return all.AsReadOnly();
            }
        }

        /// <summary>
        /// The property named "Name" of this class or a base, if any.
        /// </summary>
        public DomainPropertyInfo NameDomainProperty
        {
            get
            {
                foreach (DomainPropertyInfo property in AllDomainProperties)
                {
                    // This stub takes the string property called Name as the element's name, while
                    // the modeling runtime takes whichever property is marked as the class's
                    // element name, whatever it is called.
                    if (property.Name == "Name" && property.PropertyType == typeof(string)) return property;
                }
                return null;
            }
        }

        public bool IsDerivedFrom(DomainClassInfo domainClass)
        {
            for (DomainClassInfo c = this; c != null; c = c.BaseDomainClass)
            {
                if (c == domainClass) return true;
            }
            return false;
        }

        public bool IsDerivedFrom(Guid domainClassId)
        {
            for (DomainClassInfo c = this; c != null; c = c.BaseDomainClass)
            {
                if (c.Id == domainClassId) return true;
            }
            return false;
        }

        public static bool HasNameProperty(ModelElement element)
        {
            return element.GetDomainClass().NameDomainProperty != null;
        }

        /// <summary>
        /// Gives the element a name that no other element of its class in the same embedding
        /// collection has: the class name followed by the first free number.
        /// </summary>
        public static void SetUniqueName(ModelElement element)
        {
            DomainPropertyInfo nameProperty = element.GetDomainClass().NameDomainProperty;
            if (nameProperty == null) return;

            HashSet<string> used = new HashSet<string>();
            ModelElement parent = FindEmbeddingElement(element);
            IEnumerable<ModelElement> siblings = parent != null ? parent.GetEmbeddedElements() : element.Partition.ElementDirectory.AllElements;
            foreach (ModelElement sibling in siblings)
            {
                if (sibling != element && HasNameProperty(sibling))
                {
                    used.Add((string)sibling.GetDomainClass().NameDomainProperty.GetValue(sibling));
                }
            }

            string baseName = element.GetDomainClass().Name;
            int i = 1;
            while (used.Contains(baseName + i)) i++;
            nameProperty.SetValue(element, baseName + i);
        }

        /// <summary>
        /// The element that embeds this one, through an embedding relationship; null for a root.
        /// </summary>
        public static ModelElement FindEmbeddingElement(ModelElement element)
        {
            foreach (ElementLink link in element.GetAllLinks())
            {
                DomainRelationshipInfo relationship = (DomainRelationshipInfo)link.GetDomainClass();
                if (relationship.IsEmbedding && link.GetRolePlayer(relationship.DomainRoles[1]) == element)
                {
                    return link.GetRolePlayer(relationship.DomainRoles[0]);
                }
            }
            return null;
        }

        public override string ToString() { return Name; }
    }

    public class DomainRelationshipInfo : DomainClassInfo
    {
        internal List<DomainRoleInfo> _Roles = new List<DomainRoleInfo>();

        internal DomainRelationshipInfo(Type type, Guid id, bool isEmbedding)
            : base(type, id)
        {
            IsEmbedding = isEmbedding;
        }

        public bool IsEmbedding { get; private set; }

        /// <summary>
        /// The source role first, then the target role.
        /// </summary>
        public ReadOnlyCollection<DomainRoleInfo> DomainRoles { get { return _Roles.AsReadOnly(); } }
    }

    public class DomainPropertyInfo : DomainObjectInfo
    {
        internal DomainPropertyInfo(DomainClassInfo domainClass, string name, Guid id, DomainPropertyValueHandler handler, Type propertyType)
            : base(id, name)
        {
            DomainClass = domainClass;
            PropertyHandler = handler;
            PropertyType = propertyType;
        }

        public DomainClassInfo DomainClass { get; private set; }
        public DomainPropertyValueHandler PropertyHandler { get; private set; }
        public Type PropertyType { get; private set; }

        public object GetValue(ModelElement element) { return PropertyHandler.GetValueAsObject(element); }
        public void SetValue(ModelElement element, object value) { PropertyHandler.SetValueAsObject(element, value); }
    }

    public class DomainRoleInfo : DomainObjectInfo
    {
        internal DomainRoleInfo(DomainRelationshipInfo relationship, PropertyInfo property, DomainRoleAttribute role, Guid id)
            : base(id, property.Name)
        {
            DomainRelationship = relationship;
            RolePlayerType = property.PropertyType;
            Multiplicity = role.Multiplicity;
            PropagatesDelete = role.PropagatesDelete;
            PropertyName = role.PropertyName;
            IsSource = role.Order == DomainRoleOrder.Source;
        }

        internal Type RolePlayerType;

        public DomainRelationshipInfo DomainRelationship { get; private set; }
        public DomainClassInfo RolePlayer { get; internal set; }
        public Multiplicity Multiplicity { get; private set; }
        public bool PropagatesDelete { get; private set; }
        public string PropertyName { get; private set; }
        public bool IsSource { get; private set; }
        public bool IsOne { get { return Multiplicity == Multiplicity.One || Multiplicity == Multiplicity.ZeroOne; } }
        public bool IsMany { get { return !IsOne; } }
        public bool IsEmbedding { get { return DomainRelationship.IsEmbedding && IsSource; } }
        public bool IsEmbedded { get { return DomainRelationship.IsEmbedding && !IsSource; } }

        public DomainRoleInfo OppositeDomainRole
        {
            get { return DomainRelationship._Roles[IsSource ? 1 : 0]; }
        }

        #region Static helpers over a store's links

        private static DomainRoleInfo Find(ModelElement element, Guid roleId)
        {
            return element.Store.DomainDataDirectory.GetDomainRole(roleId);
        }

        public static ModelElement GetRolePlayer(ElementLink link, Guid roleId)
        {
            return link.GetRolePlayer(Find(link, roleId));
        }

        public static void SetRolePlayer(ElementLink link, Guid roleId, ModelElement rolePlayer)
        {
            link.SetRolePlayer(Find(link, roleId), rolePlayer);
        }

        /// <summary>
        /// The role's player is the element the moniker names, once the serializing transaction
        /// resolves it.
        /// </summary>
        public static void SetRolePlayerMoniker(ElementLink link, Guid roleId, Moniker moniker)
        {
            moniker.Link = link;
            moniker.DomainRole = Find(link, roleId);
            link.Store.TransactionManager.CurrentTransaction.AddMoniker(moniker);
        }

        /// <summary>
        /// The element's links in which it plays the role, in the order they were made.
        /// </summary>
        public static ReadOnlyCollection<T> GetElementLinks<T>(ModelElement element, Guid roleId) where T : ElementLink
        {
            List<T> links = new List<T>();
            foreach (ElementLink link in element.GetLinks(roleId))
            {
                links.Add((T)link);
            }
            return links.AsReadOnly();
        }

        public static ReadOnlyCollection<ElementLink> GetElementLinks(ModelElement element, Guid roleId)
        {
            return GetElementLinks<ElementLink>(element, roleId);
        }

        /// <summary>
        /// The player at the other end of the element's first link in the role; null without one.
        /// </summary>
        public static ModelElement GetLinkedElement(ModelElement element, Guid roleId)
        {
            DomainRoleInfo role = Find(element, roleId);
            foreach (ElementLink link in element.GetLinks(roleId))
            {
                return link.GetRolePlayer(role.OppositeDomainRole);
            }
            return null;
        }

        /// <summary>
        /// Replaces the element's links in the role by one to the new player, or by none.
        /// </summary>
        public static void SetLinkedElement(ModelElement element, Guid roleId, ModelElement newLinkedElement)
        {
            DomainRoleInfo role = Find(element, roleId);
            foreach (ElementLink link in new List<ElementLink>(element.GetLinks(roleId)))
            {
                if (newLinkedElement != null && link.GetRolePlayer(role.OppositeDomainRole) == newLinkedElement) return;
                link.Delete();
            }
            if (newLinkedElement != null)
            {
                element.Store.ElementFactory.CreateElementLink(role.DomainRelationship,
                    new RoleAssignment(roleId, element), new RoleAssignment(role.OppositeDomainRole.Id, newLinkedElement));
            }
        }

        public ReadOnlyCollection<ElementLink> GetElementLinks(ModelElement element)
        {
            return GetElementLinks<ElementLink>(element, Id);
        }

        public LinkedElementCollection<ModelElement> GetLinkedElements(ModelElement element)
        {
            return new LinkedElementCollection<ModelElement>(element, Id);
        }

        #endregion
    }

    /// <summary>
    /// The classes, relationships, roles and properties of the store's domain models.
    /// </summary>
    public class DomainDataDirectory
    {
        private Dictionary<Guid, DomainClassInfo> _Classes = new Dictionary<Guid, DomainClassInfo>();
        private Dictionary<Type, DomainClassInfo> _ClassesByType = new Dictionary<Type, DomainClassInfo>();
        private Dictionary<Guid, DomainRoleInfo> _Roles = new Dictionary<Guid, DomainRoleInfo>();
        private Dictionary<Guid, DomainPropertyInfo> _Properties = new Dictionary<Guid, DomainPropertyInfo>();

        internal DomainDataDirectory(IList<DomainModel> models)
        {
            List<Type> types = new List<Type> { typeof(ModelElement), typeof(ElementLink) };
            foreach (DomainModel model in models) types.AddRange(model.GetTypes());

            foreach (Type type in types)
            {
                if (typeof(ModelElement).IsAssignableFrom(type)) AddClass(type);
            }
            foreach (DomainClassInfo info in _ClassesByType.Values)
            {
                // The base is the nearest ancestor type that a model lists.
                DomainClassInfo baseInfo = null;
                for (Type t = info.ImplementationClass.BaseType; t != null && baseInfo == null; t = t.BaseType)
                {
                    _ClassesByType.TryGetValue(t, out baseInfo);
                }
                if (baseInfo != null)
                {
                    info.BaseDomainClass = baseInfo;
                    baseInfo._LocalDescendants.Add(info);
                }
            }
            foreach (DomainModel model in models)
            {
                foreach (KeyValuePair<Type, string> role in model.GetRoles()) AddRole(role.Key, role.Value);
                foreach (KeyValuePair<Guid, DomainPropertyValueHandler> property in model.GetProperties()) AddProperty(property.Key, property.Value);
            }
        }

        private void AddClass(Type type)
        {
            if (_ClassesByType.ContainsKey(type)) return;

            DomainObjectIdAttribute id = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(type, typeof(DomainObjectIdAttribute), false);
            Guid guid = id != null ? id.Id : ClassId(type);
            DomainRelationshipAttribute relationship = (DomainRelationshipAttribute)Attribute.GetCustomAttribute(type, typeof(DomainRelationshipAttribute), false);
            DomainClassInfo info = relationship != null || type == typeof(ElementLink)
                ? new DomainRelationshipInfo(type, guid, relationship != null && relationship.IsEmbedding)
                : new DomainClassInfo(type, guid);

            _Classes[guid] = info;
            _ClassesByType[type] = info;
        }

        /// <summary>
        /// The id in the class's static DomainClassId field, for classes without the attribute.
        /// </summary>
        private static Guid ClassId(Type type)
        {
            FieldInfo field = type.GetField("DomainClassId", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            return field != null ? (Guid)field.GetValue(null) : Guid.NewGuid();
        }

        private void AddRole(Type linkType, string propertyName)
        {
            PropertyInfo property = linkType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            DomainRoleAttribute role = (DomainRoleAttribute)Attribute.GetCustomAttribute(property, typeof(DomainRoleAttribute));
            DomainObjectIdAttribute id = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(property, typeof(DomainObjectIdAttribute));
            DomainRelationshipInfo relationship = (DomainRelationshipInfo)_ClassesByType[linkType];

            DomainRoleInfo info = new DomainRoleInfo(relationship, property, role, id.Id);
            relationship._Roles.Insert(info.IsSource ? 0 : relationship._Roles.Count, info);
            info.RolePlayer = GetDomainClass(info.RolePlayerType);
            info.RolePlayer._RolesPlayed.Add(info);
            _Roles[info.Id] = info;
        }

        private void AddProperty(Guid id, DomainPropertyValueHandler handler)
        {
            DomainClassInfo domainClass = GetDomainClass(handler.ElementType);
            PropertyInfo clr = null;
            foreach (PropertyInfo candidate in handler.ElementType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                DomainObjectIdAttribute attribute = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(candidate, typeof(DomainObjectIdAttribute));
                if (attribute != null && attribute.Id == id) clr = candidate;
            }
            DomainPropertyInfo info = new DomainPropertyInfo(domainClass, clr != null ? clr.Name : handler.GetType().Name.Replace("PropertyHandler", ""), id, handler, handler.ValueType);
            domainClass._Properties.Add(info);
            _Properties[id] = info;
        }

        public ICollection<DomainClassInfo> DomainClasses { get { return _Classes.Values; } }

        public DomainClassInfo GetDomainClass(Guid id) { return _Classes[id]; }

        public DomainClassInfo FindDomainClass(Guid id)
        {
            DomainClassInfo info;
            _Classes.TryGetValue(id, out info);
            return info;
        }

        /// <summary>
        /// The class of the type, or of its nearest base type that a model lists.
        /// </summary>
        public DomainClassInfo GetDomainClass(Type type)
        {
            DomainClassInfo info;
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (_ClassesByType.TryGetValue(t, out info)) return info;
            }
            throw new ArgumentException("Not a domain class: " + type, "type");
        }

        public DomainRelationshipInfo GetDomainRelationship(Guid id) { return (DomainRelationshipInfo)_Classes[id]; }

        public DomainRoleInfo GetDomainRole(Guid id) { return _Roles[id]; }

        public DomainRoleInfo FindDomainRole(Guid id)
        {
            DomainRoleInfo info;
            _Roles.TryGetValue(id, out info);
            return info;
        }

        public DomainPropertyInfo GetDomainProperty(Guid id) { return _Properties[id]; }

        public DomainPropertyInfo FindDomainProperty(Guid id)
        {
            DomainPropertyInfo info;
            _Properties.TryGetValue(id, out info);
            return info;
        }
    }
}
