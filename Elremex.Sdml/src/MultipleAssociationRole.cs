using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using DslDesign = Microsoft.VisualStudio.Modeling.Design;

namespace Elremex.Sdml
{
	#region MultipleAssociationRole class

	/// <summary>
	/// DomainRelationship MultipleAssociationRole: an entity that takes part in a multiple association, with its multiplicity and role name.
	/// </summary>
	[CLSCompliant(true)]
	[DslDesign::DisplayNameResource("Elremex.Sdml.MultipleAssociationRole.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainRelationship]
	[DomainObjectId("6a3e9d15-8c2f-4b71-a0e4-3d5b7f9c1e26")]
	public partial class MultipleAssociationRole : ElementLink
	{
		#region Constructor, domain relationship Id

		/// <summary>
		/// MultipleAssociationRole domain relationship Id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x6a3e9d15, 0x8c2f, 0x4b71, 0xa0, 0xe4, 0x3d, 0x5b, 0x7f, 0x9c, 0x1e, 0x26);

		/// <summary>
		/// Domain role MultipleAssociation.
		/// </summary>
		public static readonly Guid MultipleAssociationDomainRoleId = new Guid(0x8e1c4a37, 0x2d9b, 0x4f63, 0xb5, 0xa8, 0x7c, 0x0e, 0x2f, 0x4d, 0x6a, 0x19);

		/// <summary>
		/// Domain role Type.
		/// </summary>
		public static readonly Guid TypeDomainRoleId = new Guid(0xb4d7f2a9, 0x6e1c, 0x4a83, 0x9f, 0x52, 0x0c, 0x3e, 0x5a, 0x7b, 0x9d, 0x14);

		/// <summary>
		/// Creates a link between the two elements, in the source's partition.
		/// </summary>
		public MultipleAssociationRole(MultipleAssociation source, DomainEntity target)
			: base(source != null ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(MultipleAssociationDomainRoleId, source), new RoleAssignment(TypeDomainRoleId, target) }, null)
		{
		}

		/// <summary>
		/// Creates a link with the given roles.
		/// </summary>
		public MultipleAssociationRole(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Creates a link with the given roles and properties.
		/// </summary>
		public MultipleAssociationRole(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		#endregion

		#region Roles

		/// <summary>
		/// Domain role MultipleAssociation.
		/// </summary>
		[DomainRole(DomainRoleOrder.Source, PropertyName = "Types", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DomainObjectId("8e1c4a37-2d9b-4f63-b5a8-7c0e2f4d6a19")]
		public virtual MultipleAssociation MultipleAssociation
		{
			[DebuggerStepThrough]
			get { return (MultipleAssociation)DomainRoleInfo.GetRolePlayer(this, MultipleAssociationDomainRoleId); }
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, MultipleAssociationDomainRoleId, value); }
		}

		/// <summary>
		/// Domain role Type.
		/// </summary>
		[DomainRole(DomainRoleOrder.Target, PropertyName = "MultipleAssociations", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DomainObjectId("b4d7f2a9-6e1c-4a83-9f52-0c3e5a7b9d14")]
		public virtual DomainEntity Type
		{
			[DebuggerStepThrough]
			get { return (DomainEntity)DomainRoleInfo.GetRolePlayer(this, TypeDomainRoleId); }
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, TypeDomainRoleId, value); }
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// The links between the two elements, in the order they were made.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<MultipleAssociationRole> GetLinks(MultipleAssociation source, DomainEntity target)
		{
			List<MultipleAssociationRole> result = new List<MultipleAssociationRole>();
			foreach (MultipleAssociationRole link in DomainRoleInfo.GetElementLinks<MultipleAssociationRole>(source, MultipleAssociationDomainRoleId))
			{
				if (target.Equals(link.Type)) result.Add(link);
			}
			return result.AsReadOnly();
		}

		/// <summary>
		/// The links to the associations in which the entity is a type.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<MultipleAssociationRole> GetLinksToMultipleAssociations(DomainEntity typeInstance)
		{
			return DomainRoleInfo.GetElementLinks<MultipleAssociationRole>(typeInstance, TypeDomainRoleId);
		}

		/// <summary>
		/// The links to the association's types.
		/// </summary>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<MultipleAssociationRole> GetLinksToTypes(MultipleAssociation multipleAssociationInstance)
		{
			return DomainRoleInfo.GetElementLinks<MultipleAssociationRole>(multipleAssociationInstance, MultipleAssociationDomainRoleId);
		}

		#endregion

		#region Multiplicity domain property

		/// <summary>
		/// Multiplicity domain property Id.
		/// </summary>
		public static readonly Guid MultiplicityDomainPropertyId = new Guid(0xd2f5b8e1, 0x4a7c, 0x4d96, 0xa3, 0xb0, 0x5e, 0x8f, 0x1c, 0x4a, 0x7d, 0x23);

		/// <summary>
		/// Storage for Multiplicity.
		/// </summary>
		private Multiplicity multiplicityPropertyStorage;

		/// <summary>
		/// Gets or sets the value of Multiplicity domain property.
		/// </summary>
		[DslDesign::DisplayNameResource("Elremex.Sdml.MultipleAssociationRole/Multiplicity.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("d2f5b8e1-4a7c-4d96-a3b0-5e8f1c4a7d23")]
		public Multiplicity Multiplicity
		{
			[DebuggerStepThrough]
			get { return multiplicityPropertyStorage; }
			[DebuggerStepThrough]
			set { MultiplicityPropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// Value handler for the MultipleAssociationRole.Multiplicity domain property.
		/// </summary>
		internal sealed partial class MultiplicityPropertyHandler : DomainPropertyValueHandler<MultipleAssociationRole, Multiplicity>
		{
			/// <summary>
			/// The one instance, which every write of Multiplicity goes through.
			/// </summary>
			public static readonly MultiplicityPropertyHandler Instance = new MultiplicityPropertyHandler();

			private MultiplicityPropertyHandler()
			{
			}

			public override sealed Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return MultiplicityDomainPropertyId; }
			}

			public override sealed Multiplicity GetValue(MultipleAssociationRole element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.multiplicityPropertyStorage;
			}

			public override sealed void SetValue(MultipleAssociationRole element, Multiplicity newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				Multiplicity oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.multiplicityPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

		#region RoleName domain property

		/// <summary>
		/// RoleName domain property Id.
		/// </summary>
		public static readonly Guid RoleNameDomainPropertyId = new Guid(0xf7a0c3e6, 0x9d2b, 0x4e58, 0xb1, 0xc4, 0x8a, 0x3d, 0x6f, 0x9b, 0x2e, 0x57);

		/// <summary>
		/// Storage for RoleName.
		/// </summary>
		private string roleNamePropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of RoleName domain property.
		/// </summary>
		[DslDesign::DisplayNameResource("Elremex.Sdml.MultipleAssociationRole/RoleName.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("f7a0c3e6-9d2b-4e58-b1c4-8a3d6f9b2e57")]
		public string RoleName
		{
			[DebuggerStepThrough]
			get { return roleNamePropertyStorage; }
			[DebuggerStepThrough]
			set { RoleNamePropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// Value handler for the MultipleAssociationRole.RoleName domain property.
		/// </summary>
		internal sealed partial class RoleNamePropertyHandler : DomainPropertyValueHandler<MultipleAssociationRole, string>
		{
			/// <summary>
			/// The one instance, which every write of RoleName goes through.
			/// </summary>
			public static readonly RoleNamePropertyHandler Instance = new RoleNamePropertyHandler();

			private RoleNamePropertyHandler()
			{
			}

			public override sealed Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return RoleNameDomainPropertyId; }
			}

			public override sealed string GetValue(MultipleAssociationRole element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.roleNamePropertyStorage;
			}

			public override sealed void SetValue(MultipleAssociationRole element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.roleNamePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion
	}

	#endregion
}
