using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using DslDesign = Microsoft.VisualStudio.Modeling.Design;

namespace Elremex.Sdml
{
	#region DomainModel class

	/// <summary>
	/// DomainClass DomainModel: the root of a model, holding its elements and comments.
	/// </summary>
	[CLSCompliant(true)]
	[DslDesign::DisplayNameResource("Elremex.Sdml.DomainModel.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("0d6b3f8a-71c2-4e95-a3d8-4b1e9f6c2a07")]
	public partial class DomainModel : NamedElement
	{
		#region Constructor, domain class Id

		/// <summary>
		/// DomainModel domain class Id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x0d6b3f8a, 0x71c2, 0x4e95, 0xa3, 0xd8, 0x4b, 0x1e, 0x9f, 0x6c, 0x2a, 0x07);

		/// <summary>
		/// Constructor.
		/// </summary>
		public DomainModel(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public DomainModel(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Namespace domain property

		/// <summary>
		/// Namespace domain property Id.
		/// </summary>
		public static readonly Guid NamespaceDomainPropertyId = new Guid(0x2f4a6c8e, 0x1b3d, 0x4f57, 0x96, 0xa8, 0xc0, 0xe2, 0x14, 0x36, 0x58, 0x7a);

		/// <summary>
		/// Storage for Namespace.
		/// </summary>
		private string namespacePropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the namespace of the code made from the model.
		/// </summary>
		[DslDesign::DisplayNameResource("Elremex.Sdml.DomainModel/Namespace.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("2f4a6c8e-1b3d-4f57-96a8-c0e21436587a")]
		public string Namespace
		{
			[DebuggerStepThrough]
			get { return namespacePropertyStorage; }
			[DebuggerStepThrough]
			set { NamespacePropertyHandler.Instance.SetValue(this, value); }
		}

		/// <summary>
		/// Value handler for the DomainModel.Namespace domain property.
		/// </summary>
		internal sealed partial class NamespacePropertyHandler : DomainPropertyValueHandler<DomainModel, string>
		{
			/// <summary>
			/// The one instance, which every write of Namespace goes through.
			/// </summary>
			public static readonly NamespacePropertyHandler Instance = new NamespacePropertyHandler();

			private NamespacePropertyHandler()
			{
			}

			public override sealed Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return NamespaceDomainPropertyId; }
			}

			public override sealed string GetValue(DomainModel element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.namespacePropertyStorage;
			}

			public override sealed void SetValue(DomainModel element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.namespacePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

		#region Roles

		/// <summary>
		/// The entities, enums and multiple associations of the model, through DomainModelHasElements.
		/// </summary>
		public virtual LinkedElementCollection<DomainElement> Elements
		{
			[DebuggerStepThrough]
			get { return DomainModelHasElements.GetElements(this); }
		}

		/// <summary>
		/// The comments of the model, through DomainModelHasComments.
		/// </summary>
		public virtual LinkedElementCollection<Comment> Comments
		{
			[DebuggerStepThrough]
			get { return new LinkedElementCollection<Comment>(this, DomainModelHasComments.DomainModelDomainRoleId); }
		}

		#endregion

		#region Merge

		/// <summary>
		/// Elements and comments can be dropped on the model.
		/// </summary>
		protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			if (elementGroupPrototype == null) throw new ArgumentNullException("elementGroupPrototype");
			if (rootElement != null)
			{
				DomainClassInfo rootElementDomainClass = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				if (rootElementDomainClass.IsDerivedFrom(DomainElement.DomainClassId) || rootElementDomainClass.IsDerivedFrom(Comment.DomainClassId))
				{
					return true;
				}
			}
			return base.CanMerge(rootElement, elementGroupPrototype);
		}

		/// <summary>
		/// A dropped element or comment joins the model.
		/// </summary>
		protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			DomainElement element = sourceElement as DomainElement;
			if (element != null)
			{
				this.Elements.Add(element);
				return;
			}
			Comment comment = sourceElement as Comment;
			if (comment != null)
			{
				this.Comments.Add(comment);
				return;
			}
			base.MergeRelate(sourceElement, elementGroup);
		}

		/// <summary>
		/// Undoes MergeRelate: the element or comment leaves the model without being deleted.
		/// </summary>
		protected override void MergeDisconnect(ModelElement sourceElement)
		{
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			DomainElement element = sourceElement as DomainElement;
			Comment comment = sourceElement as Comment;
			if (element != null)
			{
				foreach (ElementLink link in DomainModelHasElements.GetLinks(this, element)) link.Delete(DomainModelHasElements.DomainModelDomainRoleId, DomainModelHasElements.ElementDomainRoleId);
				return;
			}
			if (comment != null)
			{
				foreach (ElementLink link in DomainModelHasComments.GetLinks(this, comment)) link.Delete(DomainModelHasComments.DomainModelDomainRoleId, DomainModelHasComments.CommentDomainRoleId);
				return;
			}
			base.MergeDisconnect(sourceElement);
		}

		#endregion
	}

	#endregion
}
