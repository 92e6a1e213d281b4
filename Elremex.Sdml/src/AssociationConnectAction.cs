using System;
using System.Windows.Forms;
using System.Resources;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Elremex.Sdml
{
    /// <summary>
    /// Defines a connect operation by which to create associations.
    /// </summary>
    class AssociationConnectAction : ConnectAction
    {
		/// <summary>
		/// This is built lazily on first use and then reused for every later call on this action.
		/// </summary>
		private Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[] connectionTypes;
        /// <summary>
        /// Initializes a new instance of AssociationConnectAction.
        /// </summary>
        public AssociationConnectAction(Diagram diagram)
            : base(diagram, true)
        {
        }

        /// <summary>
        /// Obtains a cursor type by which to represent the association connect operation.
        /// </summary>
        /// <param name="currentCursor">The current cursor type.</param>
        /// <param name="diagramClientView">The view of the diagram being manipulated.</param>
        /// <param name="mousePosition">The position of the mouse relative to the diagram in PointDof diagram coordinates.</param>
        /// <returns>The type of cursor to use for the connect operation.</returns>
        public override Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
        {
            // if we're connecting to/from something, we want to provide feedback on whether
            // we can connect from/to the current shape (i.e. verify domain model constraints)
            if (this.MouseDownHitShape == null && currentCursor != System.Windows.Forms.Cursors.No)
            {
                // We'll need to hit test here to obtain the shape that's under the mouse, but the curret code only provides us with PointD coordinates.
                // Therefore, we need to create a hit test object in order to perform the shape lookup...
                DiagramHitTestInfo hitTestInfo = new DiagramHitTestInfo(diagramClientView);
                // The hit test fills hitTestInfo with the diagram item under the mouse position.
                Diagram.DoHitTest(mousePosition, hitTestInfo);

                ShapeElement source = hitTestInfo.HitDiagramItem.Shape;
				// Only the single association connection type exists, so index 0 is the only
				// entry.
				ConnectionType connectionType = GetConnectionTypes(source, null)[0];
                string warning = string.Empty;
                // Passing a null target checks the shape under the mouse only as a possible
                // source, which shows the No cursor over shapes that cannot start an association.
                if (!connectionType.CanCreateConnection(source, null, ref warning)) {
                    return Cursors.No;
                }
            }

            // Once a drag has started from a hit shape, or the cursor is already No, the base
            // cursor logic decides.
            return base.GetCursor(currentCursor, diagramClientView, mousePosition);
        }

		/// <summary>
		/// Obtains the the set of connection types available on this connect action.
        /// </summary>
        /// <param name="sourceShapeElement">The originating shape.</param>
        /// <param name="targetShapeElement">The target shape.</param>
        /// <returns>The set of connection types.</returns>
		protected override Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			// Source and target are ignored, so the same one-element array is returned for every
			// pair of shapes.
			if (connectionTypes == null)
			{
				connectionTypes = new Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[]{
					new AssociationConnectionType()};
			}
			return connectionTypes;
		}

		#region AssociationConnectionType base implementation
		private class AssociationConnectionTypeBase : ConnectionType
		{
			protected AssociationConnectionTypeBase()
			{
			}
			
			#region ConnectionType implementation

			/// <summary>
			/// Removes pass-through shapes like compartment and swimlane shapes in order to obtain
			/// a shape that represents a realized domain class.
			/// </summary>
			/// <param name="shape">The shape to remove pass through shapes from.</param>
			/// <returns>The shape with removed pass-throughs.</returns>
			private static ShapeElement RemovePassThroughShapes(ShapeElement shape)
			{
				// A click inside a compartment is treated as a click on the shape that owns the
				// compartment.
				if (shape is Compartment)
				{
					return shape.ParentShape;
				}
				SwimlaneShape swimlaneShape = shape as SwimlaneShape;
				// A swimlane stands in for its parent only when it forwards drag-drop to the
				// parent. Otherwise the swimlane itself is kept.
				if (swimlaneShape != null && swimlaneShape.ForwardDragDropToParent)
				{
					return shape.ParentShape;
				}

				return shape;
			}

			/// <summary>
			/// The overrideable CanCreateConnection method on the ConnectionTarget.
			/// </summary>
			/// <param name="sourceShapeElement">The source shape</param>
			/// <param name="targetShapeElement">The target shape</param>
			/// <param name="connectionWarning">The warning associated with the verb</param>
			/// <returns>true if connection is allowed, false otherwise</returns>
			public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
			{
				if (sourceShapeElement == null)
				{
					throw new ArgumentNullException("sourceShapeElement");
				}

				// Remove pass through nodes (usually only compartments and swimlanes) because they
				// represent domain classes. Compartments and swimlanes shouldn't otherwise be used in
				// connections. 
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				// When a shape has no model element, the shape itself is passed on, and the
				// builder then sees a ShapeElement as the candidate.
				ModelElement sourceElement = (sourceShapeElement.ModelElement != null ? sourceShapeElement.ModelElement : sourceShapeElement);
				// A null target means only the source is being checked, as in cursor feedback
				// while hovering.
				if (targetShapeElement == null)
				{
					return AssociationBuilder.CanAcceptSource(sourceElement);
				}

				targetShapeElement = RemovePassThroughShapes(targetShapeElement);
				ModelElement targetElement = (targetShapeElement.ModelElement != null ? targetShapeElement.ModelElement : targetShapeElement);
				// The target is passed through the same pass-through removal as the source before
				// the pair is checked.
				return AssociationBuilder.CanAcceptSourceAndTarget(sourceElement, targetElement);
			}

			/// <summary>
			/// The overrideable IsValidSourceAndTarget method on the ConnectionTarget.
			/// </summary>
			/// <param name="sourceShapeElement">The source shape</param>
			/// <param name="targetShapeElement">The target shape</param>
			/// <returns>true if connection is allowed, false otherwise</returns>
			public override bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
			{
				// This always accepts, so CanCreateConnection is the only place that filters
				// source and target pairs.
				return true;
			}

			/// <summary>
			/// The overrideable CreateConnection method on the ConnectionTarget.
			/// </summary>
			/// <param name="sourceShapeElement">The source shape</param>
			/// <param name="targetShapeElement">The target shape</param>
			/// <param name="paintFeedbackArgs">Parameters used to draw feedback.</param>
			public override void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
			{
				// Both shapes are required here because a real link is made. The cursor-only
				// null-target case does not apply.
				if (sourceShapeElement == null)
				{
					throw new ArgumentNullException("sourceShapeElement");
				}
				if (targetShapeElement == null)
				{
					throw new ArgumentNullException("targetShapeElement");
				}

				// Remove pass through nodes (usually only compartments and swimlanes) because they
				// represent domain classes. Compartments and swimlanes shouldn't otherwise be used in
				// connections. 
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				targetShapeElement = RemovePassThroughShapes(targetShapeElement);
				ModelElement sourceElement = (sourceShapeElement.ModelElement != null ? sourceShapeElement.ModelElement : sourceShapeElement);
				ModelElement targetElement = (targetShapeElement.ModelElement != null ? targetShapeElement.ModelElement : targetShapeElement);
				// AssociationBuilder.Connect makes the link between the two model elements. The
				// returned link is not used here.
				AssociationBuilder.Connect(sourceElement, targetElement);
			}
			#endregion
		}
		#endregion

		#region AssociationConnectionType implementation

		/// <summary>
		/// This concrete subclass adds nothing. It exists so GetConnectionTypes has a public
		/// constructor to call, because the base constructor is protected.
		/// </summary>
		private class AssociationConnectionType : AssociationConnectionTypeBase
		{
			public AssociationConnectionType()
			{
			}
		}
		#endregion
		}
}
