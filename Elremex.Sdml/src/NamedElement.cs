using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using DslDesign = Microsoft.VisualStudio.Modeling.Design;

namespace Elremex.Sdml
{
	#region NamedElement class

	/// <summary>
	/// DomainClass NamedElement: the base of every element with a name.
	/// </summary>
	[CLSCompliant(true)]
	[DslDesign::DisplayNameResource("Elremex.Sdml.NamedElement.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("3c0f6a52-6d57-4b57-9e0b-5f2f0a4b7c11")]
	public abstract class NamedElement : ModelElement
	{
		#region Constructor, domain class Id

		/// <summary>
		/// NamedElement domain class Id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x3c0f6a52, 0x6d57, 0x4b57, 0x9e, 0x0b, 0x5f, 0x2f, 0x0a, 0x4b, 0x7c, 0x11);

		/// <summary>
		/// Constructor.
		/// </summary>
		protected NamedElement(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Name domain property

		/// <summary>
		/// Name domain property Id.
		/// </summary>
		public static readonly Guid NameDomainPropertyId = new Guid(0x9a1f3a7e, 0x2b11, 0x4d8c, 0x8f, 0x5a, 0x61, 0x0c, 0x3e, 0x7d, 0x22, 0x41);

		/// <summary>
		/// Storage for Name.
		/// </summary>
		private string namePropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of Name domain property.
		/// </summary>
		[DslDesign::DisplayNameResource("Elremex.Sdml.NamedElement/Name.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("9a1f3a7e-2b11-4d8c-8f5a-610c3e7d2241")]
		public string Name
		{
			[DebuggerStepThrough]
			get { return namePropertyStorage; }
			[DebuggerStepThrough]
			set { NamePropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// Value handler for the NamedElement.Name domain property.
		/// </summary>
		internal sealed partial class NamePropertyHandler : DomainPropertyValueHandler<NamedElement, string>
		{
			/// <summary>
			/// The one instance, which every write of Name goes through.
			/// </summary>
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();

			private NamePropertyHandler()
			{
			}

			public override sealed Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return NameDomainPropertyId; }
			}

			public override sealed string GetValue(NamedElement element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.namePropertyStorage;
			}

			public override sealed void SetValue(NamedElement element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion
	}

	#endregion

	#region DomainModelElement class

	/// <summary>
	/// DomainClass DomainModelElement: a named element of the model with a description.
	/// </summary>
	[CLSCompliant(true)]
	[DslDesign::DisplayNameResource("Elremex.Sdml.DomainModelElement.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("5e8c1d24-93a0-4f6b-b1c7-2d4e8a9f0b32")]
	public abstract class DomainModelElement : NamedElement
	{
		#region Constructor, domain class Id

		/// <summary>
		/// DomainModelElement domain class Id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x5e8c1d24, 0x93a0, 0x4f6b, 0xb1, 0xc7, 0x2d, 0x4e, 0x8a, 0x9f, 0x0b, 0x32);

		/// <summary>
		/// Constructor.
		/// </summary>
		protected DomainModelElement(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Description domain property

		/// <summary>
		/// Description domain property Id.
		/// </summary>
		public static readonly Guid DescriptionDomainPropertyId = new Guid(0x7b2d9e13, 0x4c6f, 0x4a21, 0x9d, 0x3e, 0x1f, 0x5a, 0x6b, 0x8c, 0x0d, 0x54);

		/// <summary>
		/// Storage for Description.
		/// </summary>
		private string descriptionPropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of Description domain property.
		/// </summary>
		[DslDesign::DisplayNameResource("Elremex.Sdml.DomainModelElement/Description.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("7b2d9e13-4c6f-4a21-9d3e-1f5a6b8c0d54")]
		public string Description
		{
			[DebuggerStepThrough]
			get { return descriptionPropertyStorage; }
			[DebuggerStepThrough]
			set { DescriptionPropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// Value handler for the DomainModelElement.Description domain property.
		/// </summary>
		internal sealed partial class DescriptionPropertyHandler : DomainPropertyValueHandler<DomainModelElement, string>
		{
			/// <summary>
			/// The one instance, which every write of Description goes through.
			/// </summary>
			public static readonly DescriptionPropertyHandler Instance = new DescriptionPropertyHandler();

			private DescriptionPropertyHandler()
			{
			}

			public override sealed Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return DescriptionDomainPropertyId; }
			}

			public override sealed string GetValue(DomainModelElement element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.descriptionPropertyStorage;
			}

			public override sealed void SetValue(DomainModelElement element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.descriptionPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion
	}

	#endregion

	#region DomainElement class

	/// <summary>
	/// DomainClass DomainElement: an element that a domain model holds directly, and that comments
	/// can reference.
	/// </summary>
	[CLSCompliant(true)]
	[DslDesign::DisplayNameResource("Elremex.Sdml.DomainElement.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("c1a7e5f9-0b3d-4e62-8a14-6f9d2c7b3e85")]
	public abstract class DomainElement : DomainModelElement
	{
		#region Constructor, domain class Id

		/// <summary>
		/// DomainElement domain class Id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0xc1a7e5f9, 0x0b3d, 0x4e62, 0x8a, 0x14, 0x6f, 0x9d, 0x2c, 0x7b, 0x3e, 0x85);

		/// <summary>
		/// Constructor.
		/// </summary>
		protected DomainElement(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Roles

		/// <summary>
		/// The domain model that holds this element, through DomainModelHasElements.
		/// </summary>
		public virtual DomainModel DomainModel
		{
			[DebuggerStepThrough]
			get { return DomainModelHasElements.GetDomainModel(this); }
			[DebuggerStepThrough]
			set { DomainModelHasElements.SetDomainModel(this, value); }
		}

		/// <summary>
		/// The comments that reference this element, through CommentReferencesSubjects.
		/// </summary>
		public virtual LinkedElementCollection<Comment> Comments
		{
			[DebuggerStepThrough]
			get { return new LinkedElementCollection<Comment>(this, CommentReferencesSubjects.SubjectDomainRoleId); }
		}

		#endregion
	}

	#endregion
}
