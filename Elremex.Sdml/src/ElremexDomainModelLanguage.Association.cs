using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using MSDiagnostics = System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
namespace Elremex.Sdml
{
	#region Association domain relationship

	/// <summary>
	/// ElementLink part of the Elremex.Sdml.Association domain model relationship.
	/// </summary>
	[DescriptionResource("Elremex.Sdml.Association.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("Elremex.Sdml.Association.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("0aa802a4-fa32-4283-9715-d8fac872b5da")]
	[DomainRelationship]
	[ValidationState(ValidationState.Enabled)]
	[CLSCompliant(true)]
	public class Association : global::Microsoft.VisualStudio.Modeling.ElementLink, IDataTableHolder
	{
		#region Role names, validation and data

		private WeakReference _RelationReference;
		private WeakReference _TableReference;

		/// <summary>
		/// Gets the name of the source role, derived from the source entity when not set.
		/// </summary>
		public string GetSourceRoleName()
		{
			// An explicit role name always wins. Both null and the empty default count as unset.
			if (!string.IsNullOrEmpty(SourceRoleName))
			{
				return SourceRoleName;
			}
			// A role that allows more than one element gets the plural name. For example, ZeroMany
			// or OneMany on the source gives Source.GetPluralName(), while One or ZeroOne gives
			// Source.Name.
			if (!IsSingleMultiplicity(SourceMultiplicity))
			{
				return Source.GetPluralName();
			}
			return Source.Name;
		}

		/// <summary>
		/// Gets the name of the target role, derived from the target entity when not set.
		/// </summary>
		public string GetTargetRoleName()
		{
			// An explicit role name always wins. Both null and the empty default count as unset.
			if (!string.IsNullOrEmpty(TargetRoleName))
			{
				return TargetRoleName;
			}
			// This mirrors GetSourceRoleName: a role that allows many elements gets
			// Target.GetPluralName(), and a single one gets Target.Name.
			if (!IsSingleMultiplicity(TargetMultiplicity))
			{
				return Target.GetPluralName();
			}
			return Target.Name;
		}

		/// <summary>
		/// This runs when a model is opened or saved and when validation is chosen from the menu.
		/// All errors share the code SDML02 and differ only in their message.
		/// </summary>
		[ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu)]
		private void ValidateCardinality(ValidationContext context)
		{
			// The Composition rule is stricter than the Aggregation rule. Aggregation accepts One
			// or ZeroOne on the source, but Composition accepts only One.
			switch (Form)
			{
				case AssociationForm.Aggregation:
					if (!IsSingleMultiplicity(SourceMultiplicity))
					{
						context.LogError(global::Elremex.Sdml.Resources.SR.AggregationSourceMultiplicityMustBeSingle, "SDML02", this);
					}
					break;
				case AssociationForm.Composition:
					if (SourceMultiplicity != Multiplicity.One)
					{
						context.LogError(global::Elremex.Sdml.Resources.SR.CompositionSourceMultiplicityMustBeOne, "SDML02", this);
					}
					break;
				default:
					// Plain links must not be many-to-single. For example, source ZeroMany with
					// target One is reported. The reversed link, source One with target ZeroMany,
					// passes.
					if (!IsSingleMultiplicity(SourceMultiplicity) && IsSingleMultiplicity(TargetMultiplicity))
					{
						context.LogError(global::Elremex.Sdml.Resources.SR.AssociationMultipleSingleMultiplicityMustBeReversed, "SDML02", this);
					}
					break;
			}
			// This check runs after the Form switch and for every Form, so one link can log two
			// SDML02 errors. One example is an aggregation with a ZeroOne source and a One target.
			if (SourceMultiplicity == Multiplicity.ZeroOne && TargetMultiplicity == Multiplicity.One)
			{
				context.LogError(global::Elremex.Sdml.Resources.SR.AssociationOptionalToOneMultiplicityMustBeReversed, "SDML02", this);
			}
		}

		/// <summary>
		/// Indicates whether the multiplicity allows at most one element.
		/// </summary>
		public static bool IsSingleMultiplicity(Multiplicity multiplicity)
		{
			// ZeroMany and OneMany return false here. Both naming and validation use this test to
			// mean "at most one".
			return multiplicity == Multiplicity.One || multiplicity == Multiplicity.ZeroOne;
		}

		/// <summary>
		/// Indicates whether the multiplicity requires at least one element.
		/// </summary>
		public static bool IsMandatoryMultiplicity(Multiplicity multiplicity)
		{
			// This is true for One and OneMany, the multiplicities with a lower bound of one. It
			// is independent of IsSingleMultiplicity: One is both single and mandatory, and
			// ZeroOne is neither.
			return multiplicity == Multiplicity.One || multiplicity == Multiplicity.OneMany;
		}

		/// <summary>
		/// Gets or sets the data relation associated with this association.
		/// </summary>
		public System.Data.DataRelation DataRelation
		{
			get
			{
				// Loading the data set first lets the references be filled before they are read.
				// Any getter, even one used only for display, can trigger that load.
				Source.DomainModel.LoadDataSet();
				// The reference stays null until the setter has run once.
				if (_RelationReference == null)
				{
					return null;
				}
				// The relation is held weakly, so this returns null once nothing else keeps it
				// alive. Callers must handle null even after a value was set.
				return (System.Data.DataRelation)_RelationReference.Target;
			}
			set
			{
				// A WeakReference keeps the link from extending the lifetime of the relation.
				_RelationReference = new WeakReference(value);
			}
		}

		/// <summary>
		/// Gets or sets the data table associated with this association.
		/// </summary>
		public System.Data.DataTable DataTable
		{
			get
			{
				// This follows the same loading rule as DataRelation.
				Source.DomainModel.LoadDataSet();
				if (_TableReference == null)
				{
					return null;
				}
				// The table is held weakly, so this can return null after collection even when a
				// value was set earlier.
				return (System.Data.DataTable)_TableReference.Target;
			}
			set
			{
				// A null value is wrapped like any other value, and the getter then returns null.
				_TableReference = new WeakReference(value);
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Domain Relationship Constructor, used by framework to create new links.
		/// </summary>
		/// <param name="partition">Partition where element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of domain property id and value pairs to set once the link is created.</param>
		public Association(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor for relationship
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="roleAssignments">Role where new ModelElement is to be placed.</param>
		public Association(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Constructor for relationship
		/// </summary>
		/// <param name="store">Store to create new ModelElement in.</param>
		/// <param name="roleAssignments">Roles to place new element into.</param>
		/// <param name="propertyAssignments">List of property assignments for newly created element.</param>
		public Association(Microsoft.VisualStudio.Modeling.Store store, Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor for relationship
		/// </summary>
		/// <param name="store">Store to create new ModelElement in.</param>
		/// <param name="roleAssignments">Roles to place new element into.</param>
		public Association(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base(store != null ? store.DefaultPartition : null, roleAssignments, null)
		{
		}


/// <summary>
/// The link is created in the source's partition. The store's default partition is not used, so the
/// source decides where the link lives.
/// </summary>
public Association(DomainEntity source, DomainEntity target) : base(((source != null) ? (source.Partition) : (null)), new Microsoft.VisualStudio.Modeling.RoleAssignment[] { new Microsoft.VisualStudio.Modeling.RoleAssignment(SourceDomainRoleId, source), new Microsoft.VisualStudio.Modeling.RoleAssignment(TargetDomainRoleId, target) }, null) { }

		/// <summary>
		/// The id of the SourceDomainRole domain role.
		/// </summary>
		public static readonly Guid SourceDomainRoleId = new Guid(0x25019bbc, 0x67d2, 0x49e8, 0x82, 0xd4, 0x15, 0x0e, 0xf2, 0xb3, 0xce, 0xc1);
		/// <summary>
		/// The id of the TargetDomainRole domain role.
		/// </summary>
		public static readonly Guid TargetDomainRoleId = new Guid(0x99c02acb, 0xf592, 0x47fd, 0xaf, 0x99, 0xa3, 0x01, 0xcd, 0xaf, 0x0a, 0x28);
		/// <summary>
		/// The id of the SourceMultiplicity domain property.
		/// </summary>
		public static readonly Guid SourceMultiplicityDomainPropertyId = new Guid(0x6148d234, 0x3b25, 0x443a, 0x84, 0xf7, 0xd0, 0x17, 0x26, 0x3f, 0x8b, 0x81);
		/// <summary>
		/// The id of the SourceRoleName domain property.
		/// </summary>
		public static readonly Guid SourceRoleNameDomainPropertyId = new Guid(0xa6507398, 0x636e, 0x4cfa, 0xa3, 0x77, 0xce, 0x6e, 0x1e, 0x36, 0x8b, 0x0f);
		/// <summary>
		/// The id of the TargetMultiplicity domain property.
		/// </summary>
		public static readonly Guid TargetMultiplicityDomainPropertyId = new Guid(0x95584aaa, 0x98ca, 0x4e08, 0xb6, 0xe6, 0x43, 0xef, 0x04, 0xd6, 0x8f, 0xf0);
		/// <summary>
		/// The id of the TargetRoleName domain property.
		/// </summary>
		public static readonly Guid TargetRoleNameDomainPropertyId = new Guid(0xacaf3c94, 0x08d9, 0x47a0, 0xb2, 0x3b, 0xc8, 0xc2, 0x62, 0x49, 0x6a, 0xd2);
		/// <summary>
		/// The id of the Form domain property.
		/// </summary>
		public static readonly Guid FormDomainPropertyId = new Guid(0xbfbef838, 0x11c9, 0x486a, 0x85, 0x15, 0xdd, 0x9b, 0xbc, 0x8f, 0x39, 0xc6);
		/// <summary>
		/// Domain Class Id for Elremex.Sdml.Association.
		/// </summary>
		public static new readonly System.Guid DomainClassId = new System.Guid(0x0aa802a4, 0xfa32, 0x4283, 0x97, 0x15, 0xd8, 0xfa, 0xc8, 0x72, 0xb5, 0xda);
		#endregion
	#region Domain Roles

		#region Source domain role
		/// <summary>
		/// Gets or sets the related Source instance.
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.Association/Source.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.Association/Source.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="Targets", PropertyDisplayNameKey="Elremex.Sdml.Association/Source.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DomainObjectId("25019bbc-67d2-49e8-82d4-150ef2b3cec1")]
		public virtual global::Elremex.Sdml.DomainEntity Source
		{
			// Both role multiplicities are ZeroMany, so the same pair of entities may be joined by
			// several links.
			[DebuggerStepThrough]
			get { return (global::Elremex.Sdml.DomainEntity)DomainRoleInfo.GetRolePlayer(this, Association.SourceDomainRoleId); }
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, Association.SourceDomainRoleId, value); }
		}
		
		/// <summary>
		/// Gets a collection of related Sources instances.
		/// </summary>
		[DebuggerStepThrough]
		public static Microsoft.VisualStudio.Modeling.LinkedElementCollection<DomainEntity> GetSources(DomainEntity element)
		{
			// An element plays the target role toward its sources. This is why the collection of
			// sources is keyed on TargetDomainRoleId.
			return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<DomainEntity>(element, Association.TargetDomainRoleId);
		}
		
		#endregion //Source domain role
		#region Target domain role
		/// <summary>
		/// Gets or sets the related Target instance.
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.Association/Target.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.Association/Target.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="Sources", PropertyDisplayNameKey="Elremex.Sdml.Association/Target.PropertyDisplayName", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DomainObjectId("99c02acb-f592-47fd-af99-a301cdaf0a28")]
		public virtual global::Elremex.Sdml.DomainEntity Target
		{
			[DebuggerStepThrough]
			get { return (global::Elremex.Sdml.DomainEntity)DomainRoleInfo.GetRolePlayer(this, Association.TargetDomainRoleId); }
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetRolePlayer(this, Association.TargetDomainRoleId, value); }
		}
		
		/// <summary>
		/// Gets a collection of related Targets instances.
		/// </summary>
		[DebuggerStepThrough]
		public static Microsoft.VisualStudio.Modeling.LinkedElementCollection<DomainEntity> GetTargets(DomainEntity element)
		{
			// An element plays the source role toward its targets. This is why the collection of
			// targets is keyed on SourceDomainRoleId.
			return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<DomainEntity>(element, Association.SourceDomainRoleId);
		}
		
		#endregion //Target domain role
#endregion
#region Domain Properties

	#region SourceMultiplicity domain property

		/// <summary>
		/// Storage for SourceMultiplicity
		/// </summary>
		private Multiplicity sourceMultiplicityPropertyStorage;

		/// <summary>
		/// Gets or sets the value of the SourceMultiplicity domain property.
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.Association/SourceMultiplicity.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.Association/SourceMultiplicity.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("6148d234-3b25-443a-84f7-d017263f8b81")]
		[DefaultValue(global::Elremex.Sdml.Multiplicity.ZeroMany)]
		public Multiplicity SourceMultiplicity
		{
			[DebuggerStepThrough]
			get
			{
				return this.sourceMultiplicityPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writing through the handler is what raises the store change events. Writing the
				// field directly would bypass them.
				SourceMultiplicityPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Handler for SourceMultiplicity domain property.
		/// </summary>
		internal sealed class SourceMultiplicityPropertyHandler : DomainPropertyValueHandler<Association, Multiplicity>
		{
			/// <summary>
			/// Singleton instance.
			/// </summary>
			public static readonly SourceMultiplicityPropertyHandler Instance = new SourceMultiplicityPropertyHandler();

			/// <summary>
			/// The constructor is private so that Instance stays the only handler and the property
			/// setter always goes through it.
			/// </summary>
			private SourceMultiplicityPropertyHandler()
			{
			}

			/// <summary>
			/// Gets SourceMultiplicityDomainPropertyId
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return Association.SourceMultiplicityDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value from the storage field.
			/// </summary>
			/// <param name="element">Element to retrieve value from.</param>
			/// <returns>Value</returns>
			public sealed override Multiplicity GetValue(Association element)
			{
				// GetValue reads the field directly and raises no events.
				if (element == null) throw new ArgumentNullException("element");
				return element.sourceMultiplicityPropertyStorage;
			}

			/// <summary>
			/// Sets value in the storage field and raises the appropriate events.
			/// </summary>
			/// <param name="element">Element to store the value in.</param>
			/// <param name="newValue">New value.</param>
			public sealed override void SetValue(Association element, Multiplicity newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				Multiplicity oldValue = GetValue(element);
				// Writing an equal value raises no events and records no change.
				if (newValue != oldValue)
				{
					// The order must stay Changing, store, Changed. Listeners see the old value
					// before the field is written and the new value after it.
					this.ValueChanging(element, oldValue, newValue);
					element.sourceMultiplicityPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion //SourceMultiplicity domain property

	#region SourceRoleName domain property

		/// <summary>
		/// Storage for SourceRoleName
		/// </summary>
		private string sourceRoleNamePropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of the SourceRoleName domain property.
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.Association/SourceRoleName.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.Association/SourceRoleName.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("a6507398-636e-4cfa-a377-ce6e1e368b0f")]
		[DefaultValue("")]
		public string SourceRoleName
		{
			[DebuggerStepThrough]
			get
			{
				return this.sourceRoleNamePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writing through the handler raises the change events. Null is stored as given,
				// and GetSourceRoleName treats it as unset.
				SourceRoleNamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Handler for SourceRoleName domain property.
		/// </summary>
		internal sealed class SourceRoleNamePropertyHandler : DomainPropertyValueHandler<Association, string>
		{
			/// <summary>
			/// Singleton instance.
			/// </summary>
			public static readonly SourceRoleNamePropertyHandler Instance = new SourceRoleNamePropertyHandler();

			/// <summary>
			/// The constructor is private so that Instance stays the only handler.
			/// </summary>
			private SourceRoleNamePropertyHandler()
			{
			}

			/// <summary>
			/// Gets SourceRoleNameDomainPropertyId
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return Association.SourceRoleNameDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value from the storage field.
			/// </summary>
			/// <param name="element">Element to retrieve value from.</param>
			/// <returns>Value</returns>
			public sealed override string GetValue(Association element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.sourceRoleNamePropertyStorage;
			}

			/// <summary>
			/// Sets value in the storage field and raises the appropriate events.
			/// </summary>
			/// <param name="element">Element to store the value in.</param>
			/// <param name="newValue">New value.</param>
			public sealed override void SetValue(Association element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				// The string comparison is by value, so assigning an equal string raises no
				// events.
				if (newValue != oldValue)
				{
					// The order must stay Changing, store, Changed, the same as for the other
					// properties.
					this.ValueChanging(element, oldValue, newValue);
					element.sourceRoleNamePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion //SourceRoleName domain property

	#region TargetMultiplicity domain property

		/// <summary>
		/// Storage for TargetMultiplicity
		/// </summary>
		private Multiplicity targetMultiplicityPropertyStorage;

		/// <summary>
		/// Gets or sets the value of the TargetMultiplicity domain property.
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.Association/TargetMultiplicity.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.Association/TargetMultiplicity.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("95584aaa-98ca-4e08-b6e6-43ef04d68ff0")]
		[DefaultValue(global::Elremex.Sdml.Multiplicity.ZeroMany)]
		public Multiplicity TargetMultiplicity
		{
			[DebuggerStepThrough]
			get
			{
				return this.targetMultiplicityPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writing through the handler is what raises the store change events.
				TargetMultiplicityPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Handler for TargetMultiplicity domain property.
		/// </summary>
		internal sealed class TargetMultiplicityPropertyHandler : DomainPropertyValueHandler<Association, Multiplicity>
		{
			/// <summary>
			/// Singleton instance.
			/// </summary>
			public static readonly TargetMultiplicityPropertyHandler Instance = new TargetMultiplicityPropertyHandler();

			/// <summary>
			/// The constructor is private so that Instance stays the only handler.
			/// </summary>
			private TargetMultiplicityPropertyHandler()
			{
			}

			/// <summary>
			/// Gets TargetMultiplicityDomainPropertyId
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return Association.TargetMultiplicityDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value from the storage field.
			/// </summary>
			/// <param name="element">Element to retrieve value from.</param>
			/// <returns>Value</returns>
			public sealed override Multiplicity GetValue(Association element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.targetMultiplicityPropertyStorage;
			}

			/// <summary>
			/// Sets value in the storage field and raises the appropriate events.
			/// </summary>
			/// <param name="element">Element to store the value in.</param>
			/// <param name="newValue">New value.</param>
			public sealed override void SetValue(Association element, Multiplicity newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				Multiplicity oldValue = GetValue(element);
				// Writing an equal value raises no events and records no change.
				if (newValue != oldValue)
				{
					// The order must stay Changing, store, Changed.
					this.ValueChanging(element, oldValue, newValue);
					element.targetMultiplicityPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion //TargetMultiplicity domain property

	#region TargetRoleName domain property

		/// <summary>
		/// Storage for TargetRoleName
		/// </summary>
		private string targetRoleNamePropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of the TargetRoleName domain property.
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.Association/TargetRoleName.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.Association/TargetRoleName.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("acaf3c94-08d9-47a0-b23b-c8c262496ad2")]
		[DefaultValue("")]
		public string TargetRoleName
		{
			[DebuggerStepThrough]
			get
			{
				return this.targetRoleNamePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writing through the handler raises the change events. Null is stored as given,
				// and GetTargetRoleName treats it as unset.
				TargetRoleNamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Handler for TargetRoleName domain property.
		/// </summary>
		internal sealed class TargetRoleNamePropertyHandler : DomainPropertyValueHandler<Association, string>
		{
			/// <summary>
			/// Singleton instance.
			/// </summary>
			public static readonly TargetRoleNamePropertyHandler Instance = new TargetRoleNamePropertyHandler();

			/// <summary>
			/// The constructor is private so that Instance stays the only handler.
			/// </summary>
			private TargetRoleNamePropertyHandler()
			{
			}

			/// <summary>
			/// Gets TargetRoleNameDomainPropertyId
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return Association.TargetRoleNameDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value from the storage field.
			/// </summary>
			/// <param name="element">Element to retrieve value from.</param>
			/// <returns>Value</returns>
			public sealed override string GetValue(Association element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.targetRoleNamePropertyStorage;
			}

			/// <summary>
			/// Sets value in the storage field and raises the appropriate events.
			/// </summary>
			/// <param name="element">Element to store the value in.</param>
			/// <param name="newValue">New value.</param>
			public sealed override void SetValue(Association element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				// The string comparison is by value, so assigning an equal string raises no
				// events.
				if (newValue != oldValue)
				{
					// The order must stay Changing, store, Changed.
					this.ValueChanging(element, oldValue, newValue);
					element.targetRoleNamePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion //TargetRoleName domain property

	#region Form domain property

		/// <summary>
		/// Storage for Form
		/// </summary>
		private AssociationForm formPropertyStorage = AssociationForm.BiDirectional;

		/// <summary>
		/// Gets or sets the value of the Form domain property.
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.Association/Form.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.Association/Form.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("bfbef838-11c9-486a-8515-dd9bbc8f39c6")]
		[DefaultValue(global::Elremex.Sdml.AssociationForm.BiDirectional)]
		public AssociationForm Form
		{
			[DebuggerStepThrough]
			get
			{
				return this.formPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writing through the handler raises the change events and runs OnValueChanged,
				// which may also rewrite SourceMultiplicity.
				FormPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Handler for Form domain property.
		/// </summary>
		internal sealed class FormPropertyHandler : DomainPropertyValueHandler<Association, AssociationForm>
		{
			/// <summary>
			/// Singleton instance.
			/// </summary>
			public static readonly FormPropertyHandler Instance = new FormPropertyHandler();

			/// <summary>
			/// The constructor is private so that Instance stays the only handler.
			/// </summary>
			private FormPropertyHandler()
			{
			}

			/// <summary>
			/// Gets FormDomainPropertyId
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return Association.FormDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value from the storage field.
			/// </summary>
			/// <param name="element">Element to retrieve value from.</param>
			/// <returns>Value</returns>
			public sealed override AssociationForm GetValue(Association element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.formPropertyStorage;
			}

			/// <summary>
			/// Sets value in the storage field and raises the appropriate events.
			/// </summary>
			/// <param name="element">Element to store the value in.</param>
			/// <param name="newValue">New value.</param>
			public sealed override void SetValue(Association element, AssociationForm newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				AssociationForm oldValue = GetValue(element);
				// OnValueChanged is reached only when Form really changes. Setting the same Form
				// again does not reapply the multiplicity rules.
				if (newValue != oldValue)
				{
					// The order must stay Changing, store, Changed. Listeners rely on the field
					// holding the old value during Changing.
					this.ValueChanging(element, oldValue, newValue);
					element.formPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Called when the property value changed.
			/// </summary>
			protected override void OnValueChanged(Association element, AssociationForm oldValue, AssociationForm newValue)
			{
				// Changing Form pulls SourceMultiplicity into line at once, so ValidateCardinality
				// does not report the Aggregation and Composition rules for a Form that was just
				// set. Each multiplicity write goes through the property handler and raises its
				// own change events inside the same store transaction.
				base.OnValueChanged(element, oldValue, newValue);
				switch (newValue)
				{
					case AssociationForm.Aggregation:
						if (!Association.IsSingleMultiplicity(element.SourceMultiplicity))
						{
							// Aggregation needs at most one source. ZeroOne is the weakest single
							// multiplicity, so this keeps the source optional. A source that is
							// already One or ZeroOne is left alone.
							element.SourceMultiplicity = Multiplicity.ZeroOne;
						};
						break;
					case AssociationForm.Composition:
						if (element.SourceMultiplicity != Multiplicity.One)
						{
							// Composition needs exactly one source. ZeroOne is also reset here,
							// although IsSingleMultiplicity accepts it.
							element.SourceMultiplicity = Multiplicity.One;
						};
						break;
				}
			}
		}
		#endregion //Form domain property

#endregion
		#region static role name providers and ElementLink-specific GetLinks methods

		/// <summary>
		/// Gets a read-only collection of Association instances where the <see cref="DomainEntity"/>
		/// instance plays the role of source.
		/// </summary>
		/// <param name="sourceInstance">The DomainEntity instance instance which is the source of the returned links.</param>
		/// <returns>A read-only collection of Association links.</returns>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<Association> GetLinksToTargets(DomainEntity sourceInstance)
		{
			// The source instance plays SourceDomainRoleId, so this returns the links that leave
			// it.
			return DomainRoleInfo.GetElementLinks<Association>(sourceInstance, SourceDomainRoleId);
		}

		/// <summary>
		/// Gets a read-only collection of Association instances where the <see cref="DomainEntity"/>
		/// instance plays the role of target.
		/// </summary>
		/// <param name="targetInstance">The DomainEntity instance instance which is the target of the returned links.</param>
		/// <returns>A read-only collection of Association links.</returns>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<Association> GetLinksToSources(DomainEntity targetInstance)
		{
			// The target instance plays TargetDomainRoleId, so this returns the links that arrive
			// at it.
			return DomainRoleInfo.GetElementLinks<Association>(targetInstance, TargetDomainRoleId);
		}

		/// <summary>
		/// Gets a list of links where the passed in <see cref="DomainEntity"/> instance plays the source role
		/// and the passed in <see cref="DomainEntity"/> plays the target role.
		/// </summary>
		/// <param name="source">DomainEntity instance playing the source role.</param>
		/// <param name="target">DomainEntity instance playing the target role.</param>
		/// <returns>A read-only list of <see cref="Association"/> links between the two elements.</returns>		
		[DebuggerStepThrough]
		public static ReadOnlyCollection<Association> GetLinks(DomainEntity source, DomainEntity target)
		{
			List<Association> retValue = new List<Association>();
			// This only scans links leaving the source. The target must not be null, because it is
			// the receiver of Equals.
			IList<Association> linksToTargets = DomainRoleInfo.GetElementLinks<Association>(source, SourceDomainRoleId);
			foreach (Association link in linksToTargets)
			{
				// Every matching link is collected, because duplicates between one pair are
				// allowed.
				if (target.Equals(link.Target))
				{
					retValue.Add(link);
				}
			}
			return retValue.AsReadOnly();
		}
		
		/// <summary>
		/// Gets the <see cref="Association"/> link where the passed in <see cref="DomainEntity"/> instance
		/// plays the source role and the passed in <see cref="DomainEntity"/> instance plays the target
		/// role.  If more than one link exists, the first one is returned.
		/// </summary>
		/// <param name="source">DomainEntity instance playing the source role.</param>
		/// <param name="target">DomainEntity instance playing the target role.</param>
		/// <returns><see cref="Association"/> link where the two elements are connected.</returns>
		[DebuggerStepThrough]
		public static Association GetLink(DomainEntity source, DomainEntity target)
		{
			IList<Association> linksToTargets = DomainRoleInfo.GetElementLinks<Association>(source, SourceDomainRoleId);
			foreach (Association link in linksToTargets)
			{
				// The first match in link order is returned, even if more links join the same
				// pair.
				if (target.Equals(link.Target))
				{
					return link;
				}
			}
			// Null means no link runs from source to target. A link in the other direction is not
			// found.
			return null;
		}
		#endregion //static role name providers and ElementLink-specific GetLinks methods
	}
	#endregion // Association domain relationship
}
