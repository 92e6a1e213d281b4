using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Elremex.Sdml
{
	/// <summary>
	/// DomainRelationship EntityHasAttributes.
	/// </summary>
	[DomainObjectId("b3f7aa0c-7580-434e-ac0c-d246c5127ada")]
	[CLSCompliant(true)]
	[DomainRelationship(IsEmbedding=true)]
	[DisplayNameResource("Elremex.Sdml.EntityHasAttributes.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Elremex.Sdml.EntityHasAttributes.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	public class EntityHasAttributes : ElementLink
	{
		#region Constructor methods
		
		/// <summary>
		/// EntityHasAttributes domain relationship constructor.
		/// </summary>
		public EntityHasAttributes(DomainEntity source, EntityAttribute target)
			: base(source != null ? source.Partition : null,
					new RoleAssignment(EntityHasAttributes.DomainEntityDomainRoleId, source),
					new RoleAssignment(EntityHasAttributes.AttributeDomainRoleId, target))
		{
		
		}
		
		/// <summary>
		/// EntityHasAttributes domain relationship constructor.
		/// </summary>
		public EntityHasAttributes(Store store, params RoleAssignment[] roleAssignments)	
			: base(store != null ? store.DefaultPartition : null, roleAssignments) 
		{
		
		}
		
		/// <summary>
		/// EntityHasAttributes domain relationship constructor.
		/// </summary>
		public EntityHasAttributes(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)	
			: base(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments) 
		{
		
		}
		
		/// <summary>
		/// EntityHasAttributes domain relationship constructor.
		/// </summary>
		public EntityHasAttributes(Partition partition, params RoleAssignment[] roleAssignments)	
			: base(partition, roleAssignments) 
		{
		
		}
		
		/// <summary>
		/// EntityHasAttributes domain relationship constructor.
		/// </summary>
		public EntityHasAttributes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)	
			: base(partition, roleAssignments, propertyAssignments) 
		{
		
		}

		#endregion
		#region Domain Classes

		/// <summary>
		/// Domain Class Elremex.Sdml.EntityHasAttributes.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0xb3f7aa0c, 0x7580, 0x434e, 0xac, 0x0c, 0xd2, 0x46, 0xc5, 0x12, 0x7a, 0xda);

		#endregion
		#region Domain Roles

		/// <summary>
		/// Domain Role DomainEntity.
		/// The domain class is at the source end of this DomainRole.
		/// </summary>
		public static readonly Guid DomainEntityDomainRoleId = new Guid(0x593dcbc3, 0x9b44, 0x471f, 0xa2, 0xef, 0xa7, 0xbf, 0xaa, 0xab, 0xb4, 0x55);
		
		/// <summary>
		/// Gets or sets the value of domain property DomainEntity.Attributes.
		/// </summary>
		[DomainRole(DomainRoleOrder.Source, PropertyName="Attributes", PropertyDisplayNameKey="Elremex.Sdml.EntityHasAttributes/DomainEntity.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DescriptionResource("Elremex.Sdml.EntityHasAttributes/DomainEntity.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("Elremex.Sdml.EntityHasAttributes/DomainEntity.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("593dcbc3-9b44-471f-a2ef-a7bfaaabb455")]
		public virtual DomainEntity DomainEntity
		{
			// DebuggerStepThrough on each accessor keeps the debugger from stopping inside these
			// one-line role lookups.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The direct cast throws if the role player is not a DomainEntity. The static
				// GetDomainEntity helper uses "as" and returns null instead.
				return (DomainEntity)DomainRoleInfo.GetRolePlayer(this, DomainEntityDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Changing the source role player moves this link, and so the attribute it embeds,
				// to another entity. No new link is created.
				DomainRoleInfo.SetRolePlayer(this, DomainEntityDomainRoleId, value);
			}
		}

		/// <summary>
		/// Returns the DomainEntity related to
		/// the passed EntityAttribute instance through an instance of EntityHasAttributes.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static DomainEntity GetDomainEntity(EntityAttribute element)
		{
			// An attribute plays the Attribute role with multiplicity One, so at most one owning
			// entity is expected here. The "as" cast yields null when no link exists.
			return DomainRoleInfo.GetLinkedElement(element, EntityHasAttributes.AttributeDomainRoleId) as DomainEntity;
		}

		/// <summary>
		/// Relates the passed DomainEntity and EntityAttribute instances through a new instance of EntityHasAttributes.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetDomainEntity(EntityAttribute element, DomainEntity newDomainEntity)
		{
			// Because the Attribute side has multiplicity One, relating the attribute to a new
			// entity replaces its previous owner rather than adding a second one.
			DomainRoleInfo.SetLinkedElement(element, EntityHasAttributes.AttributeDomainRoleId, newDomainEntity);
		}

		/// <summary>
		/// Domain Role Attribute.
		/// The domain class is at the target end of this DomainRole.
		/// </summary>
		public static readonly Guid AttributeDomainRoleId = new Guid(0x9c92386f, 0x3454, 0x490e, 0x94, 0x5e, 0x60, 0x6d, 0xce, 0xb2, 0xd4, 0xcd);
		
		/// <summary>
		/// Gets or sets the value of domain property Attribute.DomainEntity.
		/// </summary>
		[DomainRole(DomainRoleOrder.Target, PropertyName="DomainEntity", PropertyDisplayNameKey="Elremex.Sdml.EntityHasAttributes/Attribute.PropertyDisplayName", PropagatesDelete=true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[DescriptionResource("Elremex.Sdml.EntityHasAttributes/Attribute.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("Elremex.Sdml.EntityHasAttributes/Attribute.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("9c92386f-3454-490e-945e-606dceb2d4cd")]
		public virtual EntityAttribute Attribute
		{
			// Same step-through treatment as the DomainEntity accessors.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The direct cast fails if the target player is not an EntityAttribute.
				return (EntityAttribute)DomainRoleInfo.GetRolePlayer(this, AttributeDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The Attribute role has PropagatesDelete set, so the attribute placed here is
				// deleted along with this link. Replacing the player leaves the old attribute
				// without an owner.
				DomainRoleInfo.SetRolePlayer(this, AttributeDomainRoleId, value);
			}
		}

		/// <summary>
		/// Returns a strongly typed LinkedElementCollection&lt;EntityAttribute&gt; containing all elements related to
		/// the passed DomainEntity instance through an instance of EntityHasAttributes.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static LinkedElementCollection<EntityAttribute> GetAttributes(DomainEntity element)
		{
			// The collection is a live view over the links, not a copy. Adding to or removing from
			// it creates or deletes EntityHasAttributes links, and so must run inside a store
			// transaction.
			return new LinkedElementCollection<EntityAttribute>(element, EntityHasAttributes.DomainEntityDomainRoleId);
		}

		/// <summary>
		/// Returns a typed ReadOnlyCollection&lt;EntityHasAttributes&gt; containing all
		/// ElementLinks of type EntityHasAttributes for which the passed
		/// DomainEntity instance participates in the
		/// EntityHasAttributes property.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<EntityHasAttributes> GetLinksToAttributes(DomainEntity domainEntityInstance)
		{
			// The Attributes side is ZeroMany, so an entity with no attributes gives an empty
			// collection, never null.
			return DomainRoleInfo.GetElementLinks<EntityHasAttributes>(domainEntityInstance, EntityHasAttributes.DomainEntityDomainRoleId);
		}

		/// <summary>
		/// Returns the typed EntityHasAttributes link for which the
		/// passed EntityAttribute instance participates in the
		/// EntityHasAttributes property, or null if no such link
		/// exists.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static EntityHasAttributes GetLinkToDomainEntity(EntityAttribute attributeInstance)
		{
			// Multiplicity One on the Attribute role means there is at most one link, so only the
			// first entry is read.
			IList<EntityHasAttributes> links = DomainRoleInfo.GetElementLinks<EntityHasAttributes>(attributeInstance, EntityHasAttributes.AttributeDomainRoleId);
			// An attribute not yet embedded in any entity returns null here rather than throwing.
			return links.Count > 0 ? links[0] : null;
		}

		/// <summary>
		/// Returns all EntityHasAttributes objects that
		/// link the specified source to the specified target.
		/// </summary>
		/// <param name="source">The instance that plays the DomainEntity role.</param>
		/// <param name="target">The instance that plays the Attribute role.</param>
		/// <returns>
		/// A read-only collection of the EntityHasAttributes instances that link
		/// the source to the target; empty if no such link exists.
		/// </returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<EntityHasAttributes> GetLinks(DomainEntity source, EntityAttribute target)
		{
			// Every matching link is gathered, not just the first. Callers can see duplicates if
			// more than one link joins the same pair.
			List<EntityHasAttributes> links = new List<EntityHasAttributes>();
			// Only the source's links are scanned. This stays cheap even when the target belongs
			// to a large model.
			IList<EntityHasAttributes> allLinks = DomainRoleInfo.GetElementLinks<EntityHasAttributes>(source, EntityHasAttributes.DomainEntityDomainRoleId);
			foreach (EntityHasAttributes link in allLinks)
			{
				 // target must not be null, because calling Equals on it would throw. A null
				 // link.Attribute simply does not match.
				 if (target.Equals(link.Attribute))
				{
					links.Add(link);
				}
			}
			// The caller gets a read-only wrapper, so it cannot change the list that was built
			// here.
			return links.AsReadOnly();
		}

		/// <summary>
		/// Returns a link between the DomainEntity and
		/// Attribute, of type EntityHasAttributes that
		/// exists between the passed instances.
		/// </summary>
		/// <param name="source">The DomainEntity instance.</param>
		/// <param name="target">The Attribute instance.</param>
		/// <returns>
		/// The link between source and target, or null if 
		/// no link exists between the specified instances.
		/// </returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static EntityHasAttributes GetLink(DomainEntity source, EntityAttribute target)
		{
			// The scan stops at the first match, so when several links join the same pair, which
			// one is returned depends on the store's link order.
			IList<EntityHasAttributes> links = DomainRoleInfo.GetElementLinks<EntityHasAttributes>(source, EntityHasAttributes.DomainEntityDomainRoleId);
			foreach (EntityHasAttributes link in links)
			{
			 	// target must not be null, because calling Equals on it would throw.
			 	if (target.Equals(link.Attribute))
				{
					return link;
				}
			}
			// Null means the pair is not linked. It does not signal an error.
			return null;
		}
		#endregion
	}
}
