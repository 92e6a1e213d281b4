// Stand-in for the Visual Studio modeling runtime: the base of a domain model, which describes its
// classes, relationships and properties and creates their elements.
using System;
using System.Collections.Generic;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling
{
    public enum ClosureType { CopyClosure, DeleteClosure }

    public abstract class DomainModel
    {
        private Store _Store;
        private Guid _Id;

        protected DomainModel(Store store, Guid id)
        {
            _Store = store;
            _Id = id;
        }

        public Store Store { get { return _Store; } }
        public Guid DomainModelId { get { return _Id; } }

        /// <summary>
        /// A class, property handler, id and name of one domain property.
        /// </summary>
        protected sealed class DomainMemberInfo
        {
            public DomainMemberInfo(Type implementationClass, string propertyName, Guid id, Type handlerType)
            {
                ImplementationClass = implementationClass;
                PropertyName = propertyName;
                Id = id;
                HandlerType = handlerType;
            }

            internal Type ImplementationClass;
            internal string PropertyName;
            internal Guid Id;
            internal Type HandlerType;
        }

        /// <summary>
        /// The relationship class, role property name and id of one domain role.
        /// </summary>
        protected sealed class DomainRolePlayerInfo
        {
            public DomainRolePlayerInfo(Type implementationClass, string propertyName, Guid id)
            {
                ImplementationClass = implementationClass;
                PropertyName = propertyName;
                Id = id;
            }

            internal Type ImplementationClass;
            internal string PropertyName;
            internal Guid Id;
        }

        protected virtual Type[] GetGeneratedDomainModelTypes() { return new Type[0]; }
        protected virtual DomainMemberInfo[] GetGeneratedDomainProperties() { return new DomainMemberInfo[0]; }
        protected virtual DomainRolePlayerInfo[] GetGeneratedDomainRoles() { return new DomainRolePlayerInfo[0]; }

        protected virtual Type[] GetCustomDomainModelTypes()
        {
            return GetGeneratedDomainModelTypes();
        }

        public virtual ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
        {
            return (ModelElement)Activator.CreateInstance(elementType, partition, propertyAssignments);
        }

        public virtual ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
        {
            return (ElementLink)Activator.CreateInstance(elementLinkType, partition, roleAssignments, propertyAssignments);
        }

        public virtual ResourceManager ResourceManager { get { return null; } }

        public virtual IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
        {
            return null;
        }

        internal Type[] GetTypes() { return GetCustomDomainModelTypes(); }

        internal IEnumerable<KeyValuePair<Guid, DomainPropertyValueHandler>> GetProperties()
        {
            foreach (DomainMemberInfo member in GetGeneratedDomainProperties())
            {
                DomainPropertyValueHandler handler = (DomainPropertyValueHandler)member.HandlerType.GetField("Instance").GetValue(null);
                yield return new KeyValuePair<Guid, DomainPropertyValueHandler>(member.Id, handler);
            }
        }

        internal IEnumerable<KeyValuePair<Type, string>> GetRoles()
        {
            foreach (DomainRolePlayerInfo role in GetGeneratedDomainRoles())
            {
                yield return new KeyValuePair<Type, string>(role.ImplementationClass, role.PropertyName);
            }
        }
    }
}
