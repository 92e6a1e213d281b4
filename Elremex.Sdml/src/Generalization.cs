namespace Elremex.Sdml
{
	using System;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Validation;
	
	/// <summary>
	/// DomainRelationship Generalization.
	/// </summary>
	[CLSCompliant(true)]
	[DomainObjectId("60252e56-3a32-48e8-8112-54bac8d4e2d0")]
	[ValidationState(ValidationState.Enabled)]
	[DomainRelationship()]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Elremex.Sdml.Generalization.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Elremex.Sdml.Generalization.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	public class Generalization : ElementLink
	{
		
		/// <summary>
		/// ValidateNonCyclical.
		/// </summary>
		[ValidationMethod(ValidationCategories.Load)]
		private void ValidateNonCyclical(ValidationContext context)
		{
			// Starts empty so a non-null message is passed by ref; TestValidInheritance only
			// overwrites it when it returns false.
			string errorMessage = string.Empty;
			// Runs at load time, since InheritanceAddRule starts disabled and may not have checked
			// links read from a file. The child is passed first and the parent second, the reverse
			// of the constructor's source and target order.
			if (!InheritanceAddRule.TestValidInheritance(this.SubEntity, this.Parent, ref errorMessage))
			{
				// The error is attached to this link so the designer can select the offending
				// generalization.
				context.LogError(errorMessage, "SDML01", this);
			}
		}
		
		/// <summary>
		/// DomainRelationship Constructor.
		/// </summary>
		/// <param name="source">DomainEntity.</param>
		/// <param name="target">DomainEntity.</param>
		public Generalization(DomainEntity source, DomainEntity target) : 
				this((((source != null) 
								? source.Partition : null)), new RoleAssignment(ParentDomainRoleId, source), new RoleAssignment(SubEntityDomainRoleId, target))
		{
		}
		
		/// <summary>
		/// DomainRelationship Constructor.
		/// </summary>
		/// <param name="store">Store in which to create the instance.</param>
		/// <param name="roleAssignments">Initial set of domain roles and players to assign at creation time.</param>
		public Generalization(Store store, params RoleAssignment[] roleAssignments) : 
				this((((store != null) 
								? store.DefaultPartition : null)), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// DomainRelationship Constructor.
		/// </summary>
		/// <param name="store">Store in which to create the instance.</param>
		/// <param name="roleAssignments">Initial set of domain roles and players to assign at creation time.</param>
		/// <param name="propertyAssignments">Initial set of properties and values to assign at creation time.</param>
		public Generalization(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : 
				this((((store != null) 
								? store.DefaultPartition : null)), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// DomainRelationship Constructor.
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="roleAssignments">Initial set of domain roles and players to assign at creation time.</param>
		public Generalization(Partition partition, params RoleAssignment[] roleAssignments) : 
				this(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// DomainRelationship Constructor.
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="roleAssignments">Initial set of domain roles and players to assign at creation time.</param>
		/// <param name="propertyAssignments">Initial set of properties and values to assign at creation time.</param>
		public Generalization(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		#region Source and Target domain properties.
		/// <summary>
		/// Gets or sets the Parent parent element of the DomainEntity used as the Parent.
		/// </summary>
		[DomainRole(DomainRoleOrder.Source, PropertyName="SubEntities", PropertyDisplayNameKey="Elremex.Sdml.Generalization/Parent.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DomainObjectId("656bdbb2-35eb-46ea-8ea1-7edc9e016cef")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Elremex.Sdml.Generalization/Parent.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Elremex.Sdml.Generalization/Parent.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		public virtual global::Elremex.Sdml.DomainEntity Parent
		{
			[DebuggerStepThrough()]
			get
			{
				return ((global::Elremex.Sdml.DomainEntity)(DomainRoleInfo.GetRolePlayer(this, ParentDomainRoleId)));
			}
			[DebuggerStepThrough()]
			set
			{
				DomainRoleInfo.SetRolePlayer(this, ParentDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the Parent parent instance from the Parent Element that of the DomainEntity referenced by role Parent.
		/// </summary>
		[DebuggerStepThrough()]
		public static global::Elremex.Sdml.DomainEntity GetParent(global::Elremex.Sdml.DomainEntity element)
		{
			// Looks up from the SubEntity side: the SubEntity role has multiplicity One, so an
			// entity has at most one parent link and the result is a single element or null.
			return (DomainRoleInfo.GetLinkedElement(element, SubEntityDomainRoleId) as global::Elremex.Sdml.DomainEntity);
		}
		
		/// <summary>
		/// Set parent for element.Parent relationship with new parent where the element
		/// is the element of opposite domain type, DomainEntity.
		/// </summary>
		[DebuggerStepThrough()]
		public static void SetParent(global::Elremex.Sdml.DomainEntity element, global::Elremex.Sdml.DomainEntity newParent)
		{
			// Replaces any existing parent link of the element, because the SubEntity role allows
			// only one.
			DomainRoleInfo.SetLinkedElement(element, SubEntityDomainRoleId, newParent);
		}
		
		/// <summary>
		/// Gets or sets the SubEntity parent element of the DomainEntity used as the SubEntity.
		/// </summary>
		[DomainRole(DomainRoleOrder.Target, PropertyName="Parent", PropertyDisplayNameKey="Elremex.Sdml.Generalization/SubEntity.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[DomainObjectId("5f05ef04-bbff-4e84-b7c0-a64c95bfc321")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Elremex.Sdml.Generalization/SubEntity.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Elremex.Sdml.Generalization/SubEntity.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		public virtual global::Elremex.Sdml.DomainEntity SubEntity
		{
			[DebuggerStepThrough()]
			get
			{
				return ((global::Elremex.Sdml.DomainEntity)(DomainRoleInfo.GetRolePlayer(this, SubEntityDomainRoleId)));
			}
			[DebuggerStepThrough()]
			set
			{
				DomainRoleInfo.SetRolePlayer(this, SubEntityDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the SubEntity parent instance from the SubEntity Element that of the DomainEntity opposite role SubEntity.
		/// </summary>
		[DebuggerStepThrough()]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity> GetSubEntities(global::Elremex.Sdml.DomainEntity element)
		{
			// The collection is live over the Parent role, so it reflects sub-entities added or
			// removed after it was created.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.DomainEntity>(element, ParentDomainRoleId);
		}
		
		/// <summary>
		/// Gets the list of instances of the SubEntity parent instance from the opposite DomainEntity.
		/// </summary>
		[DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Elremex.Sdml.Generalization> GetLinksToSubEntities(global::Elremex.Sdml.DomainEntity parentInstance)
		{
			return DomainRoleInfo.GetElementLinks<global::Elremex.Sdml.Generalization>(parentInstance, ParentDomainRoleId);
		}
		
		/// <summary>
		/// Gets the link to the DomainRelationship instance of the opposite DomainEntity.
		/// </summary>
		[DebuggerStepThrough()]
		public static global::Elremex.Sdml.Generalization GetLinkToParent(global::Elremex.Sdml.DomainEntity subEntityInstance)
		{
			// Because the SubEntity role has multiplicity One, this list holds zero or one link in
			// a valid model.
			global::System.Collections.Generic.IList<Generalization> links = DomainRoleInfo.GetElementLinks<global::Elremex.Sdml.Generalization>(subEntityInstance, SubEntityDomainRoleId);
			if ((links.Count == 0))
			{
				return null;
			}
			// Only the first link is returned; a second link, which the multiplicity forbids,
			// would be ignored here.
			return links[0];
		}
		
		/// <summary>
		/// Gets all links where the DomainEntity is the SubEntity and the other DomainEntity is the Parent.
		/// </summary>
		[DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Elremex.Sdml.Generalization> GetLinks(global::Elremex.Sdml.DomainEntity source, global::Elremex.Sdml.DomainEntity target)
		{
			// Scans the parent's outgoing links and keeps those whose SubEntity equals the target.
			// A null target throws as soon as the parent has any link.
			global::System.Collections.Generic.List<Generalization> links = new global::System.Collections.Generic.List<Generalization>();global::System.Collections.Generic.IList<Generalization> all = DomainRoleInfo.GetElementLinks<global::Elremex.Sdml.Generalization>(source, ParentDomainRoleId);
			foreach (Generalization link in all)
			{
				if (target.Equals(link.SubEntity))
				{
					links.Add(link);
				}
			}
			return links.AsReadOnly();
		}
		
		/// <summary>
		/// Gets a specific link where the DomainEntity is the SubEntity and the other DomainEntity is the Parent.
		/// </summary>
		[DebuggerStepThrough()]
		public static global::Elremex.Sdml.Generalization GetLink(global::Elremex.Sdml.DomainEntity source, global::Elremex.Sdml.DomainEntity target)
		{
			global::System.Collections.Generic.IList<Generalization> all = DomainRoleInfo.GetElementLinks<global::Elremex.Sdml.Generalization>(source, ParentDomainRoleId);
			foreach (Generalization link in all)
			{
				// Returns on the first match, so it gives the same link as the first element of
				// GetLinks.
				if (target.Equals(link.SubEntity))
				{
					return link;
				}
			}
			return null;
		}
		#endregion
		
		#region Domain model reflection
		/// <summary>
		/// Returns primary domain class id for this element.
		/// </summary>
		public new static readonly System.Guid DomainClassId = new System.Guid(0x60252e56, 0x3a32, 0x48e8, 0x81, 0x12, 0x54, 0xba, 0xc8, 0xd4, 0xe2, 0xd0);
		/// <summary>
		/// Returns domain relationship id for the parent role.
		/// </summary>
		public static readonly System.Guid ParentDomainRoleId = new System.Guid(0x656bdbb2, 0x35eb, 0x46ea, 0x8e, 0xa1, 0x7e, 0xdc, 0x9e, 0x1, 0x6c, 0xef);
		/// <summary>
		/// Returns domain relationship id for the SubEntity role.
		/// </summary>
		public static readonly System.Guid SubEntityDomainRoleId = new System.Guid(0x5f05ef04, 0xbbff, 0x4e84, 0xb7, 0xc0, 0xa6, 0x4c, 0x95, 0xbf, 0xc3, 0x21);
		#endregion
	}

	/// <summary>
	/// Factory for instances of the Generalization DomainRelationship.<see cref="Generalization"/>.
	/// </summary>
	public static class GeneralizationBuilder
	{
		/// <summary>
		/// Test whether the given instance can be created as a target.
		/// </summary>
		/// <param name="candidate">
		/// The instance to test.
		/// </param>
		/// <returns>
		/// true if the instance can be created as target.
		/// </returns>
		private static bool CanAcceptDomainEntityAsTarget(DomainEntity candidate)
		{
			// An entity already playing SubEntity has a parent, and a second parent would break
			// the One multiplicity, so it cannot start a new generalization.
			return (candidate.Parent == null);
		}
		private static bool CanAcceptDomainEntityAndDomainEntityAsSourceAndTarget(DomainEntity sourceDomainEntity, DomainEntity targetDomainEntity)
		{
			// Only the target's existing parent matters here; the source may already have any
			// number of sub-entities.
			return (targetDomainEntity.Parent == null);
		}
		
		/// <summary>
		/// Test the given instance as a candidate for a Elremex.Sdml.Generalization source.
		/// </summary>
		/// <param name="candidate">
		/// The instance under test.
		/// </param>
		/// <returns>
		/// true if the given instance is a valid candidate.
		/// </returns>
		public static bool CanAcceptSource(ModelElement candidate)
		{
			if ((candidate == null))
			{
				return false;
			}
			if ((candidate is DomainEntity))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Test the given instance as a candidate for a Elremex.Sdml.Generalization target.
		/// </summary>
		/// <param name="candidate">
		/// The instance under test.
		/// </param>
		/// <returns>
		/// true if the given instance is a valid candidate.
		/// </returns>
		public static bool CanAcceptTarget(ModelElement candidate)
		{
			if ((candidate == null))
			{
				return false;
			}
			if ((candidate is DomainEntity))
			{
				return CanAcceptDomainEntityAsTarget(((DomainEntity)(candidate)));
			}
			return false;
		}
		
		/// <summary>
		/// Test the given instances as a candidates for a Elremex.Sdml.Generalization source and target.
		/// </summary>
		/// <param name="candidateSource">
		/// The source instance under test.
		/// </param>
		/// <param name="candidateTarget">
		/// The target instance under test.
		/// </param>
		/// <returns>
		/// true if the given instances are valid candidates.
		/// </returns>
		public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
		{
			// A null source with a non-null target is treated as a caller error. Both null simply
			// means "not acceptable".
			if ((candidateSource == null))
			{
				if ((candidateTarget != null))
				{
					throw new System.ArgumentNullException("candidateSource");
				}
				return false;
			}
			bool retVal = CanAcceptSource(candidateSource);
			if ((retVal == false))
			{
				return retVal;
			}
			// A null target means only the source is being tested, for example at the start of a
			// drag, so the source check alone decides.
			if ((candidateTarget == null))
			{
				return retVal;
			}
			if (((candidateSource is DomainEntity) 
						&& (candidateTarget is DomainEntity)))
			{
				DomainEntity sourceDomainEntity = ((DomainEntity)(candidateSource));
				DomainEntity targetDomainEntity = ((DomainEntity)(candidateTarget));
				if ((CanAcceptDomainEntityAndDomainEntityAsSourceAndTarget(sourceDomainEntity, targetDomainEntity) == false))
				{
					return false;
				}
				// ElementLink DomainRelationshipMustBeUnique Rule
				if (((targetDomainEntity == null) 
							|| ((Generalization.GetLinkToParent(targetDomainEntity) != null))))
				{
					return false;
				}
				// Rejects a duplicate link between the same parent and child. It is implied by the
				// check above but kept as the general uniqueness rule.
				if (((targetDomainEntity == null) 
							|| ((sourceDomainEntity == null) 
							|| (Generalization.GetLinks(sourceDomainEntity, targetDomainEntity).Count > 0))))
				{
					return false;
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Test-connect the declared DomainRelationship Elremex.Sdml.Generalization.
		/// </summary>
		/// <param name="source">The source element.</param>
		/// <param name="target">The target element.</param>
		/// <returns>The default link.</returns>
		public static global::Microsoft.VisualStudio.Modeling.ElementLink Connect(global::Microsoft.VisualStudio.Modeling.ModelElement source, global::Microsoft.VisualStudio.Modeling.ModelElement target)
		{
			#region Argument validation
			if ((source == null))
			{
				throw new global::System.ArgumentNullException("source");
			}
			if ((target == null))
			{
				throw new global::System.ArgumentNullException("target");
			}
			#endregion
			// The type checks repeat those inside CanAcceptSourceAndTarget so the casts below
			// cannot fail.
			if ((CanAcceptSourceAndTarget(source, target) 
						&& ((source is DomainEntity) 
						&& (target is DomainEntity))))
			{
				DomainEntity sourceDomainEntity = ((DomainEntity)(source));
				DomainEntity targetDomainEntity = ((DomainEntity)(target));
				// The source becomes the Parent and the target the SubEntity, as the two-entity
				// constructor assigns them.
				global::Microsoft.VisualStudio.Modeling.ElementLink retVal = ((global::Microsoft.VisualStudio.Modeling.ElementLink)(new Generalization(sourceDomainEntity, targetDomainEntity)));
				// if "retVal" has a Name property, assign a unique name. This will apply to all instances except those
				// cases where "Provides custom storage for the name property" is selected in DSL designer.
				if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(retVal))
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(retVal);
				}
				return retVal;
			}
			// Reached when the pair is rejected. Callers should test with CanAcceptSourceAndTarget
			// first to avoid this.
			throw new global::System.InvalidOperationException();
		}
	}

	/// <summary>
	/// ConnectAction used for creating default links from the toolbox in diagrams.
	/// </summary>
	internal class GeneralizationConnectAction : global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectAction
	{
		private global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[] connectionTypes = null;
		public GeneralizationConnectAction(global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram diagram) : 
				base(diagram, true)
		{
		}
		public override global::System.Windows.Forms.Cursor GetCursor(global::System.Windows.Forms.Cursor currentCursor, global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramClientView diagramClientView, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD mousePosition)
		{
			//In order to determine the reason for why the mouse is over an invalid location, we need to manually perform the hit-test again
			if (((this.MouseDownHitShape == null) && (currentCursor != global::System.Windows.Forms.Cursors.No)))
			{
				global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramHitTestInfo hitTestInfo = new global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramHitTestInfo(diagramClientView);
				this.Diagram.DoHitTest(mousePosition, hitTestInfo);
				// HitDiagramItem is read without a null check, so it relies on the hit test always
				// filling it in over the diagram.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement = hitTestInfo.HitDiagramItem.Shape;
				// Passing a null target asks the connection type whether the shape can start a
				// link at all.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType connectionType = this.GetConnectionTypes(sourceShapeElement, null)[0];
				string connectionWarning = string.Empty;
				if ((connectionType.CanCreateConnection(sourceShapeElement, null, ref connectionWarning) == false))
				{
					return global::System.Windows.Forms.Cursors.No;
				}
			}
			return base.GetCursor(currentCursor, diagramClientView, mousePosition);
		}
		
		/// <summary>
		/// Override which returns the ConnectionTypes that this ConnectAction can use while creating
		/// links.
		/// </summary>
		/// <param name="sourceShapeElement">The source shape element on which the connection is starting.</param>
		/// <param name="targetShapeElement">The target shape element on which the connection is ending.</param>
		/// <returns>The ConnectionType details for the type of link that would get created.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[] GetConnectionTypes(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement)
		{
			// Built once and cached, so every call returns the same array instance.
			if ((this.connectionTypes == null))
			{
				connectionTypes = new global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[] {
						new GeneralizationConnectionType()};
			}
			return connectionTypes;
		}

		/// <summary>
		/// Holds default connection details.
		/// </summary>
		private class GeneralizationConnectionTypeBase : global::Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType
		{
			protected GeneralizationConnectionTypeBase()
			{
			}
			
			/// <summary>
			/// A compartment or a swimlane that forwards drag-drop is replaced by its parent shape,
			/// so links attach to the enclosing shape and not to the inner part.
			/// </summary>
			private static ShapeElement RemovePassThroughShapes(ShapeElement shape)
			{
				Compartment compartment = (shape as Compartment);
				if ((compartment != null))
				{
					return compartment.ParentShape;
				}
				SwimlaneShape swimlaneShape = (shape as SwimlaneShape);
				if (((swimlaneShape != null) 
							&& swimlaneShape.ForwardDragDropToParent))
				{
					return shape.ParentShape;
				}
				return shape;
			}
			
			/// <summary>
			/// Checks whether a connection can be created between the two specified shapes.
			/// </summary>
			/// <param name="sourceShapeElement">The source shape element on which the connection is starting.</param>
			/// <param name="targetShapeElement">The target shape element on which the connection is ending.</param>
			/// <param name="connectionWarning">Description of reason for failure.</param>
			/// <returns>True if a connection can be created, false otherwise.</returns>
			public override bool CanCreateConnection(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement, ref string connectionWarning)
			{
				if ((sourceShapeElement == null))
				{
					throw new global::System.ArgumentNullException("sourceShapeElement");
				}
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				global::Microsoft.VisualStudio.Modeling.ModelElement source = sourceShapeElement.ModelElement;
				// A shape without a model element is tested as itself, which the builder then
				// rejects because it is not a DomainEntity.
				if ((source == null))
				{
					source = sourceShapeElement;
				}
				// Is this the start of a connect action?
				if ((targetShapeElement == null))
				{
					// At the start of a drag the shape under the mouse is tested as a target,
					// because the start shape becomes the SubEntity.
					return GeneralizationBuilder.CanAcceptTarget(source);
				}
				else
				{
					targetShapeElement = RemovePassThroughShapes(targetShapeElement);
					global::Microsoft.VisualStudio.Modeling.ModelElement target = targetShapeElement.ModelElement;
					if ((target == null))
					{
						target = targetShapeElement;
					}
					// Source and target are swapped on purpose. The drag goes from child to
					// parent, but the builder's source is the Parent, so the drop shape is passed
					// as source.
					return GeneralizationBuilder.CanAcceptSourceAndTarget(target, source);
				}
			}
			
			/// <summary>
			/// While mouse is still over the diagram (ie.the connect action is in progress), this method is called after GetCustomConnectionMessage
			/// to determine if text diagnostic is to be shown. An assumption has been made that only when the source and target are valid, then
			/// the message is shown, only for certain kinds of links.
			/// </summary>
			/// <param name="sourceShapeElement">The source shape element on which the connection is starting.</param>
			/// <param name="targetShapeElement">The target shape element on which the connection is ending.</param>
			/// <returns>True if a valid connection, false otherwise.</returns>
			public override bool IsValidSourceAndTarget(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement)
			{
				// Always true, so diagnostic text is never suppressed for this link type.
				return true;
			}
			
			/// <summary>
			/// When the mouse is released while over a valid target shape (and a connection has been initiated), this method is called
			/// to create the connection. This will call the Connect method of the builder appropriate for the connection being created.
			/// </summary>
			/// <param name="sourceShapeElement">Shape element over which the connection was started.</param>
			/// <param name="targetShapeElement">Shape element over which the connection was completed.</param>
			/// <param name="paintFeedbackArgs">PaintFeedbackArgs object that contains feedback data.</param>
			public override void CreateConnection(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement, global::Microsoft.VisualStudio.Modeling.Diagrams.PaintFeedbackArgs paintFeedbackArgs)
			{
				if ((sourceShapeElement == null))
				{
					throw new global::System.ArgumentNullException("sourceShapeElement");
				}
				if ((targetShapeElement == null))
				{
					throw new global::System.ArgumentNullException("targetShapeElement");
				}
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				targetShapeElement = RemovePassThroughShapes(targetShapeElement);
				global::Microsoft.VisualStudio.Modeling.ModelElement source = sourceShapeElement.ModelElement;
				if ((source == null))
				{
					source = sourceShapeElement;
				}
				global::Microsoft.VisualStudio.Modeling.ModelElement target = targetShapeElement.ModelElement;
				if ((target == null))
				{
					target = targetShapeElement;
				}
				// Arguments are reversed for the same reason as in CanCreateConnection: the
				// dropped-on shape becomes the Parent.
				global::Elremex.Sdml.GeneralizationBuilder.Connect(target, source);
			}
		}

		/// <summary>
		/// Type of connector used for a link representing a Elremex.Sdml.Generalization..
		/// </summary>
		private class GeneralizationConnectionType : GeneralizationConnectionTypeBase
		{
			/// <summary>
			/// A private copy of the base helper, because the base version is private and cannot be
			/// reached from here.
			/// </summary>
			private static ShapeElement RemovePassThroughShapes(ShapeElement shape)
			{
				Compartment compartment = (shape as Compartment);
				if ((compartment != null))
				{
					return compartment.ParentShape;
				}
				SwimlaneShape swimlaneShape = (shape as SwimlaneShape);
				if (((swimlaneShape != null) 
							&& swimlaneShape.ForwardDragDropToParent))
				{
					return shape.ParentShape;
				}
				return shape;
			}
			
			/// <summary>
			/// Checks whether a connection can be created between the two specified shapes.
			/// </summary>
			/// <param name="sourceShapeElement">The source shape element on which the connection is starting.</param>
			/// <param name="targetShapeElement">The target shape element on which the connection is ending.</param>
			/// <param name="connectionWarning">Description of reason for failure.</param>
			/// <returns>True if a connection can be created, false otherwise.</returns>
			public override bool CanCreateConnection(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement, ref string connectionWarning)
			{
				// Check to ensure inheritance obeys inheritance model rules.
				ShapeElement sourceShape = RemovePassThroughShapes(sourceShapeElement);
				// RemovePassThroughShapes dereferences the shape only after a cast, so a null
				// target shape stays null and this check is skipped at the start of a drag.
				ShapeElement targetShape = RemovePassThroughShapes(targetShapeElement);
				if (((sourceShape != null) 
							&& (targetShape != null)))
				{
					// The dragged-from shape is the proposed child and the dropped-on shape the
					// proposed parent, the same order the validation and add rule use.
					DomainEntity newChild = (sourceShape.Subject as DomainEntity);
					DomainEntity newParent = (targetShape.Subject as DomainEntity);
					// Tried before the base check so the warning text reports the inheritance rule
					// that failed: self-inheritance, a sealed parent, or a loop.
					if ((InheritanceAddRule.TestValidInheritance(newChild, newParent, ref connectionWarning) == false))
					{
						return false;
					}
				}
				// The base still applies the builder's multiplicity and uniqueness checks.
				return base.CanCreateConnection(sourceShapeElement, targetShapeElement, ref connectionWarning);
			}
		}
		
	}

	/// <summary>
	/// Fires at local commit and only after the rule is enabled on the store. While it is disabled,
	/// added links are checked only by the load-time validation.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Elremex.Sdml.Generalization), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.LocalCommit, InitiallyDisabled=true)]
	internal sealed class InheritanceAddRule : global::Microsoft.VisualStudio.Modeling.AddRule
	{
		public override void ElementAdded(global::Microsoft.VisualStudio.Modeling.ElementAddedEventArgs e)
		{
			string errorMessage = string.Empty;
			Generalization link = (e.ModelElement as Generalization);
			if (((link != null) 
						&& (InheritanceAddRule.TestValidInheritance(link.SubEntity, link.Parent, ref errorMessage) == false)))
			{
				// Throwing inside the transaction aborts the commit, so an invalid generalization
				// is never stored.
				throw new global::System.InvalidOperationException(errorMessage);
			}
			base.ElementAdded(e);
		}
		
		/// <summary>
		/// Given an existing or proposed set of inheritance source and target with their
		/// current or proposed inheritance modifiers, check for a cyclical relationship and mid-chain seal.
		/// </summary>
		/// <param name="sourceEntity">The potential subtype</param>
		/// <param name="targetEntity">The potential supertype</param>
		/// <param name="errorMessage">A localized explanation of why the relationship is invalid.</param>
		/// <returns>True if the inheritance is valid.</returns>
		internal static bool TestValidInheritance(DomainEntity sourceEntity, DomainEntity targetEntity, ref string errorMessage)
		{
			// If either end is null there is nothing to check, and the pair counts as valid.
			if (((sourceEntity != null) 
						&& (targetEntity != null)))
			{
				// Prevent the relationship from looping back on itself
				if (object.Equals(sourceEntity, targetEntity))
				{
					errorMessage = Elremex.Sdml.Resources.SR.InheritanceCannotBeReflexive;
					return false; // Inheritance cannot be reflexive
				}
				// Prevent children from being added to classes marked "Seal"
				if ((targetEntity.InheritanceModifier == InheritanceModifier.Sealed))
				{
					errorMessage = Elremex.Sdml.Resources.SR.InheritanceSealedCannotHaveChildren;
					return false; // A sealed entity cannot have children.
				}
				// Prevent inheritance loops within class hierarchies
				for (DomainEntity parent = targetEntity.Parent; (((parent != null) 
								&& (parent != targetEntity))); parent = parent.Parent)
				{
					if (object.Equals(parent, sourceEntity))
					{
						errorMessage = Elremex.Sdml.Resources.SR.InheritanceLoopDetected;
						return false; // An inheritance loop exists.
					}
				}
			}
			// True is also returned when either entity is null, so callers get no message in that
			// case.
			return true;
		}
	}
}
