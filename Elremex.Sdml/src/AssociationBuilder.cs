namespace Elremex.Sdml
{
	using System;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Relationship Builder class for DomainRelationship Association.<see cref="Association"/>.
	/// </summary>
	public static class AssociationBuilder
	{
		/// <summary>
		/// Test the given instance as a candidate for a Association source.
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
			// A MultipleAssociation can be a source, but only toward a DomainEntity target, as
			// checked in CanAcceptSourceAndTarget.
			if ((candidate is DomainEntity))
			{
				return true;
			}
			if ((candidate is MultipleAssociation))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Test the given instance as a candidate for a Association target.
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
				return true;
			}
			if ((candidate is DomainEntity))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Test the given instances as a candidates for a Association source and target.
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
			// Between two entities, only an exact duplicate link is rejected. Parallel
			// associations in the opposite direction are still allowed.
			if (((candidateSource is DomainEntity) 
						&& (candidateTarget is DomainEntity)))
			{
				DomainEntity sourceDomainEntity = ((DomainEntity)(candidateSource));
				DomainEntity targetDomainEntity = ((DomainEntity)(candidateTarget));
				// ElementLink DomainRelationshipMustBeUnique Rule
				if (((targetDomainEntity == null) 
							|| ((sourceDomainEntity == null) 
							|| (Association.GetLinks(sourceDomainEntity, targetDomainEntity).Count > 0))))
				{
					return false;
				}
				return true;
			}
			if (((candidateSource is MultipleAssociation) 
						&& (candidateTarget is DomainEntity)))
			{
				MultipleAssociation sourceMultipleAssociation = ((MultipleAssociation)(candidateSource));
				DomainEntity targetDomainEntity = ((DomainEntity)(candidateTarget));
				// ElementLink DomainRelationshipMustBeUnique Rule
				if (((targetDomainEntity == null) 
							|| ((sourceMultipleAssociation == null) 
							|| (MultipleAssociationRole.GetLinks(sourceMultipleAssociation, targetDomainEntity).Count > 0))))
				{
					return false;
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Test-connect the declared DomainRelationship Association.
		/// </summary>
		/// <param name="source">The source element.</param>
		/// <param name="target">The target element.</param>
		/// <returns>The created link.</returns>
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
			// The branch taken matches the pair accepted above; a MultipleAssociation source
			// produces a MultipleAssociationRole instead of an Association.
			if (CanAcceptSourceAndTarget(source, target))
			{
				if (((source is DomainEntity) 
							&& (target is DomainEntity)))
				{
					DomainEntity sourceDomainEntity = ((DomainEntity)(source));
					DomainEntity targetDomainEntity = ((DomainEntity)(target));
					global::Microsoft.VisualStudio.Modeling.ElementLink retVal = ((global::Microsoft.VisualStudio.Modeling.ElementLink)(new Association(sourceDomainEntity, targetDomainEntity)));
					// if "retVal" has a Name property, assign a unique name. This will apply to all instances except those
					// cases where "Provides custom storage for the name property" is selected in DSL designer.
					if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(retVal))
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(retVal);
					}
					return retVal;
				}
				if (((source is MultipleAssociation) 
							&& (target is DomainEntity)))
				{
					MultipleAssociation sourceMultipleAssociation = ((MultipleAssociation)(source));
					DomainEntity targetDomainEntity = ((DomainEntity)(target));
					global::Microsoft.VisualStudio.Modeling.ElementLink retVal = ((global::Microsoft.VisualStudio.Modeling.ElementLink)(new MultipleAssociationRole(sourceMultipleAssociation, targetDomainEntity)));
					// if "retVal" has a Name property, assign a unique name. This will apply to all instances except those
					// cases where "Provides custom storage for the name property" is selected in DSL designer.
					if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(retVal))
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(retVal);
					}
					return retVal;
				}
			}
			// Reached when the pair is rejected, or when it matches neither branch.
			throw new global::System.InvalidOperationException();
		}
	}
}
