namespace Elremex.Sdml
{
	using System;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Relationship Builder class for DomainRelationship AssociationEntityRelationship.<see cref="AssociationEntityRelationship"/>.
	/// </summary>
	public static class AssociationEntityRelationshipBuilder
	{
		
		/// <summary>
		/// Test the given instance as a candidate for a AssociationEntityRelationship source.
		/// </summary>
		/// <param name="candidate">
		/// The instance under test.
		/// </param>
		/// <returns>
		/// true if the given instance is a valid candidate, false otherwise.
		/// </returns>
		public static bool CanAcceptSource(ModelElement candidate)
		{
			if ((candidate == null))
			{
				return false;
			}
			if ((candidate is MultipleAssociation))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Test the given instance as a candidate for a AssociationEntityRelationship target.
		/// </summary>
		/// <param name="candidate">
		/// The instance under test.
		/// </param>
		/// <returns>
		/// true if the given instance is a valid candidate, false otherwise.
		/// </returns>
		public static bool CanAcceptTarget(ModelElement candidate)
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
		/// Test the given instances as a candidates for a AssociationEntityRelationship source and target.
		/// </summary>
		/// <param name="candidateSource">
		/// The source instance under test.
		/// </param>
		/// <param name="candidateTarget">
		/// The target instance under test.
		/// </param>
		/// <returns>
		/// true if the given instances are valid candidates, false otherwise.
		/// </returns>
		public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
		{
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
			if ((candidateTarget == null))
			{
				return retVal;
			}
			if (((candidateSource is MultipleAssociation) 
						&& (candidateTarget is DomainEntity)))
			{
				MultipleAssociation sourceMultipleAssociation = ((MultipleAssociation)(candidateSource));
				DomainEntity targetDomainEntity = ((DomainEntity)(candidateTarget));
				// ElementLink DomainRelationshipMustBeUnique Rule
				if (((targetDomainEntity == null) 
							|| ((AssociationEntityRelationship.GetLinkToMultipleAssociation(targetDomainEntity) != null))))
				{
					return false;
				}
				// ElementLink DomainRelationshipMustBeUnique Rule
				if (((sourceMultipleAssociation == null) 
							|| ((AssociationEntityRelationship.GetLinkToAssociationClass(sourceMultipleAssociation) != null))))
				{
					return false;
				}
				// ElementLink DomainRelationshipMustBeUnique Rule
				if (((targetDomainEntity == null) 
							|| ((sourceMultipleAssociation == null) 
							|| (AssociationEntityRelationship.GetLinks(sourceMultipleAssociation, targetDomainEntity).Count > 0))))
				{
					return false;
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Test-connect the declared DomainRelationship AssociationEntityRelationship.
		/// </summary>
		/// <param name="source">The source element.</param>
		/// <param name="target">The target element.</param>
		/// <returns>The default link.</returns>
		public static ElementLink Connect(ModelElement source, ModelElement target)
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
						&& ((source is MultipleAssociation) 
						&& (target is DomainEntity))))
			{
				MultipleAssociation sourceDomainEntityWithRoles = ((MultipleAssociation)(source));
				DomainEntity targetDomainEntity = ((DomainEntity)(target));
				global::Microsoft.VisualStudio.Modeling.ElementLink retVal = ((global::Microsoft.VisualStudio.Modeling.ElementLink)(new AssociationEntityRelationship(sourceDomainEntityWithRoles, targetDomainEntity)));
				// if "retVal" has a Name property, assign a unique name. This will apply to all instances except those
				// cases where "Provides custom storage for the name property" is selected in DSL designer.
				if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(retVal))
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(retVal);
				}
				return retVal;
			}
			throw new global::System.InvalidOperationException();
		}
	}
}
