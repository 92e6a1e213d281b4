/*
 * Acts as the diagram of a domain-modelling designer built on the Visual Studio modelling SDK. It
 * turns model elements into node shapes or connectors, and attaches connectors to the shapes of
 * their two linked elements on this same diagram. It binds shape decorators to domain properties
 * through static decorator-initialised events. It picks a connect mouse action from the filter
 * string of the selected toolbox item. Compartment-item store events are forwarded to rule classes
 * only after SubscribeCompartmentItemsEvents is called, and Dispose unhooks them and releases the
 * connect actions.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Elremex.Sdml
{
	#region DomainModelDiagram class

	/// <summary>
	/// The GUID in DomainObjectId must stay equal to DomainClassId below, which holds the same
	/// value split into its Guid constructor fields.
	/// </summary>
	[DescriptionResourceAttribute("Elremex.Sdml.DomainModelDiagram.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DisplayNameResourceAttribute("Elremex.Sdml.DomainModelDiagram.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[System.CLSCompliant(true)]
	[DomainObjectId("05965a08-91b4-4efc-8cb6-00e2044a3229")]
	public class DomainModelDiagram : Diagram
	{
		#region Constructors, etc.
		/// <summary>
		/// Shared by every instance and returned from TargetToolboxItemFilterAttributes; with
		/// ToolboxItemFilterType.Require, a toolbox item is enabled for this designer only when it
		/// carries the same filter string.
		/// </summary>
		private static global::System.ComponentModel.ToolboxItemFilterAttribute[] toolboxFilters = new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute("ElremexDomainModelLanguage.1.0", global::System.ComponentModel.ToolboxItemFilterType.Require) };
		/// <summary>
		/// Domain Class Id for DomainModelDiagram.  
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x05965a08, 0x91b4, 0x4efc, 0x8c, 0xb6, 0x00, 0xe2, 0x04, 0x4a, 0x32, 0x29);

		#region Style and Shape Field handling
		/// <summary>
		/// Both caches are static, so the style set and shape-field list are built on the first
		/// read from any instance and then reused by every other diagram instance.
		/// </summary>
		private static StyleSet classStyleSet;
		private static global::System.Collections.Generic.IList<ShapeField> shapeFields;

		protected override StyleSet ClassStyleSet
		{
			get
			{
				// The cast to object makes this a plain reference test, bypassing any equality
				// operator StyleSet may define.
				if ((object)classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		public override global::System.Collections.Generic.IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// Filled only while the static field is still null, so later diagrams get the
					// list built by the first one.
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion

		/// <summary>
		/// Adds a ToolboxItemFilterAttribute to the selected toolbox items that support this type
		/// </summary>
		public override global::System.Collections.ICollection TargetToolboxItemFilterAttributes
		{
			get
			{
				return toolboxFilters;
			}
		}

		/// <summary>
		/// Tells the system that we should automatically place newly created child shapes on the diagram. 
		/// </summary>
		public override bool ShouldAutoPlaceChildShapes
		{
			// Returning true lets the diagram place new child shapes itself instead of leaving
			// them at a default location.
			get { return true; }
		}
		#endregion
		
		#region CompartmentItem handling
		
		/// <summary>
		/// Per-instance guard: without it, a second Subscribe call would add every handler again
		/// and each store event would reach the rules twice.
		/// </summary>
		private bool subscribedCompartmentItemsEvents = false;
		
		/// <summary>
		/// Subscribe/Unsubscribe routines for CompartmentItems.  These need to be
		/// invoked from some code within this domain model
		/// </summary>
		public void SubscribeCompartmentItemsEvents()
		{
			// When Store is null nothing is attached and the flag stays false, so a later call can
			// still subscribe once a store exists.
			if (!subscribedCompartmentItemsEvents && Store != null)
			{
				subscribedCompartmentItemsEvents = true;
				Store.EventManagerDirectory.ElementAdded.Add(new System.EventHandler<ElementAddedEventArgs>(CompartmentItemAdded));
				Store.EventManagerDirectory.ElementDeleted.Add(new System.EventHandler<ElementDeletedEventArgs>(CompartmentItemDeleted));
				Store.EventManagerDirectory.ElementPropertyChanged.Add(new System.EventHandler<ElementPropertyChangedEventArgs>(CompartmentItemPropertyChanged));
				Store.EventManagerDirectory.RolePlayerChanged.Add(new System.EventHandler<RolePlayerChangedEventArgs>(CompartmentItemRolePlayerChanged));
				Store.EventManagerDirectory.RolePlayerOrderChanged.Add(new System.EventHandler<RolePlayerOrderChangedEventArgs>(CompartmentItemRolePlayerOrderChanged));
			}
		}
		/// <summary>
		/// Subscribe/Unsubscribe routines for CompartmentItems.  These need to be
		/// invoked from some code within this domain model
		/// </summary>
		public void UnsubscribeCompartmentItemsEvents()
		{
			// If Subscribe never attached handlers (flag false), this does nothing, which lets
			// Dispose call it unconditionally.
			if (subscribedCompartmentItemsEvents)
			{
				// Removal with fresh delegate objects works because delegates compare equal when
				// they share the same target instance and method, so these match the ones added in
				// Subscribe.
				Store.EventManagerDirectory.ElementAdded.Remove(new System.EventHandler<ElementAddedEventArgs>(CompartmentItemAdded));
				Store.EventManagerDirectory.ElementDeleted.Remove(new System.EventHandler<ElementDeletedEventArgs>(CompartmentItemDeleted));
				Store.EventManagerDirectory.ElementPropertyChanged.Remove(new System.EventHandler<ElementPropertyChangedEventArgs>(CompartmentItemPropertyChanged));
				Store.EventManagerDirectory.RolePlayerChanged.Remove(new System.EventHandler<RolePlayerChangedEventArgs>(CompartmentItemRolePlayerChanged));
				Store.EventManagerDirectory.RolePlayerOrderChanged.Remove(new System.EventHandler<RolePlayerOrderChangedEventArgs>(CompartmentItemRolePlayerOrderChanged));
				subscribedCompartmentItemsEvents = false;
			}
		}

		/// <summary>
		/// Each handler below only forwards its event args to the matching rule class's static
		/// method, passing true as the second argument; the rule does the real work.
		/// </summary>
		private void CompartmentItemAdded(object sender, ElementAddedEventArgs e)
		{
			CompartmentItemAddRule.ElementAdded(e, true);
		}
		private void CompartmentItemDeleted(object sender, ElementDeletedEventArgs e)
		{
			CompartmentItemDeleteRule.ElementDeleted(e, true);
		}
		private void CompartmentItemPropertyChanged(object sender, ElementPropertyChangedEventArgs e)
		{
			CompartmentItemChangeRule.ElementPropertyChanged(e, true);
		}
		private void CompartmentItemRolePlayerChanged(object sender, RolePlayerChangedEventArgs e)
		{
			CompartmentItemRolePlayerChangeRule.RolePlayerChanged(e, true);
		}
		private void CompartmentItemRolePlayerOrderChanged(object sender, RolePlayerOrderChangedEventArgs e)
		{
			CompartmentItemRolePlayerPositionChangeRule.RolePlayerPositionChanged(e, true);
		}
		#endregion

		#region Create child shapes
		/// <summary>
		/// Returning true means every element the base offers gets a shape; narrowing this is the
		/// place to keep element types off the diagram.
		/// </summary>
		protected override bool ShouldAddShapeForElement(ModelElement element)
		{
			// This acts like a filter, not allowing invalid shapes to be created.
			return true;
		}

		/// <summary>
		/// Connectors are wired to their end shapes as they are configured; every other child gets
		/// the base configuration.
		/// </summary>
		protected override void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
			BinaryLinkShape connector = child as BinaryLinkShape;
			if (connector != null)
			{
				NodeShape source;
				NodeShape target;
				GetSourceAndTargetForConnector(connector, out source, out target);
				// Either end may be null if its element has no node shape on this diagram; Connect
				// receives whatever the lookup found.
				connector.Connect(source, target);
			}
			else
			{
				base.OnChildConfiguring(child, createdDuringViewFixup);
			}
		}

		/// <summary>
		/// Both outputs start null, so the lookup always runs and fills source from index 0 and
		/// target from index 1 of the two-element array.
		/// </summary>
		internal void GetSourceAndTargetForConnector(BinaryLinkShape connector, out NodeShape sourceShape, out NodeShape targetShape)
		{
			sourceShape = null;
			targetShape = null;
			// find deserialized shapes that match role player ends on the link
			if((sourceShape == null) || (targetShape == null))
			{
				NodeShape[] nodeShapes = GetEndShapesForConnector(connector);
				if (sourceShape == null)
				{
					sourceShape = nodeShapes[0];
				}
				if (targetShape == null)
				{
					targetShape = nodeShapes[1];
				}
			}
		}

		/// <summary>
		/// Returns a two-element array of source then target, with either entry null when no match
		/// exists. A connector whose element is not an ElementLink, or whose link does not join
		/// exactly two elements, yields {null, null}.
		/// </summary>
		private NodeShape[] GetEndShapesForConnector(BinaryLinkShape connector)
		{
			ElementLink link = connector.ModelElement as ElementLink;
			NodeShape source = null;
			NodeShape target = null;
			if (null != link)
			{
				global::System.Collections.ObjectModel.ReadOnlyCollection<ModelElement> linkedElements = link.LinkedElements;
				if (linkedElements.Count == 2)
				{
					// Captured once so every candidate shape is compared against the same diagram.
					Diagram thisDiagram = Diagram;
					// compute the source shape
					foreach(PresentationElement pel in PresentationViewsSubject.GetPresentation(linkedElements[0]))
					{
						NodeShape ns = pel as NodeShape;
						// check if the found shape is on this diagram
						if (ns != null && ns.Diagram == thisDiagram)
						{
							source = ns;
							break;
						}
					}
					// compute the target shape
					foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(linkedElements[1]))
					{
						NodeShape ns = pel as NodeShape;
						// check if the found shape is on this diagram
						if (ns != null && ns.Diagram == thisDiagram)
						{
							target = ns;
							break;
						}
					}
				}
			}
			return new NodeShape[] { source, target };
		}

		/// <summary>
		/// Type tests run in order and the first match wins, so an element that passed two of the
		/// tests would get the earlier shape. Node shapes are sized to their DefaultSize;
		/// connectors are returned unsized because their geometry follows their ends. Unmatched
		/// elements fall through to the base.
		/// </summary>
		protected override ShapeElement CreateChildShape(ModelElement element)
		{
			DomainEntity domainEntity = element as DomainEntity;
			if (domainEntity != null)
			{
				DomainEntityShape shape = new DomainEntityShape(Partition);
				if (shape != null)
				{
					// Sizing here gives a new node shape its default dimensions before it is
					// placed.
					shape.Size = shape.DefaultSize;
				}
				return shape;
			}
			DomainEnum domainEnum = element as DomainEnum;
			if (domainEnum != null)
			{
				DomainEnumShape shape = new DomainEnumShape(Partition);
				if (shape != null)
				{
					shape.Size = shape.DefaultSize;
				}
				return shape;
			}
			MultipleAssociation multipleAssociation = element as MultipleAssociation;
			if (multipleAssociation != null)
			{
				MultipleAssociationShape shape = new MultipleAssociationShape(Partition);
				if (shape != null)
				{
					shape.Size = shape.DefaultSize;
				}
				return shape;
			}
			Comment comment = element as Comment;
			if (comment != null)
			{
				CommentBoxShape shape = new CommentBoxShape(Partition);
				if (shape != null)
				{
					shape.Size = shape.DefaultSize;
				}
				return shape;
			}
			MultipleAssociationRole multipleAssociationRole = element as MultipleAssociationRole;
			if (multipleAssociationRole != null)
			{
				MultipleAssociationRoleConnector shape = new MultipleAssociationRoleConnector(Partition);
				return shape;
			}
			AssociationEntityRelationship associationEntity = element as AssociationEntityRelationship;
			if (associationEntity != null)
			{
				AssociationEntityConnector shape = new AssociationEntityConnector(Partition);
				return shape;
			}
			CommentReferencesSubjects commentsReferenceTypes = element as CommentReferencesSubjects;
			if (commentsReferenceTypes != null)
			{
				CommentConnector shape = new CommentConnector(Partition);
				return shape;
			}
			Generalization generalization = element as Generalization;
			if (generalization != null)
			{
				GeneralizationConnector shape = new GeneralizationConnector(Partition);
				return shape;
			}
			Association association = element as Association;
			if (association != null)
			{
				AssociationConnector shape = new AssociationConnector(Partition);
				return shape;
			}
			return base.CreateChildShape(element);
		}
		#endregion

		#region Decorator setup
		/// <summary>
		/// The DecoratorsInitialized events are reached through the shape types, so the handlers
		/// attach per shape class rather than per diagram instance.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
		
			DomainEntityShape.DecoratorsInitialized += new System.EventHandler(DomainEntityShapeDecoratorMap.OnDecoratorsInitialized);
			CommentBoxShape.DecoratorsInitialized += new System.EventHandler(CommentBoxShapeDecoratorMap.OnDecoratorsInitialized);
			DomainEnumShape.DecoratorsInitialized += new System.EventHandler(DomainEnumShapeDecoratorMap.OnDecoratorsInitialized);
			MultipleAssociationRoleConnector.DecoratorsInitialized += new System.EventHandler(MultipleAssociationRoleConnectorDecoratorMap.OnDecoratorsInitialized);
			// The association decorator map is attached through AssociationConnectorBase, not
			// AssociationConnector.
			AssociationConnectorBase.DecoratorsInitialized += new System.EventHandler(AssociationConnectorDecoratorMap.OnDecoratorsInitialized);
		}
		#endregion
		
		#region Decorator map simple helper classes
		/// <summary>
		/// Binds the Name decorator to the element's name and the Inheritance decorator's text to
		/// InheritanceModifier. The visibility filter shows Inheritance only when the modifier's
		/// value is Abstract or Sealed; any other value hides it.
		/// </summary>
		internal static class DomainEntityShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				// The sender must be the shape whose decorators were initialised; a
				// non-ShapeElement sender throws InvalidCastException here.
				ShapeElement shapeElement = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				propertyInfo = new AssociatedPropertyInfo(NamedElement.NameDomainPropertyId);
				// The decorator name strings must match the names the shape defines, or
				// FindDecorator finds nothing and the following call fails.
				ShapeElement.FindDecorator(shapeElement.Decorators, "Name").AssociateValueWith(shapeElement.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(DomainEntity.InheritanceModifierDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "Inheritance").AssociateValueWith(shapeElement.Store, propertyInfo);
				AssociatedPropertyInfo visibilityFilter = new AssociatedPropertyInfo(DomainEntity.InheritanceModifierDomainPropertyId);
				visibilityFilter.FilteringValues.Add("Abstract");
				visibilityFilter.FilteringValues.Add("Sealed");
				ShapeElement.FindDecorator(shapeElement.Decorators, "Inheritance").AssociateVisibilityWith(shapeElement.Store, visibilityFilter);
			}
		}
		/// <summary>
		/// Shows the comment's Text property in the shape's Comment decorator.
		/// </summary>
		internal static class CommentBoxShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shapeElement = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				propertyInfo = new AssociatedPropertyInfo(Comment.TextDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "Comment").AssociateValueWith(shapeElement.Store, propertyInfo);
			}
		}
		/// <summary>
		/// Enumeration shapes show only the element name.
		/// </summary>
		internal static class DomainEnumShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shapeElement = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				propertyInfo = new AssociatedPropertyInfo(NamedElement.NameDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "Name").AssociateValueWith(shapeElement.Store, propertyInfo);
			}
		}
		/// <summary>
		/// Binds only target-side decorators (multiplicity and role name) to the role's own
		/// properties.
		/// </summary>
		internal static class MultipleAssociationRoleConnectorDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shapeElement = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				propertyInfo = new AssociatedPropertyInfo(MultipleAssociationRole.MultiplicityDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "TargetMultiplicity").AssociateValueWith(shapeElement.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(MultipleAssociationRole.RoleNameDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "TargetRoleName").AssociateValueWith(shapeElement.Store, propertyInfo);
			}
		}
		/// <summary>
		/// Binds four decorators, multiplicity and role name at both the source and target ends,
		/// each to its own Association domain property.
		/// </summary>
		internal static class AssociationConnectorDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shapeElement = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				propertyInfo = new AssociatedPropertyInfo(Association.SourceMultiplicityDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "SourceMultiplicity").AssociateValueWith(shapeElement.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(Association.TargetMultiplicityDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "TargetMultiplicity").AssociateValueWith(shapeElement.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(Association.SourceRoleNameDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "SourceRoleName").AssociateValueWith(shapeElement.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(Association.TargetRoleNameDomainPropertyId);
				ShapeElement.FindDecorator(shapeElement.Decorators, "TargetRoleName").AssociateValueWith(shapeElement.Store, propertyInfo);
			}
		}
		#endregion

		#region Connect actions

		/// <summary>
		/// Created lazily on first use and reused afterwards; Dispose releases them.
		/// </summary>
		private AssociationConnectAction associationConnectAction;
		private GeneralizationConnectAction generalizationConnectAction;
		private CommentsReferenceTypesConnectAction commentsReferenceTypesConnectAction;

		/// <summary>
		/// Runs when the mouse enters the view. The selected toolbox item's filter string is
		/// checked in the order Association, Generalization, CommentsReferenceTypes, and the first
		/// supported one picks the connect action. With no match the active action is cleared.
		/// </summary>
		public override void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
			if(pointArgs == null)
			{
				// A null argument is rejected before any view state is read.
				throw new System.ArgumentNullException("pointArgs");
			}

			DiagramView diagramView = ActiveDiagramView;
			if (diagramView != null)
			{
				MouseAction action = null;
				if (diagramView.SelectedToolboxItemSupportsFilterString("Association.1.0"))
				{
					if (associationConnectAction == null)
					{
						associationConnectAction = new AssociationConnectAction(this);
						// The deactivation handler is attached only when the action is created, so
						// reusing the cached action adds no further handlers.
						associationConnectAction.MouseActionDeactivated += new MouseAction.MouseActionDeactivatedEventHandler(OnConnectActionDeactivated);
					}
					action = associationConnectAction;
				}
				else if (diagramView.SelectedToolboxItemSupportsFilterString("Generalization.1.0"))
				{
					if (generalizationConnectAction == null)
					{
						generalizationConnectAction = new GeneralizationConnectAction(this);
						generalizationConnectAction.MouseActionDeactivated += new MouseAction.MouseActionDeactivatedEventHandler(OnConnectActionDeactivated);
					}
					action = generalizationConnectAction;
				}
				else if (diagramView.SelectedToolboxItemSupportsFilterString("CommentsReferenceTypes.1.0"))
				{
					if (commentsReferenceTypesConnectAction == null)
					{
						commentsReferenceTypesConnectAction = new CommentsReferenceTypesConnectAction(this);
						commentsReferenceTypesConnectAction.MouseActionDeactivated += new MouseAction.MouseActionDeactivatedEventHandler(OnConnectActionDeactivated);
					}
					action = commentsReferenceTypesConnectAction;
				}
				else
				{
					// Clearing the action here drops any connect action when the selected tool is
					// not a connector tool or nothing is selected.
					action = null;
				}

				// prevent repeated calls and stack overflows
				if (pointArgs.DiagramClientView.ActiveMouseAction != action)
				{
					pointArgs.DiagramClientView.ActiveMouseAction = action;
				}
			}
		}

		/// <summary>
		/// Remove the 'connected' tool on mouse deactivation
		/// </summary>
		private void OnConnectActionDeactivated(object sender, DiagramEventArgs e)
		{
			// Tells the toolbox that the selected item has been used once a connect action ends.
			// The check is skipped when there is no active view or toolbox.
			DiagramView diagramView = ActiveDiagramView;
			if (diagramView != null && diagramView.Toolbox != null)
			{
				diagramView.Toolbox.SelectedToolboxItemUsed();
			}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The finally block makes sure the base class is disposed even if one of the action
			// disposals throws.
			try
			{
				if (disposing)
				{
					if (associationConnectAction != null)
					{
						// Each field is set to null after disposal, so a second Dispose call skips
						// already released actions.
						associationConnectAction.Dispose();
						associationConnectAction = null;
					}
					if (generalizationConnectAction != null)
					{
						generalizationConnectAction.Dispose();
						generalizationConnectAction = null;
					}
					if (commentsReferenceTypesConnectAction != null)
					{
						commentsReferenceTypesConnectAction.Dispose();
						commentsReferenceTypesConnectAction = null;
					}
					// Ensure the compartment event handlers are unhooked
					UnsubscribeCompartmentItemsEvents();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#region Constructor
		/// <summary>
        /// DomainModelDiagram Constructor
        /// </summary>
		/// <param name="store"><see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where new element is to be created</param>
		/// <param name="propertyAssignments">List of <see cref="global::Microsoft.VisualStudio.Modeling.PropertyAssignment"/> for initializing the newly created element</param>
		public DomainModelDiagram(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null) ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
        /// DomainModelDiagram Constructor
        /// </summary>
		/// <param name="partition"><see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> where new element is to be created</param>
		/// <param name="propertyAssignments">List of <see cref="global::Microsoft.VisualStudio.Modeling.PropertyAssignment"/> for initializing the newly created element</param>
		public DomainModelDiagram(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			
		}
		#endregion
	}
	#endregion
}
