using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using Microsoft.VisualStudio.Modeling.Validation;
using Elremex.Sdml;
using DslDesign = global::Microsoft.VisualStudio.Modeling.Design;


namespace Elremex.Sdml
{
	#region EntityAttribute

	/// <summary>
	/// DomainClass EntityAttribute.
	/// An attribute of an entity.
	/// </summary>
	[CLSCompliant(true)]
	[DslDesign::DisplayNameResource("Elremex.Sdml.EntityAttribute.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DslDesign::DescriptionResource("Elremex.Sdml.EntityAttribute.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[ValidationState(ValidationState.Enabled)]
	[DomainObjectId("c46410cd-569f-4837-91b3-324a6075b5c2")]
	public class EntityAttribute : DomainModelElement, global::Elremex.Sdml.IAttribute
	{
		#region Constructor, domain class Id

		/// <summary>
		/// The Domain Class Id for EntityAttribute.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0xc46410cd, 0x569f, 0x4837, 0x91, 0xb3, 0x32, 0x4a, 0x60, 0x75, 0xb5, 0xc2);

		/// <summary>
		/// Standard DomainModelElement constructor.
		/// </summary>
		/// <param name="store">Store where new element is created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set at construction time.</param>
		public EntityAttribute(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}
		/// <summary>
		/// Standard DomainModelElement constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set at construction time.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Partitioned DomainModelElements can never have a null partition set in the constructor.")]
		public EntityAttribute(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion // Constructor, domain class Id

		#region Domain Properties

		#region TypePropertyHandler

		/// <summary>
		/// DomainProperty ValueHandler for Type.
		/// </summary>
		internal sealed class TypePropertyHandler : DomainPropertyValueHandler<EntityAttribute, string>
		{
			#region Constructor, domain property Id

			private TypePropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Singleton ValueHandler instance.
			/// </summary>
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();

			/// <summary>
			/// The domain property id for Type.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough] get { return EntityAttribute.TypeDomainPropertyId; }
			}

			#endregion // Constructor, domain property Id

			/// <summary>
			/// Handler for Type.GetValue.
			/// </summary>
			/// <param name="element">Element with this property.</param>
			/// <returns>Current value of property for this element.</returns>
			public sealed override string GetValue(EntityAttribute element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.typePropertyStorage;
			}
			/// <summary>
			/// Handler for Type.SetValue.
			/// </summary>
			/// <param name="element">Element to set value on.</param>
			/// <param name="newValue">new value for property.</param>
			public sealed override void SetValue(EntityAttribute element, string newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				string oldValue = GetValue(element);
				// Setting an equal value raises no change events, so no undo record or
				// notification is created for it. This same guard applies in every handler below.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the field is written and ValueChanged runs after
					// it. Listeners depend on this order to see the old value first and the new
					// value second.
					ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion // TypePropertyHandler

		#region InitialValuePropertyHandler

		/// <summary>
		/// DomainProperty ValueHandler for InitialValue.
		/// </summary>
		internal sealed class InitialValuePropertyHandler : DomainPropertyValueHandler<EntityAttribute, string>
		{
			#region Constructor, domain property Id

			private InitialValuePropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Singleton ValueHandler instance.
			/// </summary>
			public static readonly InitialValuePropertyHandler Instance = new InitialValuePropertyHandler();

			/// <summary>
			/// The domain property id for InitialValue.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough] get { return EntityAttribute.InitialValueDomainPropertyId; }
			}

			#endregion // Constructor, domain property Id

			/// <summary>
			/// Handler for InitialValue.GetValue.
			/// </summary>
			/// <param name="element">Element with this property.</param>
			/// <returns>Current value of property for this element.</returns>
			public sealed override string GetValue(EntityAttribute element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.initialValuePropertyStorage;
			}
			/// <summary>
			/// Handler for InitialValue.SetValue.
			/// </summary>
			/// <param name="element">Element to set value on.</param>
			/// <param name="newValue">new value for property.</param>
			public sealed override void SetValue(EntityAttribute element, string newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.initialValuePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion // InitialValuePropertyHandler

		#region AllowNullPropertyHandler

		/// <summary>
		/// DomainProperty ValueHandler for AllowNull.
		/// </summary>
		internal sealed class AllowNullPropertyHandler : DomainPropertyValueHandler<EntityAttribute, bool>
		{
			#region Constructor, domain property Id

			private AllowNullPropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Singleton ValueHandler instance.
			/// </summary>
			public static readonly AllowNullPropertyHandler Instance = new AllowNullPropertyHandler();

			/// <summary>
			/// The domain property id for AllowNull.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough] get { return EntityAttribute.AllowNullDomainPropertyId; }
			}

			#endregion // Constructor, domain property Id

			/// <summary>
			/// Handler for AllowNull.GetValue.
			/// </summary>
			/// <param name="element">Element with this property.</param>
			/// <returns>Current value of property for this element.</returns>
			public sealed override bool GetValue(EntityAttribute element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.allowNullPropertyStorage;
			}
			/// <summary>
			/// Handler for AllowNull.SetValue.
			/// </summary>
			/// <param name="element">Element to set value on.</param>
			/// <param name="newValue">new value for property.</param>
			public sealed override void SetValue(EntityAttribute element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.allowNullPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Called by DomainPropertyValueHandler after the new value is set on the instance. This method calls the
			/// Invalidate method of all the shapes that are associated with the entity owning this 
			/// EntityAttribute.
			/// </summary>
			protected override void OnValueChanged(EntityAttribute element, bool oldValue, bool newValue)
			{
				// Invalidate all presentation shapes associated with the owning entity
				foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(element.DomainEntity))
				{
					ShapeElement shape = pel as ShapeElement;
					if (shape != null) // This can happen if another DSL has attached presentation to this element.
					{
						shape.Invalidate();
					}
				}

				// The shapes are invalidated before the base handler is notified.
				base.OnValueChanged(element, oldValue, newValue);
			}
		}

		#endregion // AllowNullPropertyHandler

		#region MaxLengthPropertyHandler

		/// <summary>
		/// DomainProperty ValueHandler for MaxLength.
		/// </summary>
		internal sealed class MaxLengthPropertyHandler : DomainPropertyValueHandler<EntityAttribute, int>
		{
			#region Constructor, domain property Id

			private MaxLengthPropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Singleton ValueHandler instance.
			/// </summary>
			public static readonly MaxLengthPropertyHandler Instance = new MaxLengthPropertyHandler();

			/// <summary>
			/// The domain property id for MaxLength.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough] get { return EntityAttribute.MaxLengthDomainPropertyId; }
			}

			#endregion // Constructor, domain property Id

			/// <summary>
			/// Handler for MaxLength.GetValue.
			/// </summary>
			/// <param name="element">Element with this property.</param>
			/// <returns>Current value of property for this element.</returns>
			public sealed override int GetValue(EntityAttribute element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.maxLengthPropertyStorage;
			}
			/// <summary>
			/// Handler for MaxLength.SetValue.
			/// </summary>
			/// <param name="element">Element to set value on.</param>
			/// <param name="newValue">new value for property.</param>
			public sealed override void SetValue(EntityAttribute element, int newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				int oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.maxLengthPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion // MaxLengthPropertyHandler

		#region UniquePropertyHandler

		/// <summary>
		/// DomainProperty ValueHandler for Unique.
		/// </summary>
		internal sealed class UniquePropertyHandler : DomainPropertyValueHandler<EntityAttribute, bool>
		{
			#region Constructor, domain property Id

			private UniquePropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Singleton ValueHandler instance.
			/// </summary>
			public static readonly UniquePropertyHandler Instance = new UniquePropertyHandler();

			/// <summary>
			/// The domain property id for Unique.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough] get { return EntityAttribute.UniqueDomainPropertyId; }
			}

			#endregion // Constructor, domain property Id

			/// <summary>
			/// Handler for Unique.GetValue.
			/// </summary>
			/// <param name="element">Element with this property.</param>
			/// <returns>Current value of property for this element.</returns>
			public sealed override bool GetValue(EntityAttribute element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.uniquePropertyStorage;
			}
			/// <summary>
			/// Handler for Unique.SetValue.
			/// </summary>
			/// <param name="element">Element to set value on.</param>
			/// <param name="newValue">new value for property.</param>
			public sealed override void SetValue(EntityAttribute element, bool newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.uniquePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Called by DomainPropertyValueHandler after the new value is set on the instance. This method calls the
			/// Invalidate method of all the shapes that are associated with the entity owning this 
			/// EntityAttribute.
			/// </summary>
			protected override void OnValueChanged(EntityAttribute element, bool oldValue, bool newValue)
			{
				// Invalidate all presentation shapes associated with the owning entity
				foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(element.DomainEntity))
				{
					ShapeElement shape = pel as ShapeElement;
					if (shape != null) // This can happen if another DSL has attached presentation to this element.
					{
						shape.Invalidate();
					}
				}

				base.OnValueChanged(element, oldValue, newValue);
			}
		}

		#endregion // UniquePropertyHandler

		#region NameAndTypePropertyHandler

		/// <summary>
		/// DomainProperty ValueHandler for NameAndType.
		/// </summary>
		internal sealed class NameAndTypePropertyHandler : DomainPropertyValueHandler<EntityAttribute, string>
		{
			#region Constructor, domain property Id

			private NameAndTypePropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Singleton ValueHandler instance.
			/// </summary>
			public static readonly NameAndTypePropertyHandler Instance = new NameAndTypePropertyHandler();

			/// <summary>
			/// The domain property id for NameAndType.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough] get { return EntityAttribute.NameAndTypeDomainPropertyId; }
			}

			#endregion // Constructor, domain property Id

			/// <summary>
			/// Handler for NameAndType.GetValue.
			/// </summary>
			/// <param name="element">Element with this property.</param>
			/// <returns>Current value of property for this element.</returns>
			public sealed override string GetValue(EntityAttribute element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetNameAndTypeValue();
			}
			/// <summary>
			/// Handler for NameAndType.SetValue.
			/// </summary>
			/// <param name="element">Element to set value on.</param>
			/// <param name="newValue">new value for property.</param>
			public sealed override void SetValue(EntityAttribute element, string newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// The composite value is computed, not stored. The old value is rebuilt from Name
				// and Type, so the comparison is against the "name : type" form.
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// The parsed name and type may differ from newValue, since the split trims and
					// drops extra segments. That is why ValueChanged below re-reads the composed
					// value instead of passing newValue on.
					element.SetNameAndTypeValue(newValue);
					// Reports the value as recomposed from Name and Type. For input " a:b " the
					// listeners see "a : b", not the raw text.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}
		}

		#endregion // NameAndTypePropertyHandler

		/// <summary>
		/// Type domain property Id.
		/// </summary>
		public static readonly Guid TypeDomainPropertyId = new Guid(0xf91eea01, 0x1a1d, 0x4752, 0x8f, 0x0c, 0xfb, 0x67, 0x83, 0x33, 0x5d, 0xd7);
		/// <summary>
		/// DomainProperty Type.
		/// The type of the attribute. Possible values are string, char, byte, sbyte, short, 
		/// ushort, int, uint, long, ulong, decimal, float, double, DateTime, guid or any enumerations.
		/// </summary>
		[DomainObjectId("f91eea01-1a1d-4752-8f0c-fb6783335dd7")]
		[DslDesign::DisplayNameResource("Elremex.Sdml.EntityAttribute/Type.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DslDesign::DescriptionResource("Elremex.Sdml.EntityAttribute/Type.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[TypeConverter(typeof(TypesProviderConverter))]
		[DefaultValueAttribute("string")]
		public string Type
		{
			[System.Diagnostics.DebuggerStepThrough] get { return this.typePropertyStorage; }
			[System.Diagnostics.DebuggerStepThrough] set { TypePropertyHandler.Instance.SetValue(this, value); }
		}
		/// <summary>
		/// The initial value matches DefaultValueAttribute("string"). If the two drift apart, the
		/// designer shows a default that a new element does not actually have.
		/// </summary>
		private string typePropertyStorage = "string";
		/// <summary>
		/// InitialValue domain property Id.
		/// </summary>
		public static readonly Guid InitialValueDomainPropertyId = new Guid(0x1128c78c, 0x9461, 0x4023, 0x8c, 0xe1, 0xbc, 0x7d, 0xa2, 0x75, 0xaa, 0x68);
		/// <summary>
		/// DomainProperty InitialValue.
		/// The initial value of the attribute.
		/// </summary>
		[DomainObjectId("1128c78c-9461-4023-8ce1-bc7da275aa68")]
		[DslDesign::DisplayNameResource("Elremex.Sdml.EntityAttribute/InitialValue.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DslDesign::DescriptionResource("Elremex.Sdml.EntityAttribute/InitialValue.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute("")]
		public string InitialValue
		{
			[System.Diagnostics.DebuggerStepThrough] get { return this.initialValuePropertyStorage; }
			[System.Diagnostics.DebuggerStepThrough] set { InitialValuePropertyHandler.Instance.SetValue(this, value); }
		}
		private string initialValuePropertyStorage = string.Empty;
		/// <summary>
		/// AllowNull domain property Id.
		/// </summary>
		public static readonly Guid AllowNullDomainPropertyId = new Guid(0xbcd3cdea, 0x6157, 0x458e, 0xa3, 0x24, 0x2c, 0xf2, 0x79, 0xce, 0xf6, 0xda);
		/// <summary>
		/// DomainProperty AllowNull.
		/// Indicates if the attribute can accept null value.
		/// </summary>
		[DomainObjectId("bcd3cdea-6157-458e-a324-2cf279cef6da")]
		[DslDesign::DisplayNameResource("Elremex.Sdml.EntityAttribute/AllowNull.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DslDesign::DescriptionResource("Elremex.Sdml.EntityAttribute/AllowNull.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute(true)]
		public bool AllowNull
		{
			[System.Diagnostics.DebuggerStepThrough] get { return this.allowNullPropertyStorage; }
			[System.Diagnostics.DebuggerStepThrough] set { AllowNullPropertyHandler.Instance.SetValue(this, value); }
		}
		private bool allowNullPropertyStorage = true;
		/// <summary>
		/// MaxLength domain property Id.
		/// </summary>
		public static readonly Guid MaxLengthDomainPropertyId = new Guid(0xa0165469, 0xa3f6, 0x4343, 0xbb, 0x6a, 0x9a, 0x76, 0xe3, 0x46, 0xec, 0x2e);
		/// <summary>
		/// DomainProperty MaxLength.
		/// The maximum length accepted by the attribute.
		/// </summary>
		[DomainObjectId("a0165469-a3f6-4343-bb6a-9a76e346ec2e")]
		[DslDesign::DisplayNameResource("Elremex.Sdml.EntityAttribute/MaxLength.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DslDesign::DescriptionResource("Elremex.Sdml.EntityAttribute/MaxLength.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute(-1)]
		public int MaxLength
		{
			[System.Diagnostics.DebuggerStepThrough] get { return this.maxLengthPropertyStorage; }
			[System.Diagnostics.DebuggerStepThrough] set { MaxLengthPropertyHandler.Instance.SetValue(this, value); }
		}
		/// <summary>
		/// -1 is the default, matching the attribute above. Nothing in this class gives it any
		/// meaning or restricts the range.
		/// </summary>
		private int maxLengthPropertyStorage = -1;
		/// <summary>
		/// Unique domain property Id.
		/// </summary>
		public static readonly Guid UniqueDomainPropertyId = new Guid(0x12568041, 0x9596, 0x4453, 0x8f, 0xa7, 0xd2, 0xf9, 0xb8, 0xb5, 0x97, 0x61);
		/// <summary>
		/// DomainProperty Unique.
		/// Indicates if the attribute must be unique among all entities in the Domain Model.
		/// </summary>
		[DomainObjectId("12568041-9596-4453-8fa7-d2f9b8b59761")]
		[DslDesign::DisplayNameResource("Elremex.Sdml.EntityAttribute/Unique.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DslDesign::DescriptionResource("Elremex.Sdml.EntityAttribute/Unique.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		public bool Unique
		{
			[System.Diagnostics.DebuggerStepThrough] get { return this.uniquePropertyStorage; }
			[System.Diagnostics.DebuggerStepThrough] set { UniquePropertyHandler.Instance.SetValue(this, value); }
		}
		/// <summary>
		/// There is no DefaultValueAttribute, so this field starts as false by the language rule.
		/// </summary>
		private bool uniquePropertyStorage;
		/// <summary>
		/// NameAndType domain property Id.
		/// </summary>
		public static readonly Guid NameAndTypeDomainPropertyId = new Guid(0x9dbc07c0, 0x6977, 0x4524, 0xb8, 0x69, 0x12, 0xc8, 0x2f, 0x78, 0x5d, 0x73);
		/// <summary>
		/// DomainProperty NameAndType.
		/// </summary>
		[DomainObjectId("9dbc07c0-6977-4524-b869-12c82f785d73")]
		[DslDesign::DisplayNameResource("Elremex.Sdml.EntityAttribute/NameAndType.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DslDesign::DescriptionResource("Elremex.Sdml.EntityAttribute/NameAndType.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.CustomStorage)]
		[Browsable(false)]
		public string NameAndType
		{
			[System.Diagnostics.DebuggerStepThrough] get { return NameAndTypePropertyHandler.Instance.GetValue(this); }
			[System.Diagnostics.DebuggerStepThrough] set { NameAndTypePropertyHandler.Instance.SetValue(this, value); }
		}

		#endregion // Domain Properties
		#region Association navigation properties

		/// <summary>
		/// Gets or sets the related DomainEntity instance for the EntityHasAttributes domain relationship with this EntityAttribute.
		/// </summary>
		public virtual global::Elremex.Sdml.DomainEntity DomainEntity
		{
			[DebuggerStepThrough]
			get
			{
				// Returns null when the attribute is not linked through EntityHasAttributes.
				// Members here that dereference DomainEntity will then throw.
				return DomainRoleInfo.GetLinkedElement(this, global::Elremex.Sdml.EntityHasAttributes.AttributeDomainRoleId) as global::Elremex.Sdml.DomainEntity;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::Elremex.Sdml.EntityHasAttributes.AttributeDomainRoleId, value);
			}
		}

		#endregion // Association navigation properties

		#region Link Properties

		/// <summary>
		/// Link property DataColumn; associated link: EntityHasAttributes.
		/// </summary>
		public global::System.Data.DataColumn DataColumn
		{
			get
			{
			
				// Loads the model's data set before the weak reference is read, presumably so the
				// column target is assigned and alive by then. This dereferences DomainEntity and
				// its DomainModel with no null check, so reading DataColumn on an attribute not
				// yet linked to an entity throws NullReferenceException.
				this.DomainEntity.DomainModel.LoadDataSet();
				// If the setter was never called, _ColumnReference is still null and this line
				// throws NullReferenceException. If the column has been collected since it was
				// set, Target is null and so is the result.
				return (global::System.Data.DataColumn)_ColumnReference.Target;
			}
			// Holds the column only weakly, so this attribute does not keep the DataColumn alive.
			// A value stored here can vanish after any garbage collection unless something else
			// references the column.
			set {  _ColumnReference = new WeakReference(value); }
				
		}
		/// <summary>
		/// Null until the DataColumn setter runs.
		/// </summary>
		private WeakReference _ColumnReference = null;

		#endregion // Link Properties

		#region Method: GetNameAndTypeValue()

		public string GetNameAndTypeValue()
		{
			// Builds the label shown for the attribute. A Name of " Id " with Type "int" gives "Id
			// : int". A null Name or Type throws NullReferenceException.
			return Name.Trim() + " : " + Type.Trim();
		}

		#endregion // GetNameAndTypeValue

		#region Method: SetNameAndTypeValue()

		public void SetNameAndTypeValue(string newValue)
		{
			// Splitting on ':' means a name or type that itself contains a colon is cut apart; for
			// "Id : int : x" only "Id" and "int" are used and the rest is dropped. A null newValue
			// throws NullReferenceException here.
			string[] nameTypePair = newValue.Split(':');

			// Split always returns at least one element, so this branch always runs. An input with
			// no colon, such as "Code", only renames the attribute and leaves Type unchanged.
			if(nameTypePair.Length > 0)
				Name = nameTypePair[0].Trim();

			// Type is assigned only when a colon was present. "Code :" sets Type to the empty
			// string, which ValidateType will then report as an unknown type.
			if(nameTypePair.Length > 1)
				Type = nameTypePair[1].Trim();
			
		}

		#endregion // SetNameAndTypeValue

		#region Validation Methods
		[ValidationMethod(ValidationCategories.Save | ValidationCategories.Open | ValidationCategories.Menu)]
		private void ValidateName(ValidationContext context)
		{
			// The comparison ignores case, so "type", "TYPE" and "Type" are all rejected. A null
			// Name compares as unequal and passes this check.
			if(string.Compare("Type", this.Name, true) == 0)
			{
				context.LogError(
					Sdml.Resources.SR.AttributeNameCannotBeType,
				"SDML05", this);
			}
		}

		[ValidationMethod(ValidationCategories.Save | ValidationCategories.Open | ValidationCategories.Menu)]
		private void ValidateType(ValidationContext context)
		{
			// Uses exact, case-sensitive membership in the allowed types for the store. "Int" is
			// therefore flagged when only "int" is allowed. This logs a warning rather than an
			// error, so a save is not blocked.
			if(!TypesProviderConverter
				.GetAllowedTypes(this.Store)
				.Contains(this.Type))
			{
				context.LogWarning(
					string.Format(CultureInfo.CurrentCulture, Sdml.Resources.SR.InvalidType, this.Type),
					"SDML08", this);
			}
		}

		/// <summary>
		/// Determines if the attribute refers to an enumeration.
		/// </summary>
		public bool IsEnumType
		{ 
			get {
				// Scans every DomainEnum in the partition and matches by exact name each time the
				// property is read. The cost grows with the number of enums, and a renamed enum no
				// longer matches existing attributes.
				return this.Partition.ElementDirectory.FindElements<global::Elremex.Sdml.DomainEnum>()
					.FirstOrDefault(e=>e.Name == this.Type) != null;
			}
		}		

		#endregion
	}
	#endregion // EntityAttribute

	#region EnumValue

	/// <summary>
	/// DomainClass EnumValue.
	/// A value of an enum type.
	/// </summary>
	[CLSCompliant(true)]
	[DslDesign::DisplayNameResource("Elremex.Sdml.EnumValue.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DslDesign::DescriptionResource("Elremex.Sdml.EnumValue.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[ValidationState(ValidationState.Enabled)]
	[DomainObjectId("8aa856d8-f81d-4a56-a935-126d17fe6c3c")]
	public class EnumValue : DomainModelElement
	{
		#region Constructor, domain class Id

		/// <summary>
		/// The Domain Class Id for EnumValue.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x8aa856d8, 0xf81d, 0x4a56, 0xa9, 0x35, 0x12, 0x6d, 0x17, 0xfe, 0x6c, 0x3c);

		/// <summary>
		/// Standard DomainModelElement constructor.
		/// </summary>
		/// <param name="store">Store where new element is created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set at construction time.</param>
		public EnumValue(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}
		/// <summary>
		/// Standard DomainModelElement constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set at construction time.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Partitioned DomainModelElements can never have a null partition set in the constructor.")]
		public EnumValue(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion // Constructor, domain class Id

		#region Domain Properties

		#region UnderlyingValuePropertyHandler

		/// <summary>
		/// DomainProperty ValueHandler for UnderlyingValue.
		/// </summary>
		internal sealed class UnderlyingValuePropertyHandler : DomainPropertyValueHandler<EnumValue, string>
		{
			#region Constructor, domain property Id

			private UnderlyingValuePropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Singleton ValueHandler instance.
			/// </summary>
			public static readonly UnderlyingValuePropertyHandler Instance = new UnderlyingValuePropertyHandler();

			/// <summary>
			/// The domain property id for UnderlyingValue.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough] get { return EnumValue.UnderlyingValueDomainPropertyId; }
			}

			#endregion // Constructor, domain property Id

			/// <summary>
			/// Handler for UnderlyingValue.GetValue.
			/// </summary>
			/// <param name="element">Element with this property.</param>
			/// <returns>Current value of property for this element.</returns>
			public sealed override string GetValue(EnumValue element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.underlyingValuePropertyStorage;
			}
			/// <summary>
			/// Handler for UnderlyingValue.SetValue.
			/// </summary>
			/// <param name="element">Element to set value on.</param>
			/// <param name="newValue">new value for property.</param>
			public sealed override void SetValue(EnumValue element, string newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.underlyingValuePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion // UnderlyingValuePropertyHandler

		#region NameAndUnderlyingValuePropertyHandler

		/// <summary>
		/// DomainProperty ValueHandler for NameAndUnderlyingValue.
		/// </summary>
		internal sealed class NameAndUnderlyingValuePropertyHandler : DomainPropertyValueHandler<EnumValue, string>
		{
			#region Constructor, domain property Id

			private NameAndUnderlyingValuePropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// Singleton ValueHandler instance.
			/// </summary>
			public static readonly NameAndUnderlyingValuePropertyHandler Instance = new NameAndUnderlyingValuePropertyHandler();

			/// <summary>
			/// The domain property id for NameAndUnderlyingValue.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough] get { return EnumValue.NameAndUnderlyingValueDomainPropertyId; }
			}

			#endregion // Constructor, domain property Id

			/// <summary>
			/// Handler for NameAndUnderlyingValue.GetValue.
			/// </summary>
			/// <param name="element">Element with this property.</param>
			/// <returns>Current value of property for this element.</returns>
			public sealed override string GetValue(EnumValue element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetNameAndUnderlyingValueValue();
			}
			/// <summary>
			/// Handler for NameAndUnderlyingValue.SetValue.
			/// </summary>
			/// <param name="element">Element to set value on.</param>
			/// <param name="newValue">new value for property.</param>
			public sealed override void SetValue(EnumValue element, string newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// The stored parts may not match newValue after trimming and truncation, so
					// the value reported next is read back from the element.
					element.SetNameAndUnderlyingValueValue(newValue);
					// Listeners receive the recomposed "name = value" text rather than the raw
					// input.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}
		}

		#endregion // NameAndUnderlyingValuePropertyHandler

		/// <summary>
		/// UnderlyingValue domain property Id.
		/// </summary>
		public static readonly Guid UnderlyingValueDomainPropertyId = new Guid(0xf3b76ebe, 0xb23e, 0x4b83, 0x97, 0x9d, 0xb5, 0x03, 0xac, 0x14, 0x38, 0xb3);
		/// <summary>
		/// DomainProperty UnderlyingValue.
		/// The underlying value of the enum value.
		/// </summary>
		[DomainObjectId("f3b76ebe-b23e-4b83-979d-b503ac1438b3")]
		[DslDesign::DisplayNameResource("Elremex.Sdml.EnumValue/UnderlyingValue.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DslDesign::DescriptionResource("Elremex.Sdml.EnumValue/UnderlyingValue.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DefaultValueAttribute("")]
		public string UnderlyingValue
		{
			[System.Diagnostics.DebuggerStepThrough] get { return this.underlyingValuePropertyStorage; }
			[System.Diagnostics.DebuggerStepThrough] set { UnderlyingValuePropertyHandler.Instance.SetValue(this, value); }
		}
		/// <summary>
		/// Starts empty, so a freshly created enum value fails ValidateUnderlyingValue until a
		/// value is given.
		/// </summary>
		private string underlyingValuePropertyStorage = string.Empty;
		/// <summary>
		/// NameAndUnderlyingValue domain property Id.
		/// </summary>
		public static readonly Guid NameAndUnderlyingValueDomainPropertyId = new Guid(0xc5b16d89, 0x5f69, 0x49a9, 0xb5, 0x15, 0x0b, 0x1f, 0xb3, 0xe7, 0xb6, 0x99);
		/// <summary>
		/// DomainProperty NameAndUnderlyingValue.
		/// </summary>
		[DomainObjectId("c5b16d89-5f69-49a9-b515-0b1fb3e7b699")]
		[DslDesign::DisplayNameResource("Elremex.Sdml.EnumValue/NameAndUnderlyingValue.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DslDesign::DescriptionResource("Elremex.Sdml.EnumValue/NameAndUnderlyingValue.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.CustomStorage)]
		[Browsable(false)]
		public string NameAndUnderlyingValue
		{
			[System.Diagnostics.DebuggerStepThrough] get { return NameAndUnderlyingValuePropertyHandler.Instance.GetValue(this); }
			[System.Diagnostics.DebuggerStepThrough] set { NameAndUnderlyingValuePropertyHandler.Instance.SetValue(this, value); }
		}

		#endregion // Domain Properties
		#region Association navigation properties

		/// <summary>
		/// Gets or sets the related DomainEnum instance for the DomainEnumHasValues domain relationship with this EnumValue.
		/// </summary>
		public virtual global::Elremex.Sdml.DomainEnum DomainEnum
		{
			[DebuggerStepThrough]
			get
			{
				// Returns null for an unlinked value, which makes the validation below throw
				// NullReferenceException.
				return DomainRoleInfo.GetLinkedElement(this, global::Elremex.Sdml.DomainEnumHasValues.EnumValueDomainRoleId) as global::Elremex.Sdml.DomainEnum;
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::Elremex.Sdml.DomainEnumHasValues.EnumValueDomainRoleId, value);
			}
		}

		#endregion // Association navigation properties

		#region Method: GetNameAndUnderlyingValueValue()

		public string GetNameAndUnderlyingValueValue()
		{
			// Builds the label for the enum value. Name "Red" with UnderlyingValue " 2 " gives
			// "Red = 2".
			return Name.Trim() + " = " + UnderlyingValue.Trim();
		}

		#endregion // GetNameAndUnderlyingValueValue

		#region Method: SetNameAndUnderlyingValueValue()

		public void SetNameAndUnderlyingValueValue(string newValue)
		{
			// A name or value containing '=' is truncated; for "A = 1 = 2" only "A" and "1" are
			// used. A null newValue throws NullReferenceException.
			string[] nameUnderlyingValuePair = newValue.Split('=');

			// Always true, because Split returns at least one element. Input without '=' only
			// renames the value.
			if(nameUnderlyingValuePair.Length > 0)
				Name = nameUnderlyingValuePair[0].Trim();

			// "A =" sets UnderlyingValue to empty, which ValidateUnderlyingValue reports as error
			// SDML12.
			if(nameUnderlyingValuePair.Length > 1)
				UnderlyingValue = nameUnderlyingValuePair[1].Trim();
			
		}

		#endregion // SetNameAndUnderlyingValueValue

		#region Validation Methods

		[ValidationMethod(ValidationCategories.Save | ValidationCategories.Open | ValidationCategories.Menu)]
		private void ValidateUnderlyingValue(ValidationContext context)
		{
			// Empty value
			if (String.IsNullOrEmpty(this.UnderlyingValue))
			{
				// This reads DomainEnum.Name, so an EnumValue that is not linked to an enum throws
				// during validation instead of logging the error.
				context.LogError(string.Format(CultureInfo.CurrentCulture, 
					Resources.SR.UnderlyingValueCannotBeEmpty, 
					this.DomainEnum.Name, 
					this.Name), 
					"SDML12", this);

				// Stops here so that an empty value is reported once, as SDML12, and is not also
				// reported as an unconvertible value under SDML13.
				return; // to avoid checking type when the value is empty
			}

			// if the enum derives from an integral type check that the value can be converted to it
			if (Array.IndexOf(EnumTypesProviderConverter.IntegralTypes, this.DomainEnum.UnderlyingType) >= 0)
			{
				// Conversion is used purely as a test and its result is discarded. A value out of
				// range for the target type, such as "300" for a byte, makes ToType throw, and
				// that is logged as SDML13 with the exception message.
				try
				{
					((IConvertible)this.UnderlyingValue).ToType(TypesProvider.GetType(this.DomainEnum).DataType, CultureInfo.InvariantCulture);
				}
				catch (Exception ex)
				{
					context.LogError(string.Format(CultureInfo.CurrentCulture, 
						Resources.SR.UnderlyingValueCannotBeConvertedToUnderlyingType, 
						this.UnderlyingValue,
						this.DomainEnum.UnderlyingType,
						ex.Message),
						"SDML13", this);
				}
			}
		}

		#endregion
	}
	#endregion // EnumValue
}
