namespace Elremex.Sdml
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Collections.ObjectModel;


	/// <summary>
	/// FixUpDiagram is an AddRule which is fired when a domain element or relationship (that is drawn on the diagram) is added. 
	/// Its purpose is to add a shape or connector to the diagram if one does not exist.
	/// </summary>
	[RuleOn(typeof(CommentReferencesSubjects), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(DomainEnum), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
	[RuleOn(typeof(MultipleAssociation), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
	[RuleOn(typeof(Generalization), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(Association), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(Comment), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
	[RuleOn(typeof(MultipleAssociationRole), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(AssociationEntityRelationship), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(DomainEntity), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
	internal sealed class FixUpDiagram : AddRule
	{
		/// <summary>
		/// AddRule for ElementAdded event, to call FixUpDiagram.
		/// </summary>
		public override void ElementAdded(ElementAddedEventArgs e)
		{
			// The rule framework is expected to always pass arguments. A null argument fails at
			// once instead of failing later with a less clear error.
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}
			ModelElement element = e.ModelElement; // E.g. a DomainRelationship;
			// TopLevelCommit rules run after the whole transaction. An element added and removed
			// in the same transaction still raises this event and must be skipped.
			if (element.IsDeleted)
			{
				return; // Deleted within the same transaction.
			}

			ModelElement fixUpDiagramSubject;
			// ElementLink is tested first, so every relationship listed in the RuleOn attributes
			// goes through the shape-based parent search. A class that is both a link and one of
			// the element types below would never reach the later branches.
			if (element is ElementLink)
			{
				fixUpDiagramSubject = GetParentForRelationship((ElementLink)element);
			}
			else if (element is MultipleAssociation)
			{
				fixUpDiagramSubject = GetParentForMultipleAssociation((MultipleAssociation)element);
			}
			else if (element is DomainEnum)
			{
				fixUpDiagramSubject = GetParentForDomainEnum((DomainEnum)element);
			}
			else if (element is DomainEntity)
			{
				fixUpDiagramSubject = GetParentForDomainEntity((DomainEntity)element);
			}
			else if (element is Comment)
			{
				fixUpDiagramSubject = GetParentForComment((Comment)element);
			}
			else
			{
				// Element types without a mapping get no fixup subject, so the diagram is left
				// unchanged.
				fixUpDiagramSubject = null;
			}

			if (fixUpDiagramSubject != null)
			{
				// FixUpDiagram will find the diagrams displaying this model
				// element, then check with each diagram to see how this new
				// element should be presented
				Diagram.FixUpDiagram(fixUpDiagramSubject, element);
			}
		}

		/// <summary>
		/// Returns the domain model owning the given domain entity.
		/// </summary>
		public static DomainModel GetParentForDomainEntity(DomainElement root)
		{
			// A null DomainModel means the element is not yet embedded in a model. Returning null
			// makes ElementAdded skip diagram fixup for it.
			DomainModel domainModel = root.DomainModel;
			if (domainModel == null)
			{
				return null;
			}
			return domainModel;
		}

		/// <summary>
		/// Returns the domain model owning the given comment.
		/// </summary>
		public static DomainModel GetParentForComment(Comment root)
		{
			DomainModel domainModel = root.DomainModel;
			if (domainModel == null)
			{
				return null;
			}
			return domainModel;
		}

		/// <summary>
		/// Returns the domain model owning the given multiple association.
		/// </summary>
		public static DomainModel GetParentForMultipleAssociation(DomainElement root)
		{
			DomainModel domainModel = root.DomainModel;
			if (domainModel == null)
			{
				return null;
			}
			return domainModel;
		}

		/// <summary>
		/// Returns the domain model owning the given domain enum.
		/// </summary>
		public static DomainModel GetParentForDomainEnum(DomainElement root)
		{
			DomainModel domainModel = root.DomainModel;
			if (domainModel == null)
			{
				return null;
			}
			return domainModel;
		}

		/// <summary>
		/// Returns the parent model element for a domain model relationship that requires diagram fixup
		/// </summary>
		/// <param name="elementLink">The domain model relationship</param>
		/// <returns>The parent model element for diagram fixup</returns>
		private static ModelElement GetParentForRelationship(ElementLink elementLink)
		{
			ReadOnlyCollection<ModelElement> linkedElements = elementLink.LinkedElements;
			// Only binary links are placed. Links with any other number of role players get no
			// fixup subject, so no connector is created for them.
			if (linkedElements.Count == 2)
			{
				ShapeElement source = linkedElements[0] as ShapeElement;
				ShapeElement target = linkedElements[1] as ShapeElement;
				// When a role player is a model element rather than a shape, its first
				// ShapeElement presentation stands in for it. The first one found is used even if
				// the element is shown on several diagrams.
				if (source == null)
				{
					// Not every DomainRole of the DomainRelationship is played
					// by a ShapeElement
					LinkedElementCollection<PresentationElement> sourcePels = PresentationViewsSubject.GetPresentation(linkedElements[0]);
					foreach (PresentationElement sourcePel in sourcePels)
					{
						ShapeElement shape = sourcePel as ShapeElement;
						if (shape != null)
						{
							source = shape;
							break;
						}
					}
				}

				if (target == null)
				{
					LinkedElementCollection<PresentationElement> targetPels = PresentationViewsSubject.GetPresentation(linkedElements[1]);
					foreach (PresentationElement targetPel in targetPels)
					{
						ShapeElement shape = targetPel as ShapeElement;
						if (shape != null)
						{
							target = shape;
							break;
						}
					}
				}
				// If either end has no shape on any diagram, there is nothing to connect, so no
				// connector is added.
				if (source == null || target == null)
				{
					return null;
				}
				// The search starts from the parent shapes, not the end shapes themselves. For
				// each source ancestor, the inner loop walks the whole target ancestor chain
				// looking for the same shape. The first match is the nearest common parent. For
				// example, with source under swimlane S under diagram D and target directly under
				// D, S has no match, then D matches.
				ShapeElement sourceElement = source.ParentShape;
				ShapeElement targetParent = target.ParentShape;
				// Find a common parent from source and target
				while (sourceElement != targetParent && sourceElement != null)
				{
					// The target chain restarts from the target's own parent on every outer step,
					// so each source ancestor is compared with every target ancestor.
					ShapeElement targetElement = targetParent;
					while (sourceElement != targetElement && targetElement != null)
					{
						targetElement = targetElement.ParentShape;
					}
					// The inner loop ends either on a match or at null. Only a match ends the
					// outer search early.
					if (sourceElement == targetElement)
					{
						break;
					}
					// No common parent found, walk up the source parents one level
					sourceElement = sourceElement.ParentShape;
				}
				// Walk up the source parent shape until a Diagram or SwimlaneShape is found. This will become the parent model element for diagram fixup
				while (sourceElement != null && !(sourceElement is Diagram || sourceElement is SwimlaneShape))
				{
					// A common parent may be a nested shape that cannot host connectors. Climbing
					// to the nearest Diagram or SwimlaneShape gives the container whose model
					// element Diagram.FixUpDiagram is given as the subject.
					sourceElement = sourceElement.ParentShape;
				}
				// Ends whose shapes share no parent, as on two diagrams, get no connector.
				return sourceElement != null ? sourceElement.ModelElement : null;
			}
			return null;
		}
	}

	/// <summary>
	/// AddRule to update Compartments when Compartment items model elements
	/// are added. This will update the diagram display for any elements that
	/// have changed, typically ShapeElements on a Diagram.
	/// </summary>
	[RuleOn(typeof(EntityHasAttributes), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	[RuleOn(typeof(DomainEnumHasValues), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	internal sealed class CompartmentItemAddRule : AddRule
	{
		/// <summary>
		/// ElementAdded rule.
		/// </summary>
		public override void ElementAdded(ElementAddedEventArgs e)
		{
			// The public rule entry always performs a full compartment rebuild. repaintOnly is set
			// only by internal callers.
			ElementAdded(e, false);
		}
		/// <summary>
		/// When repaintOnly is true, affected shapes are only invalidated. When it is false, their
		/// compartment contents are rebuilt from the model.
		/// </summary>
		internal static void ElementAdded(ElementAddedEventArgs e, bool repaintOnly)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			// The link may already be gone by commit time, and then it has nothing to show.
			if (e.ModelElement.IsDeleted)
			{
				return; // Deleted within the same transaction.
			}
			if (e.ModelElement is EntityHasAttributes)
			{
				// Get the domain root element associated with a given custom compartment.
				// Typically these are custom compartments on a diagram shape. The
				// mapping to the compartment is set using custom code in the shape's
				// GetDomainModelElement method.
				System.Collections.IEnumerable elements = GetDomainEntityForDomainEntityShapeAttributesCompartmentFromLastLink((EntityHasAttributes)e.ModelElement);
				UpdateCompartments(elements, typeof(DomainEntityShape), @"AttributesCompartment", repaintOnly);
			}
			if (e.ModelElement is DomainEnumHasValues)
			{
				// Get the domain root element associated with a given custom compartment.
				// Typically these are custom compartments on a diagram shape. The
				// mapping to the compartment is set using custom code in the shape's
				// GetDomainModelElement method.
				System.Collections.IEnumerable elements = GetDomainEnumForDomainEnumShapeValuesCompartmentFromLastLink((DomainEnumHasValues)e.ModelElement);
				UpdateCompartments(elements, typeof(DomainEnumShape), @"ValuesCompartment", repaintOnly);
			}
		}
		/// <summary>
		/// This resolves the owning entity from the link rather than from the attribute. It returns
		/// an empty array when the entity end is null, so callers can loop without null checks.
		/// </summary>
		internal static System.Collections.ICollection GetDomainEntityForDomainEntityShapeAttributesCompartmentFromLastLink(EntityHasAttributes root)
		{
			DomainEntity domainEntity = root.DomainEntity;
						if (domainEntity == null)
						{
							return new ModelElement[0];
						}
						else
						{
							return new ModelElement[] {domainEntity};
						}
		}
		/// <summary>
		/// This is the attribute-side counterpart. An attribute that is not owned by an entity
		/// yields an empty array, so no compartment is touched.
		/// </summary>
		internal static System.Collections.ICollection GetDomainEntityForDomainEntityShapeAttributesCompartment(EntityAttribute root)
		{
			DomainEntity domainEntity = root.DomainEntity;
						if (domainEntity == null)
						{
							return new ModelElement[0];
						}
						else
						{
							return new ModelElement[] {domainEntity};
						}
		}
		internal static System.Collections.ICollection GetDomainEnumForDomainEnumShapeValuesCompartmentFromLastLink(DomainEnumHasValues root)
		{
			DomainEnum domainEnum = root.DomainEnum;
						if (domainEnum == null)
						{
							return new ModelElement[0];
						}
						else
						{
							return new ModelElement[] {domainEnum};
						}
		}
		internal static System.Collections.ICollection GetDomainEnumForDomainEnumShapeValuesCompartment(EnumValue root)
		{
			DomainEnum domainEnum = root.DomainEnum;
						if (domainEnum == null)
						{
							return new ModelElement[0];
						}
						else
						{
							return new ModelElement[] {domainEnum};
						}
		}

		// Helper method to update the compartments for a ModelElement.
		// PERFORMANCE: This method looks for all elements presenting the given
		// element, and all compartments for those, and updates the compartments
		// whose display is may be affected.
		internal static void UpdateCompartments(System.Collections.IEnumerable elements, Type shapeType, string compartmentName, bool repaintOnly)
		{
			// An element may be shown by several shapes, possibly on several diagrams, and every
			// matching shape is updated. IsAssignableFrom also accepts subclasses of the given
			// shape type.
			foreach (ModelElement element in elements)
			{
				LinkedElementCollection<PresentationElement> presentation = PresentationViewsSubject.GetPresentation(element);
				foreach (PresentationElement pel in presentation)
				{
					CompartmentShape shape = pel as CompartmentShape;
					if (shape != null && shapeType.IsAssignableFrom(shape.GetType()))
					{
						if (repaintOnly)
						{
							shape.Invalidate();
						}
						else
						{
							foreach (CompartmentMapping mapping in shape.GetCompartmentMappings())
							{
								// Only the compartment whose id matches is rebuilt. The break
								// assumes ids are unique within a shape's mappings.
								if (mapping.CompartmentId == compartmentName)
								{
									// Update the compartment mapping - this will keep existing
									// controls when possible; remove controls, and add new ones as needed
									mapping.InitializeCompartmentShape(shape);
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// DeleteRule to update Compartments when Compartment items model elements are deleted.
	/// This will update the diagram display for any elements that have changed,
	/// typically ShapeElements on a Diagram.
	/// </summary>
	[RuleOn(typeof(DomainEnumHasValues), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	[RuleOn(typeof(EntityHasAttributes), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	internal sealed class CompartmentItemDeleteRule : DeleteRule
	{
		/// <summary>
		/// ElementDeleted rule.
		/// </summary>
		public override void ElementDeleted(ElementDeletedEventArgs e)
		{
			ElementDeleted(e, false);
		}
		internal static void ElementDeleted(ElementDeletedEventArgs e, bool repaintOnly)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			// The deleted link's role players are still reachable here. That lets the owning
			// entity's shapes be refreshed to drop the removed item.
			if (e.ModelElement is EntityHasAttributes)
			{
				// Get the domain root element associated with the deleted link
				// and update the compartments presenting it.
				System.Collections.ICollection elements = CompartmentItemAddRule.GetDomainEntityForDomainEntityShapeAttributesCompartmentFromLastLink((EntityHasAttributes)e.ModelElement);
				CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEntityShape), @"AttributesCompartment", repaintOnly);
			}
			if (e.ModelElement is DomainEnumHasValues)
			{
				// Get the domain root element associated with the deleted link
				// and update the compartments presenting it.
				System.Collections.ICollection elements = CompartmentItemAddRule.GetDomainEnumForDomainEnumShapeValuesCompartmentFromLastLink((DomainEnumHasValues)e.ModelElement);
				CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEnumShape), @"ValuesCompartment", repaintOnly);
			}
		}
	}

	/// <summary>
	/// ChangeRule to update Compartments when the name and/or type or
	/// name and/or values properties of the related compartment item model
	/// element changes. This will update the diagram display for any elements that
	/// have changed, typically ShapeElements on a Diagram.
	/// </summary>
	[RuleOn(typeof(EntityAttribute), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	[RuleOn(typeof(EnumValue), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	internal sealed class CompartmentItemChangeRule : ChangeRule
	{
		/// <summary>
		/// ElementPropertyChanged rule.
		/// </summary>
		public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
		{
			ElementPropertyChanged(e, false);
		}
		internal static void ElementPropertyChanged(ElementPropertyChangedEventArgs e, bool repaintOnly)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}
			// Only changes to the combined name-and-type property affect the compartment text.
			// Other property changes do not redraw the shape.
			if (e.ModelElement is EntityAttribute && (e.DomainProperty.Id == EntityAttribute.NameAndTypeDomainPropertyId))
			{
				// Get the domain root element associated with a given custom compartment.
				// Typically these are custom compartments on a diagram shape. The
				// mapping to the compartment is set using custom code in the shape's
				// GetDomainModelElement method.
				System.Collections.IEnumerable elements = CompartmentItemAddRule.GetDomainEntityForDomainEntityShapeAttributesCompartment((EntityAttribute)e.ModelElement);
				CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEntityShape), @"AttributesCompartment", repaintOnly);
			}
			// For enum values, only the combined name-and-underlying-value property triggers a
			// refresh.
			if (e.ModelElement is EnumValue && (e.DomainProperty.Id == EnumValue.NameAndUnderlyingValueDomainPropertyId))
			{
				// Get the domain root element associated with a given custom compartment.
				// Typically these are custom compartments on a diagram shape. The
				// mapping to the compartment is set using custom code in the shape's
				// GetDomainModelElement method.
				System.Collections.IEnumerable elements = CompartmentItemAddRule.GetDomainEnumForDomainEnumShapeValuesCompartment((EnumValue)e.ModelElement);
				CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEnumShape), @"ValuesCompartment", repaintOnly);
			}
		}
	}

	/// <summary>
	/// RolePlayerChangeRule to update Compartments when the role player
	/// changes. There are two cases, the role player of the source of the relationship
	/// changes (ComparmentRootDomainRole), or the role player of the target of the relationship
	/// changes (CompartmentDomainRole). For example, we look at the ComparmentRootDomainRole
	/// when the compartment is added or removed, but when CompartmentItem associated with the
	/// compartment is added or removed we need to update the compartment. In this case, the CompartmentItem
	/// is player the CompartmentDomainRole.
	/// </summary>
	[RuleOn(typeof(DomainEnumHasValues), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	[RuleOn(typeof(EntityHasAttributes), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	internal sealed class CompartmentItemRolePlayerChangeRule : RolePlayerChangeRule
	{
		/// <summary>
		/// RolePlayerChanged rule.
		/// </summary>
		public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
			RolePlayerChanged(e, false);
		}
		internal static void RolePlayerChanged(RolePlayerChangedEventArgs e, bool repaintOnly)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}
			// IsAssignableFrom matches derived relationship classes as well, so subclasses of
			// these links are handled too.
			if (typeof(EntityHasAttributes).IsAssignableFrom(e.DomainRelationship.ImplementationClass)) // The relationship selected is a sub-class of the relationship defined in the DomainModel.
			{
				// When the owning end changes, the new owner is read from the link. The old
				// owner's compartments are refreshed too, so they drop the moved item.
				if (e.DomainRole.IsSource) // The source role player has changed, and we need to update the given element.
				{
					// Get the domain root element associated with a given custom compartment.
					// Typically these are custom compartments on a diagram shape. The
					// mapping to the compartment is set using custom code in the shape's
					// GetDomainModelElement method.
					System.Collections.IEnumerable elements = CompartmentItemAddRule.GetDomainEntityForDomainEntityShapeAttributesCompartmentFromLastLink((EntityHasAttributes)e.ElementLink);
					CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEntityShape), @"AttributesCompartment", repaintOnly);
					CompartmentItemAddRule.UpdateCompartments(new ModelElement[] { e.OldRolePlayer }, typeof(DomainEntityShape), @"AttributesCompartment", repaintOnly);
				}
				else // The target role has changed, and we need to update the compartments containing this element.
				{
					// Get the domain root element associated with a given custom compartment.
					// Typically these are custom compartments on a diagram shape. The
					// mapping to the compartment is set using custom code in the shape's
					// GetDomainModelElement method.
					System.Collections.IEnumerable elements = CompartmentItemAddRule.GetDomainEntityForDomainEntityShapeAttributesCompartment((EntityAttribute)e.NewRolePlayer);
					CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEntityShape), @"AttributesCompartment", repaintOnly);
				}
			}
			if (typeof(DomainEnumHasValues).IsAssignableFrom(e.DomainRelationship.ImplementationClass)) // The relationship selected is a sub-class of the relationship defined in the DomainModel.
			{
				if (e.DomainRole.IsSource) // The source role player has changed, and we need to update the given element.
				{
					// Get the domain root element associated with a given custom compartment.
					// Typically these are custom compartments on a diagram shape. The
					// mapping to the compartment is set using custom code in the shape's
					// GetDomainModelElement method.
					System.Collections.IEnumerable elements = CompartmentItemAddRule.GetDomainEnumForDomainEnumShapeValuesCompartmentFromLastLink((DomainEnumHasValues)e.ElementLink);
					CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEnumShape), @"ValuesCompartment", repaintOnly);
					CompartmentItemAddRule.UpdateCompartments(new ModelElement[] { e.OldRolePlayer }, typeof(DomainEnumShape), @"ValuesCompartment", repaintOnly);
				}
				else // The target role has changed, and we need to update the compartments containing this element.
				{
					// Get the domain root element associated with a given custom compartment.
					// Typically these are custom compartments on a diagram shape. The
					// mapping to the compartment is set using custom code in the shape's
					// GetDomainModelElement method.
					System.Collections.IEnumerable elements = CompartmentItemAddRule.GetDomainEnumForDomainEnumShapeValuesCompartment((EnumValue)e.NewRolePlayer);
					CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEnumShape), @"ValuesCompartment", repaintOnly);
				}
			}
		}
	}

	/// <summary>
	/// RolePlayerPositionChangeRule to update Compartments when the position of items in a compartment changes.
	/// This will update the diagram display for any elements that have changed,
	/// typically ShapeElements on a Diagram.
	/// </summary>
	[RuleOn(typeof(EntityHasAttributes), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	[RuleOn(typeof(DomainEnumHasValues), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
	internal sealed class CompartmentItemRolePlayerPositionChangeRule : RolePlayerPositionChangeRule
	{
		/// <summary>
		/// RolePlayerPositionChanged rule.
		/// </summary>
		public override void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e)
		{
			RolePlayerPositionChanged(e, false);
		}
		internal static void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e, bool repaintOnly)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}
			// CounterpartDomainRole is not the source only when the reordered items are
			// attributes. Reordering on the entity side does not change any compartment's order.
			if (typeof(EntityHasAttributes).IsAssignableFrom(e.DomainRelationship.ImplementationClass) && !e.CounterpartDomainRole.IsSource)// The relationship selected is a sub-class of the relationship defined in the DomainModel, and we need to update the compartments containing this element.
			{
				// Get the domain root element associated with a given custom compartment.
				// Typically these are custom compartments on a diagram shape. The
				// mapping to the compartment is set using custom code in the shape's
				// GetDomainModelElement method.
				System.Collections.IEnumerable elements = CompartmentItemAddRule.GetDomainEntityForDomainEntityShapeAttributesCompartment((EntityAttribute)e.CounterpartRolePlayer);
				CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEntityShape), @"AttributesCompartment", repaintOnly);
			}
			if (typeof(DomainEnumHasValues).IsAssignableFrom(e.DomainRelationship.ImplementationClass) && !e.CounterpartDomainRole.IsSource)// The relationship selected is a sub-class of the relationship defined in the DomainModel, and we need to update the compartments containing this element.
			{
				// Get the domain root element associated with a given custom compartment.
				// Typically these are custom compartments on a diagram shape. The
				// mapping to the compartment is set using custom code in the shape's
				// GetDomainModelElement method.
				System.Collections.IEnumerable elements = CompartmentItemAddRule.GetDomainEnumForDomainEnumShapeValuesCompartment((EnumValue)e.CounterpartRolePlayer);
				CompartmentItemAddRule.UpdateCompartments(elements, typeof(DomainEnumShape), @"ValuesCompartment", repaintOnly);
			}
		}
	}

	/// <summary>
	/// ChangeRule to update connector decorators when the multiplicity or
	/// role name properties of an association or association role change.
	/// This will update the diagram display for any elements that
	/// have changed, typically connectors on a Diagram.
	/// </summary>
	[RuleOn(typeof(Association), InitiallyDisabled = true)]
	[RuleOn(typeof(MultipleAssociationRole), InitiallyDisabled = true)]
	internal sealed class DecoratorPropertyChanged : ChangeRule
	{
		/// <summary>
		/// ElementPropertyChanged rule.
		/// </summary>
		public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}
			// Each changed property maps to exactly one named decorator. A decorator that is not
			// defined on the connector is skipped rather than treated as an error.
			if (e.DomainProperty.Id == MultipleAssociationRole.MultiplicityDomainPropertyId)
			{
				Decorator decorator = MultipleAssociationRoleConnector.FindMultipleAssociationRoleConnectorDecorator(@"TargetMultiplicity");
				if (decorator != null)
				{
					// This refreshes the decorator text on every connector that presents the
					// changed element.
					decorator.UpdateDecoratorHostShapes(e.ModelElement, MultipleAssociationRole.DomainClassId);
				}
			}
			else if (e.DomainProperty.Id == MultipleAssociationRole.RoleNameDomainPropertyId)
			{
				Decorator decorator = MultipleAssociationRoleConnector.FindMultipleAssociationRoleConnectorDecorator(@"TargetRoleName");
				if (decorator != null)
				{
					decorator.UpdateDecoratorHostShapes(e.ModelElement, MultipleAssociationRole.DomainClassId);
				}
			}
			else if (e.DomainProperty.Id == Association.SourceMultiplicityDomainPropertyId)
			{
				Decorator decorator = AssociationConnectorBase.FindAssociationConnectorDecorator(@"SourceMultiplicity");
				if (decorator != null)
				{
					decorator.UpdateDecoratorHostShapes(e.ModelElement, Association.DomainClassId);
				}
			}
			else if (e.DomainProperty.Id == Association.TargetMultiplicityDomainPropertyId)
			{
				Decorator decorator = AssociationConnectorBase.FindAssociationConnectorDecorator(@"TargetMultiplicity");
				if (decorator != null)
				{
					decorator.UpdateDecoratorHostShapes(e.ModelElement, Association.DomainClassId);
				}
			}
			else if (e.DomainProperty.Id == Association.SourceRoleNameDomainPropertyId)
			{
				Decorator decorator = AssociationConnectorBase.FindAssociationConnectorDecorator(@"SourceRoleName");
				if (decorator != null)
				{
					decorator.UpdateDecoratorHostShapes(e.ModelElement, Association.DomainClassId);
				}
			}
			else if (e.DomainProperty.Id == Association.TargetRoleNameDomainPropertyId)
			{
				Decorator decorator = AssociationConnectorBase.FindAssociationConnectorDecorator(@"TargetRoleName");
				if (decorator != null)
				{
					decorator.UpdateDecoratorHostShapes(e.ModelElement, Association.DomainClassId);
				}
			}
		}
	}

	/// <summary>
	/// RolePlayerChangeRule to update links(connectors) when a player changes.
	/// This will update the diagram display for any elements that have changed,
	/// typically ShapeElements on a Diagram.
	/// </summary>
	[RuleOn(typeof(Association), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(Generalization), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(MultipleAssociationRole), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(AssociationEntityRelationship), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	[RuleOn(typeof(CommentReferencesSubjects), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
	internal sealed class ConnectorRolePlayerChanged : RolePlayerChangeRule
	{
		/// <summary>
		/// RolePlayerChanged rule.
		/// </summary>
		public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			// A link can be drawn by several connectors, for example on different diagrams. Each
			// connector is reattached or removed on its own.
			ReadOnlyCollection<PresentationViewsSubject> links = PresentationViewsSubject.GetLinksToPresentation(e.ElementLink);
			foreach (PresentationViewsSubject link in links)
			{
				BinaryLinkShape linkShape = link.Presentation as BinaryLinkShape;
				if (linkShape != null)
				{
					DomainModelDiagram diagram = linkShape.Diagram as DomainModelDiagram;
					if (diagram != null)
					{
						if (e.NewRolePlayer != null)
						{
							// update the link connection for this diagram
							NodeShape sourceShape, targetShape;
							// The diagram decides which shapes should form the ends of the
							// connector for the new role players.
							diagram.GetSourceAndTargetForConnector(linkShape, out sourceShape, out targetShape);
							if (sourceShape != null && targetShape != null)
							{
								// Ends are assigned only when they differ, so unchanged connectors
								// do not raise extra change events or reroute.
								if (!object.Equals(sourceShape, linkShape.FromShape))
								{
									linkShape.FromShape = sourceShape;
								}
								if (!object.Equals(linkShape.ToShape, targetShape))
								{
									linkShape.ToShape = targetShape;
								}
							}
							else
							{
								// if there is no other representation for the other
								// end of the connection, then just delete this connector
								linkShape.Delete();
							}
						}
						else
						{
							// role player removed - there is no longer a valid connection
							// so just delete this connector
							linkShape.Delete();
						}
					}
				}
			}
		}
	}
}
