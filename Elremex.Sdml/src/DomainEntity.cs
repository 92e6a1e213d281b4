/*
 * Extends the modeling element for one entity with relation lookup, validation, reachability
 * checks, ordering and data-table access, and declares its domain properties, relationship
 * accessors and merge behaviour. Relations gathers every link touching the entity into a map keyed
 * by the entity at the other end. Two validation methods check the inheritance modifier and
 * attribute names, the latter once per hierarchy from the root. References and ReferencesEntities
 * follow parent, association-class and single-multiplicity incoming links, while CompareTo orders
 * entities by their group positions in DomainModel. DataTable and EntitiesGroup call DomainModel
 * loaders before every read, and property setters route through singleton handlers that raise
 * change notifications only when a value differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Elremex.Sdml
{
    partial class DomainEntity : IDataTableHolder, IComparable<DomainEntity>
    {
        /// <summary>
        /// Maps each related entity to the list of links connecting it to this one. A new
        /// dictionary is built on every read, so changing the returned map does not touch the
        /// model. Example: if entity A is the source of two associations ending here, A maps to a
        /// list holding both links.
        /// </summary>
        public IDictionary<DomainEntity, IList> Relations
        {
            [DebuggerStepThrough]
            get
            {
                // No caching: every access walks all three link kinds again.
                Dictionary<DomainEntity, IList> relations = new Dictionary<DomainEntity, IList>();
                // Incoming associations are kept whatever their Form, keyed by their source.
                foreach (var link in Association.GetLinksToSources(this))
                {
                    _AddRelation(relations, link.Source, link);
                }
                // Links where this entity is the source are added only when their Form is not
                // the first one, UniDirectional, keyed by their target.
                foreach (Association link in Association.GetLinksToTargets(this))
                {
                    // A self-association that is not UniDirectional shows up in both loops, so its
                    // link is listed twice under this entity's own key.
                    if (link.Form != AssociationForm.UniDirectional) _AddRelation(relations, link.Target, link);
                }
                // For each MultipleAssociation this entity takes part in, every other
                // participating type becomes a key. The object added is the whole result of
                // GetLinksToTypes for that association, so that list entry holds the association's
                // role links rather than a single link.
                foreach (MultipleAssociationRole link in MultipleAssociationRole.GetLinksToMultipleAssociations(this))
                {
                    foreach (DomainEntity entity in link.MultipleAssociation.Types)
                    {
                        if (entity != this) _AddRelation(relations, entity, MultipleAssociationRole.GetLinksToTypes(link.MultipleAssociation));
                    }
                }
                return relations;
            }
        }

        /// <summary>
        /// Held weakly, so the table can be reclaimed by the garbage collector when nothing else
        /// holds it, and Target then yields null.
        /// </summary>
        private WeakReference _TableReference;
        /// <summary>
        /// Backing store for EntitiesGroup; the list of entities this one is grouped with.
        /// </summary>
        private IList<DomainEntity> _EntitiesGroup;

        #region Validation methods

        /// <summary>
        /// Runs on open, save and menu validation. Only Abstract and Sealed are checked; any other
        /// modifier passes, and both failures share code SDML03.
        /// </summary>
        [ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu)]
        private void ValidateInheritance(ValidationContext context)
        {
            switch(InheritanceModifier)
            {
                case InheritanceModifier.Abstract:
                    // Abstract entities must have children entities.
                    if (SubEntities.Count == 0) context.LogError(Resources.SR.InheritanceAbstractMustHaveChildren, "SDML03", this);
                    break;
                case InheritanceModifier.Sealed:
                    // Sealed entities cannot have child entities.
                    if (SubEntities.Count != 0) context.LogError(Resources.SR.InheritanceSealedCannotHaveChildren, "SDML03", this);
                    break;
            }
        }

        /// <summary>
        /// Warns on every entity with no attributes, including sub-entities. Name uniqueness is
        /// checked only from a root entity, over its whole sub-tree. Example: a root with attribute
        /// "Code" and a child with "CODE" give one SDML05 error that lists both attributes.
        /// </summary>
        [ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu)]
        private void ValidateAttributesName(ValidationContext context)
        {
            if (Attributes.Count == 0)
            {
                // The null-coalescing keeps the formatted message valid when the entity has no
                // name.
                context.LogWarning(String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.SR.EntityShouldHaveAttribute, this.Name ?? String.Empty), "SDML06", this);
            }

            // We only validate once for each hierarchy.
            if (Parent != null) return;

            // The case-insensitive comparer is what makes names differing only by letter case
            // count as duplicates.
            Dictionary<String, IList<ModelElement>> attributes = new Dictionary<string, IList<ModelElement>>(StringComparer.InvariantCultureIgnoreCase);

            _ValidateAttributesName(attributes, this);

            // Only buckets with more than one attribute are errors; each such bucket yields
            // exactly one error.
            foreach (IList<ModelElement> list in attributes.Values.Where(list => list.Count > 1))
            {
                // The message shows the first attribute's name, and every attribute in the bucket
                // is attached to the error. The cast holds because only EntityAttribute instances
                // are put into the buckets.
                context.LogError(String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.SR.AttributeNameCannotBeDuplicatedInHierarchy, ((EntityAttribute) list[0]).Name), "SDML05", list.ToArray());
            }
        }

        /// <summary>
        /// Depth-first walk that adds the entity's named attributes to the shared buckets and then
        /// recurses into each sub-entity with the same dictionary, so names from every level of the
        /// hierarchy meet in one map.
        /// </summary>
        private void _ValidateAttributesName(IDictionary<string, IList<ModelElement>> attributes, DomainEntity entity)
        {
            foreach (var attribute in entity.Attributes)
            {
                // Attributes with null or empty names are skipped, so blank names are never
                // reported as duplicates.
                if (String.IsNullOrEmpty(attribute.Name)) continue;

                if (!attributes.ContainsKey(attribute.Name))
                {
                    attributes.Add(attribute.Name, new List<ModelElement>(new ModelElement[] { attribute }));
                }
                else
                {
                    attributes[attribute.Name].Add(attribute);
                }
            }

            foreach (var subEntity in entity.SubEntities)
            {
                _ValidateAttributesName(attributes, subEntity);
            }
        }
        #endregion

        /// <summary>
        /// Appends the link to the list already stored for the related entity, or starts a new
        /// one-element list for it.
        /// </summary>
        private void _AddRelation(IDictionary<DomainEntity, IList> relations, DomainEntity related, object link)
        {
            if (relations.ContainsKey(related))
            {
                relations[related].Add(link);
            }
            else
            {
                relations.Add(related, new List<object>(new object[] {link}));
            }
        }

        /// <summary>
        /// An explicit PluralName wins; otherwise an "s" is appended to Name, e.g. "Order" becomes
        /// "Orders". A null Name with no plural gives just "s".
        /// </summary>
        public string GetPluralName()
        {
            if (!String.IsNullOrEmpty(PluralName)) return PluralName;
            return Name + "s";
        }

        /// <summary>
        /// Depth-first search for whether entity can be reached from current by following the
        /// parent, the types of the MultipleAssociation that current is the association class of,
        /// and the sources of incoming associations whose source multiplicity is single. The first
        /// path that reaches entity ends the search with true.
        /// </summary>
        private static bool References(DomainEntity current, DomainEntity entity, IDictionary<Guid, DomainEntity> visited)
        {
            // Checked before the visited test, so an entity always references itself and a target
            // reached by any path is found.
            if (current == entity) return true;
            // Entities already seen, keyed by Id, are not expanded again; this stops the recursion
            // on cyclic models.
            if (visited.ContainsKey(current.Id)) return false;
            visited.Add(current.Id, current);

            if ((current.Parent != null) && (References(current.Parent, entity, visited))) {
                return true;
            }

            if (current.MultipleAssociation != null)
            {
                foreach (var target in current.MultipleAssociation.Types)
                {
                    if (References(target, entity, visited)) return true;
                }
            }

            // Only incoming associations with single source multiplicity are followed; many-valued
            // sources are not treated as references.
            List<Association> links =
                new List<Association>(DomainRoleInfo.GetElementLinks<Association>(current, Association.TargetDomainRoleId))
                .FindAll(a => (Association.IsSingleMultiplicity(a.SourceMultiplicity)));

            foreach (var link in links)
            {
                if (References(link.Source, entity, visited)) return true;
            }
            return false;
        }

        /// <summary>
        /// Starts each query with an empty visited set, so no state carries over between calls.
        /// </summary>
        internal bool References(DomainEntity entity)
        {
            SortedList<Guid, DomainEntity> visited = new SortedList<Guid, DomainEntity>();

            return References(this, entity, visited);
        }

        /// <summary>
        /// Orders by the position of each entity's group in DomainModel.GroupedEntities, then by
        /// position inside the group. A null other sorts first. Example: groups at indices 2 and 0
        /// give 1; same group with positions 1 and 4 gives -3, since only the group step is passed
        /// through Math.Sign.
        /// </summary>
        internal int CompareTo(DomainEntity other)
        {
            if (other == null) return 1;

            int result;

            result = Math.Sign(this.DomainModel.GroupedEntities.IndexOf(EntitiesGroup) - this.DomainModel.GroupedEntities.IndexOf(other.EntitiesGroup));
            // Both positions are looked up in this entity's group list, which is the shared group
            // when the group indices match.
            if (result == 0) result = EntitiesGroup.IndexOf(this) - EntitiesGroup.IndexOf(other);

            return result;
        }

        /// <summary>
        /// Forwards to the internal comparison so sorting with the default comparer uses the same
        /// group-then-position order.
        /// </summary>
        int IComparable<DomainEntity>.CompareTo(DomainEntity other)
        {
            return CompareTo(other);
        }

        /// <summary>
        /// The table name is always the plural name, so changing PluralName or Name changes it.
        /// </summary>
        internal string TableName
        {
            get
            {
                return GetPluralName();
            }
        }

        /// <summary>
        /// The getter runs DomainModel.LoadDataSet before every read and returns whatever table the
        /// weak reference still holds, which may be null once reclaimed. The internal setter wraps
        /// each new table in a fresh weak reference.
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                DomainModel.LoadDataSet();
                return (DataTable)_TableReference.Target;
            }
            internal set
            {
                _TableReference = new WeakReference(value);
            }
        }

        /// <summary>
        /// The getter runs DomainModel.LoadGroupedEntities before returning the stored list; the
        /// setter only stores the list and triggers no loading.
        /// </summary>
        internal IList<DomainEntity> EntitiesGroup
        {
            get
            {
                DomainModel.LoadGroupedEntities();
                return _EntitiesGroup;
            }
            set
            {
                _EntitiesGroup = value;
            }
        }

        /// <summary>
        /// True when the entity has a parent, is the association class of a MultipleAssociation, or
        /// has an incoming single-multiplicity association from a source outside excluded. The
        /// parent and association-class cases count even when those entities are in excluded.
        /// </summary>
        internal bool ReferencesEntities(ICollection<DomainEntity> excluded)
        {
            return ( Parent != null || MultipleAssociation != null || new List<Association>(DomainRoleInfo.GetElementLinks<Association>(this, Association.TargetDomainRoleId)).Exists(a => !excluded.Contains(a.Source) && Association.IsSingleMultiplicity(a.SourceMultiplicity)) );
        }

        /// <summary>
        /// True when the entity has sub-entities, has an outgoing association to a target outside
        /// excluded, or takes part in a MultipleAssociation. In that last clause each link's Type
        /// is this entity, so the clause holds only when this entity is not in excluded.
        /// </summary>
        internal bool IsReferenced(ICollection<DomainEntity> excluded)
        {
            return (SubEntities.Count > 0 || new List<Association>(DomainRoleInfo.GetElementLinks<Association>(this, Association.SourceDomainRoleId)).Exists(a => !excluded.Contains(a.Target)) || new List<MultipleAssociationRole>(DomainRoleInfo.GetElementLinks<MultipleAssociationRole>(this, MultipleAssociationRole.TypeDomainRoleId)).Exists(a => !excluded.Contains(a.Type)));
        }

        /// <summary>
        /// Every entity starts with a GuidType identifier type, and nothing shown here replaces it.
        /// </summary>
        private SdmlType _IdType = new GuidType();

        internal SdmlType IdType
        {
            get
            {
                return _IdType;
            }
        }
    }

    	/// <summary>
	/// DomainClass DomainEntity.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("e0c4ddb7-5d13-4b6c-992f-4977ec8f2b11")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Elremex.Sdml.DomainEntity.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Elremex.Sdml.DomainEntity.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationStateAttribute(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	public partial class DomainEntity : DomainElement
	{

		#region Constructor

		/// <summary>
		/// DomainClass DomainEntity.
		/// Domain specific constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of relationship role assignments for the new link.</param>
		public DomainEntity(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// DomainClass DomainEntity.
		/// Domain specific constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of relationship role assignments for the new link.</param>
		public DomainEntity(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Domain properties

		/// <summary>
		/// Storage for InheritanceModifier.
		/// </summary>
		private global::Elremex.Sdml.InheritanceModifier inheritanceModifierPropertyStorage;
		/// <summary>
		/// DomainProperty InheritanceModifier.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("f1a18980-67a7-4192-80fe-11746adbde35")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Elremex.Sdml.DomainEntity/InheritanceModifier.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Elremex.Sdml.DomainEntity/InheritanceModifier.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(global::Elremex.Sdml.InheritanceModifier.None)]
		public global::Elremex.Sdml.InheritanceModifier InheritanceModifier
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return this.inheritanceModifierPropertyStorage; }
			// Assigning through the handler rather than the field is what raises the changing and
			// changed notifications for the model.
			[global::System.Diagnostics.DebuggerStepThrough]
			set { global::Elremex.Sdml.DomainEntity.InheritanceModifierPropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// DomainProperty Id for InheritanceModifier.
		/// </summary>
		public static readonly global::System.Guid InheritanceModifierDomainPropertyId = new global::System.Guid(0xf1a18980, 0x67a7, 0x4192, 0x80, 0xfe, 0x11, 0x74, 0x6a, 0xdb, 0xde, 0x35);
		/// <summary>
		/// Provides code optimized access to values and change notifications for the InheritanceModifier domain property.
		/// </summary>
		internal sealed partial class InheritanceModifierPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Elremex.Sdml.DomainEntity, global::Elremex.Sdml.InheritanceModifier>
		{
			/// <summary>
			/// Private, so the static Instance is the only handler object.
			/// </summary>
			private InheritanceModifierPropertyHandler()
			{
			}

			/// <summary>
			/// Gets the Id of the associated domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId { [global::System.Diagnostics.DebuggerStepThrough] get { return global::Elremex.Sdml.DomainEntity.InheritanceModifierDomainPropertyId; } }
			/// <summary>
			/// Gets the value of InheritanceModifier.
			/// </summary>
			/// <param name="element">DomainEntity instance usedto retrieve the property value.</param>
			public sealed override global::Elremex.Sdml.InheritanceModifier GetValue(global::Elremex.Sdml.DomainEntity element)
			{
				// Reads the storage field directly, without notifications.
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.inheritanceModifierPropertyStorage;
			}
			/// <summary>
			/// Sets the value of InheritanceModifier.
			/// </summary>
			/// <param name="element">DomainEntity instance usedto set the property value.</param>
			/// <param name="newValue">new property value.</param>
			public sealed override void SetValue(global::Elremex.Sdml.DomainEntity element, global::Elremex.Sdml.InheritanceModifier newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// When the new value equals the stored one, nothing is written and no events are
				// raised.
				global::Elremex.Sdml.InheritanceModifier oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					// Raise property changing event.
					ValueChanging(element, oldValue, newValue);
					// Update domain property
					element.inheritanceModifierPropertyStorage = newValue; //For partial classes which declare extended types, the handler has to do the conversion after calling ValueChanging.
					// Raise property changed rule and event.
					ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// The singleton handler instance.
			/// </summary>
			public static readonly InheritanceModifierPropertyHandler Instance = new InheritanceModifierPropertyHandler();
		}

		/// <summary>
		/// Storage for PluralName.
		/// </summary>
		private string pluralNamePropertyStorage = string.Empty;
		/// <summary>
		/// DomainProperty PluralName.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1960fb87-7a8d-4a63-a359-7e3f0a23fdc4")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Elremex.Sdml.DomainEntity/PluralName.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Elremex.Sdml.DomainEntity/PluralName.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		public string PluralName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return this.pluralNamePropertyStorage; }
			// Routed through the handler like InheritanceModifier. The field starts as an empty
			// string, so GetPluralName falls back to Name plus "s" until a plural is set.
			[global::System.Diagnostics.DebuggerStepThrough]
			set { global::Elremex.Sdml.DomainEntity.PluralNamePropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// DomainProperty Id for PluralName.
		/// </summary>
		public static readonly global::System.Guid PluralNameDomainPropertyId = new global::System.Guid(0x1960fb87, 0x7a8d, 0x4a63, 0xa3, 0x59, 0x7e, 0x3f, 0x0a, 0x23, 0xfd, 0xc4);
		/// <summary>
		/// Provides code optimized access to values and change notifications for the PluralName domain property.
		/// </summary>
		internal sealed partial class PluralNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Elremex.Sdml.DomainEntity, string>
		{
			private PluralNamePropertyHandler()
			{
			}

			/// <summary>
			/// Gets the Id of the associated domain property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId { [global::System.Diagnostics.DebuggerStepThrough] get { return global::Elremex.Sdml.DomainEntity.PluralNameDomainPropertyId; } }
			/// <summary>
			/// Gets the value of PluralName.
			/// </summary>
			/// <param name="element">DomainEntity instance usedto retrieve the property value.</param>
			public sealed override string GetValue(global::Elremex.Sdml.DomainEntity element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.pluralNamePropertyStorage;
			}
			/// <summary>
			/// Sets the value of PluralName.
			/// </summary>
			/// <param name="element">DomainEntity instance usedto set the property value.</param>
			/// <param name="newValue">new property value.</param>
			public sealed override void SetValue(global::Elremex.Sdml.DomainEntity element, string newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = GetValue(element);
				// String inequality compares by value, so setting the same text again raises no
				// events, while switching between null and empty does.
				if (newValue != oldValue)
				{
					// Raise property changing event.
					ValueChanging(element, oldValue, newValue);
					// Update domain property
					element.pluralNamePropertyStorage = newValue; //For partial classes which declare extended types, the handler has to do the conversion after calling ValueChanging.
					// Raise property changed rule and event.
					ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// The singleton handler instance.
			/// </summary>
			public static readonly PluralNamePropertyHandler Instance = new PluralNamePropertyHandler();
		}
		#endregion

		#region Relationships

		/// <summary>
		/// Gets TargetDomainRole collection.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity> Targets
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A new collection over the links where this entity plays the association source
				// role, yielding the entities at the target end.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity>(this, global::Elremex.Sdml.Association.SourceDomainRoleId);
			}
		}

		/// <summary>
		/// Gets SourceDomainRole collection.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity> Sources
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Links where this entity plays the target role, yielding the entities at the
				// source end.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity>(this, global::Elremex.Sdml.Association.TargetDomainRoleId);
			}
		}

		/// <summary>
		/// Gets AttributesDomainRole collection.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.EntityAttribute> Attributes
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Attributes owned through EntityHasAttributes, with this entity as owner.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.EntityAttribute>(this, global::Elremex.Sdml.EntityHasAttributes.DomainEntityDomainRoleId);
			}
		}

		/// <summary>
		/// Gets SubEntityDomainRole collection.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity> SubEntities
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This entity in the parent role of Generalization; the collection yields its
				// direct children only.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity>(this, global::Elremex.Sdml.Generalization.ParentDomainRoleId);
			}
		}

		/// <summary>
		/// Gets or sets the ParentDomainRole related element.
		/// </summary>
		public virtual global::Elremex.Sdml.DomainEntity Parent
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This entity in the sub-entity role; null when no generalization link exists or
				// the linked element is not a DomainEntity.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Elremex.Sdml.Generalization.SubEntityDomainRoleId) as global::Elremex.Sdml.DomainEntity;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Elremex.Sdml.Generalization.SubEntityDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets TypeDomainRole collection.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.MultipleAssociation> MultipleAssociations
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Every MultipleAssociation this entity takes part in as one of its types.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.MultipleAssociation>(this, global::Elremex.Sdml.MultipleAssociationRole.TypeDomainRoleId);
			}
		}

		/// <summary>
		/// Gets or sets the AssociationClassDomainRole related element.
		/// </summary>
		public virtual global::Elremex.Sdml.MultipleAssociation MultipleAssociation
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The MultipleAssociation for which this entity serves as the association class,
				// or null.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Elremex.Sdml.AssociationEntityRelationship.AssociationClassDomainRoleId) as global::Elremex.Sdml.MultipleAssociation;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Elremex.Sdml.AssociationEntityRelationship.AssociationClassDomainRoleId, value);
			}
		}
		#endregion

		#region Merge overrides

		/// <summary>
		/// Return whether this element CanMerge another element.
		/// </summary>
		/// <param name="rootElement">Element to merge.</param>
		/// <param name="elementGroupPrototype">The prototype of the element group being merged.</param>
		/// <returns>True if the elements can be merged. If true, MergeRelate will be called.</returns>
		protected override bool CanMerge(global::Microsoft.VisualStudio.Modeling.ProtoElementBase rootElement, global::Microsoft.VisualStudio.Modeling.ElementGroupPrototype elementGroupPrototype)
		{
			// A null prototype is rejected. A root element whose domain class is EntityAttribute
			// or derived from it can always be merged; anything else is left to the base class.
			if (elementGroupPrototype == null)
			{
				throw new global::System.ArgumentNullException("elementGroupPrototype");
			}
			if (null != rootElement)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassInfo rootElementDomainClass;
				rootElementDomainClass = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				// The domain class comes from the partition's directory, so subclasses of
				// EntityAttribute also qualify.
				if (rootElementDomainClass.IsDerivedFrom(global::Elremex.Sdml.EntityAttribute.DomainClassId))
				{
					return true;
				}
			}
			return base.CanMerge(rootElement, elementGroupPrototype);
		}

		/// <summary>
		/// Override to implement child element merging (create parent/child relationships).
		/// </summary>
		/// <param name="sourceElement">Source element to merge.</param>
		/// <param name="elementGroup">The ElementGroup that is being merged.</param>
		protected override void MergeRelate(global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement, global::Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
		{
			// EntityAttribute sources become attributes of this entity; other element kinds go to
			// the base implementation.
			if (sourceElement == null)
			{
				throw new global::System.ArgumentNullException("sourceElement");
			}
			global::Elremex.Sdml.EntityAttribute attribute;
			if (null != (attribute = sourceElement as global::Elremex.Sdml.EntityAttribute))
			{
				// Returning here keeps the base class from relating the same attribute a second
				// time.
				this.Attributes.Add(attribute);
				return;
			}
			base.MergeRelate(sourceElement, elementGroup);
		}

		/// <summary>
		/// Override to implement destroying the relationships added in MergeRelate.
		/// </summary>
		/// <param name="sourceElement">Source element to destroy relationships with.</param>
		protected override void MergeDisconnect(global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement)
		{
			// Undoes MergeRelate by removing every EntityHasAttributes link between this entity
			// and the attribute; other sources go to the base implementation.
			if (sourceElement == null)
			{
				throw new global::System.ArgumentNullException("sourceElement");
			}
			global::Elremex.Sdml.EntityAttribute attribute;
			if (null != (attribute = sourceElement as global::Elremex.Sdml.EntityAttribute))
			{
				global::Microsoft.VisualStudio.Modeling.ElementLink[] links;
				// The links are copied into an array first, so deleting them does not alter the
				// sequence being walked.
				links = global::System.Linq.Enumerable.ToArray<global::Microsoft.VisualStudio.Modeling.ElementLink>(global::Elremex.Sdml.EntityHasAttributes.GetLinks(this, attribute));
				for (int i = 0; i < links.Length; ++i)
				{
					// Both role ids are passed as roles whose deletion is not propagated, so only
					// the link goes and the entity and attribute remain.
					links[i].Delete(global::Elremex.Sdml.EntityHasAttributes.DomainEntityDomainRoleId, global::Elremex.Sdml.EntityHasAttributes.AttributeDomainRoleId);
				}
				return;
			}
			base.MergeDisconnect(sourceElement);
		}
		#endregion

		/// <summary>
		/// DomainClass DomainEntity.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0xe0c4ddb7, 0x5d13, 0x4b6c, 0x99, 0x2f, 0x49, 0x77, 0xec, 0x8f, 0x2b, 0x11);
	}
}
