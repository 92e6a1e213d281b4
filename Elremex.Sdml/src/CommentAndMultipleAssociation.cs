/*
 * Defines two model elements that keep their data in a Visual Studio modeling Store rather than in
 * ordinary fields. Relationships are stored as links: Comment reaches its owning DomainModel
 * through DomainModelHasComments and its commented elements through CommentReferencesSubjects.
 * MultipleAssociation reaches its entities through MultipleAssociationRole and its association
 * class through AssociationEntityRelationship. The only plain value, Comment.Text, is read
 * straight from a private field, but every write goes through TextPropertyHandler, so the store is
 * told about each change.
 */
using System;
using Microsoft.VisualStudio.Modeling.Design;

namespace Elremex.Sdml
{
	/// <summary>
	/// Comment attached to domain elements.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Elremex.Sdml.Comment.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Elremex.Sdml.Comment.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("bef29071-97ab-4aed-b684-533e34cfc74a")]
	public class Comment : global::Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor
		/// <summary>
		/// Creates new Comment instance in the given store.
		/// </summary>
		public Comment(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : this((store != null) ? store.DefaultPartition : null, propertyAssignments) {}
		/// <summary>
		/// Creates new Comment instance in the given partition.
		/// </summary>
		public Comment(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) {}
		#endregion // Constructor
		#region DomainModel
		/// <summary>
		/// The element at the other end of the DomainModelHasComments link, where this comment
		/// plays the Comment role.
		/// </summary>
		public virtual global::Elremex.Sdml.DomainModel DomainModel
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The "as" cast gives null instead of throwing, both when no link exists and when
				// the linked element is not a DomainModel.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Elremex.Sdml.DomainModelHasComments.CommentDomainRoleId) as global::Elremex.Sdml.DomainModel;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The write is a link change in the store, not a field assignment, so it follows
				// the store's rules for changes, including running inside a transaction.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Elremex.Sdml.DomainModelHasComments.CommentDomainRoleId, value);
			}
		}
		#endregion // DomainModel
		#region Subjects
		/// <summary>
		/// Holds the domain elements this comment refers to; adding or removing items creates or
		/// deletes CommentReferencesSubjects links.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainElement> Subjects
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A new collection object is built on every read, but each one reads the same
				// links, so all copies show the same contents.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainElement>(this, global::Elremex.Sdml.CommentReferencesSubjects.CommentDomainRoleId);
			}
		}
		#endregion // Subjects
		#region Domain Model Reflection
		#region Domain Class Id
		/// <summary>
		/// Domain Class Id for Elremex.Sdml.Comment.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xbef29071, 0x97ab, 0x4aed, 0xb6, 0x84, 0x53, 0x3e, 0x34, 0xcf, 0xc7, 0x4a);
		#endregion // Domain Class Id
		#region Text
		/// <summary>
		/// DomainProperty Id for Text.
		/// </summary>
		public static readonly global::System.Guid TextDomainPropertyId = new global::System.Guid(0x6f6234e2, 0xf099, 0x4af9, 0xb9, 0x2e, 0x0f, 0x45, 0x25, 0x88, 0x21, 0x5d);
		#region TextPropertyHandler
		/// <summary>
		/// The one place that writes textPropertyStorage after construction, found by the store
		/// through the property's GUID.
		/// </summary>
		internal sealed class TextPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Elremex.Sdml.Comment, string>
		{
			#region Constructor
			/// <summary>
			/// A private constructor, so Instance is the only handler object.
			/// </summary>
			private TextPropertyHandler()
			{
			}
			#endregion // Constructor
			#region Properties
			/// <summary>
			/// Ties the handler to the Text property's GUID, the same one given in the
			/// DomainObjectIdAttribute on Text.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return TextDomainPropertyId; }
			}
			#endregion // Properties
			#region Value Access
			/// <summary>
			/// Get value of TextDomainPropertyId
			/// </summary>
			/// <param name="element">Comment instance to be accessed.</param>
			/// <returns>Comment.Text value stored in the <paramref name="element"/> property storage.</returns>
			/// <exception cref="ArgumentNullException"><paramref name="element"/> is null.</exception>
			public sealed override string GetValue(global::Elremex.Sdml.Comment element)
			{
				// A null element is rejected before any field access; SetValue makes the same
				// check, and then calls this method.
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.textPropertyStorage;
			}
			/// <summary>
			/// Set value of TextDomainPropertyId
			/// </summary>
			/// <param name="element">Comment instance to be accessed.</param>
			/// <param name="newValue">Value to set.</param>
			/// <exception cref="ArgumentNullException"><paramref name="element"/> is null.</exception>
			public sealed override void SetValue(global::Elremex.Sdml.Comment element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The old value is read first so the change can be reported with both values.
				string oldValue = GetValue(element);
				// Strings are compared by value, so no change is raised for an equal value. For
				// example, setting "a" when "a" is already stored raises no Changing or Changed
				// event.
				if (newValue != oldValue)
				{
					// Changing is raised while the field still holds the old value, and Changed is
					// raised only after the write, so handlers on each side see a consistent
					// state.
					ValueChanging(element, oldValue, newValue);
					element.textPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			/// <summary>
			/// Provides a static instance of the TextPropertyHandler class.
			/// </summary>
			public static readonly TextPropertyHandler Instance = new TextPropertyHandler();
			#endregion // Value Access
		}
		#endregion // TextPropertyHandler
		#region Property
		/// <summary>
		/// Holds value of Text property.
		/// </summary>
		private string textPropertyStorage = string.Empty;
		/// <summary>
		/// DomainProperty Text
		/// Property.
		/// </summary>
		[global::System.ComponentModel.DefaultValueAttribute("")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Elremex.Sdml.Comment/Text.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("6f6234e2-f099-4af9-b92e-0f452588215d")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Elremex.Sdml.Comment/Text.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		public string Text
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the field directly, without the handler; the result is the same as
				// TextPropertyHandler.Instance.GetValue(this).
				return this.textPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes must go through the handler rather than to the field, or the store gets
				// no change notification.
				TextPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion // Text Domain Property
		#endregion // Text
		#endregion // Domain Model Reflection
	}
}
namespace Elremex.Sdml
{
	/// <summary>
	/// Association between several domain entities.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Elremex.Sdml.MultipleAssociation.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("4202c023-5be6-425f-b643-1f0903e1dff0")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Elremex.Sdml.MultipleAssociation.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	public class MultipleAssociation : global::Elremex.Sdml.DomainElement
	{
		#region Constructor
		/// <summary>
		/// Creates new MultipleAssociation instance in the given store.
		/// </summary>
		public MultipleAssociation(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : this((store != null) ? store.DefaultPartition : null, propertyAssignments) {}
		/// <summary>
		/// Creates new MultipleAssociation instance in the given partition.
		/// </summary>
		public MultipleAssociation(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) {}
		#endregion // Constructor
		#region Types
		/// <summary>
		/// The DomainEntity elements that take part in this association, reached through
		/// MultipleAssociationRole links where this element plays the MultipleAssociation role.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity> Types
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Like Subjects, this builds a new collection over the links on every read, and
				// changing it creates or removes links.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity>(this, global::Elremex.Sdml.MultipleAssociationRole.MultipleAssociationDomainRoleId);
			}
		}
		#endregion // Types
		#region AssociationClass
		/// <summary>
		/// The single entity linked through AssociationEntityRelationship.
		/// </summary>
		public virtual global::Elremex.Sdml.DomainEntity AssociationClass
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns null when no link exists or when the linked element is not a
				// DomainEntity.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Elremex.Sdml.AssociationEntityRelationship.MultipleAssociationDomainRoleId) as global::Elremex.Sdml.DomainEntity;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Assignment goes through the store's role API, so it replaces the relationship
				// link instead of setting a field.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Elremex.Sdml.AssociationEntityRelationship.MultipleAssociationDomainRoleId, value);
			}
		}
		#endregion // AssociationClass
		#region Domain Model Reflection
		/// <summary>
		/// DomainClass Id for Elremex.Sdml.MultipleAssociation.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x4202c023, 0x5be6, 0x425f, 0xb6, 0x43, 0x1f, 0x9, 0x3, 0xe1, 0xdf, 0xf0);
		#endregion // Domain Model Reflection
	}
}
