using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using DslDesign = Microsoft.VisualStudio.Modeling.Design;

namespace Elremex.Sdml
{
	#region AssociationEntityRelationship class

	/// <summary>
	/// DomainRelationship AssociationEntityRelationship: the entity that is the class of a multiple association.
	/// </summary>
	[CLSCompliant(true)]
	[DslDesign::DisplayNameResource("Elremex.Sdml.AssociationEntityRelationship.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainRelationship]
	[DomainObjectId("1e4b7d0a-3c6f-4925-8d1e-6b9c2f5a8e31")]
	public partial class AssociationEntityRelationship : ElementLink
	{
		#region Constructor, domain relationship Id

		/// <summary>
		/// AssociationEntityRelationship domain relationship Id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x1e4b7d0a, 0x3c6f, 0x4925, 0x8d, 0x1e, 0x6b, 0x9c, 0x2f, 0x5a, 0x8e, 0x31);

		/// <summary>
		/// Domain role MultipleAssociation.
		/// </summary>
		public static readonly Guid MultipleAssociationDomainRoleId = new Guid(0x3a6d9f2c, 0x5e8b, 0x4a17, 0x9c, 0x3f, 0x1d, 0x4e, 0x7a, 0x0b, 0x3c, 0x68);

		/// <summary>
		/// Domain role AssociationClass.
		/// </summary>
		public static readonly Guid AssociationClassDomainRoleId = new Guid(0x5c8f1b4e, 0x7a0d, 0x4c39, 0xa2, 0xe5, 0x8f, 0x1b, 0x4d, 0x7c, 0x0a, 0x92);

		/// <summary>
		/// Creates a link between the two elements, in the source's partition.
		/// </summary>
		public AssociationEntityRelationship(MultipleAssociation source, DomainEntity target)
			: base(source != null ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(MultipleAssociationDomainRoleId, source), new RoleAssignment(AssociationClassDomainRoleId, target) }, null)
		{
		}

		/// <summary>
		/// Creates a link with the given roles.
		/// </summary>
		public AssociationEntityRelationship(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Creates a link with the given roles and properties.
		/// </summary>
		public AssociationEntityRelationship(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		#endregion

		#region Roles

		/// <summary>
		/// Domain role MultipleAssociation.
		/// </summary>
		[DomainRole(DomainRoleOrder.Source, PropertyName = "AssociationClass", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[DomainObjectId("3a6d9f2c-5e8b-4a17-9c3f-1d4e7a0b3c68")]
		public virtual MultipleAssociation MultipleAssociation
		{
			[DebuggerStepThrough]
			get { return (MultipleAssociation)DomainRoleInfo.GetRolePlayer(this, MultipleAssociationDomainRoleId); }
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, MultipleAssociationDomainRoleId, value); }
		}

		/// <summary>
		/// Domain role AssociationClass.
		/// </summary>
		[DomainRole(DomainRoleOrder.Target, PropertyName = "MultipleAssociation", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[DomainObjectId("5c8f1b4e-7a0d-4c39-a2e5-8f1b4d7c0a92")]
		public virtual DomainEntity AssociationClass
		{
			[DebuggerStepThrough]
			get { return (DomainEntity)DomainRoleInfo.GetRolePlayer(this, AssociationClassDomainRoleId); }
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, AssociationClassDomainRoleId, value); }
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// The links between the two elements, in the order they were made.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<AssociationEntityRelationship> GetLinks(MultipleAssociation source, DomainEntity target)
		{
			List<AssociationEntityRelationship> result = new List<AssociationEntityRelationship>();
			foreach (AssociationEntityRelationship link in DomainRoleInfo.GetElementLinks<AssociationEntityRelationship>(source, MultipleAssociationDomainRoleId))
			{
				if (target.Equals(link.AssociationClass)) result.Add(link);
			}
			return result.AsReadOnly();
		}

		/// <summary>
		/// The link to the association's association class, or null.
		/// </summary>
		[DebuggerStepThrough]
		public static AssociationEntityRelationship GetLinkToAssociationClass(MultipleAssociation multipleAssociationInstance)
		{
			IList<AssociationEntityRelationship> links = DomainRoleInfo.GetElementLinks<AssociationEntityRelationship>(multipleAssociationInstance, MultipleAssociationDomainRoleId);
			return links.Count == 0 ? null : links[0];
		}

		/// <summary>
		/// The link to the association the entity is the class of, or null.
		/// </summary>
		[DebuggerStepThrough]
		public static AssociationEntityRelationship GetLinkToMultipleAssociation(DomainEntity associationClassInstance)
		{
			IList<AssociationEntityRelationship> links = DomainRoleInfo.GetElementLinks<AssociationEntityRelationship>(associationClassInstance, AssociationClassDomainRoleId);
			return links.Count == 0 ? null : links[0];
		}

		#endregion
	}

	#endregion
}
