using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Elremex.Sdml
{
	/// <summary>
	/// Connects a Comment to a MultipleAssociation or DomainEntity
	/// </summary>
	public static class CommentReferencesSubjectsBuilder
	{
		#region Validation methods
		/// <summary>
		/// Determines whether the specified ModelElement is valid source for the link relationship.
		/// </summary>
		/// <param name="candidate">The candidate ModelElement.</param>
		/// <returns> True if the element is a source for the link relationship. </returns>
		public static bool CanAcceptSource(ModelElement candidate)
		{
			// A null candidate is refused rather than thrown on, so the connect tool can probe
			// empty space while the mouse moves.
			if (candidate == null)
			{
				return false;
			}
			// Only a Comment can start this link. Any other element, including a subclass-free
			// association or entity, is refused.
			if (candidate is Comment)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether the specified ModelElement is valid target for the link relationship.
		/// </summary>
		/// <param name="candidate">The candidate ModelElement.</param>
		/// <returns> True if the element is a target for the link relationship. </returns>
		public static bool CanAcceptTarget(ModelElement candidate)
		{
			if (candidate == null)
			{
				return false;
			}
			// Both kinds of subject are accepted, so a comment can point at an entity or at a
			// multi-way association.
			if (candidate is MultipleAssociation)
			{
				return true;
			}
			if (candidate is DomainEntity)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether the specified two ModelElements are valid source and target for the CommentReferencesSubjects link.
		/// </summary>
		/// <param name="candidateSource">The candidate source ModelElement.</param>
		/// <param name="candidateTarget">The candidate target ModelElement.</param>
		/// <returns> True if the pair can be accepted. </returns>
		public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
		{
			// A target without a source is a caller error and throws. Both being null only means
			// nothing is selected yet, and returns false.
			if (candidateSource == null && candidateTarget != null)
			{
				throw new ArgumentNullException("candidateSource");
			}
			if (candidateSource == null)
			{
				return false;
			}
			bool result = CanAcceptSource(candidateSource);
			// With no target yet, the answer is just whether the source can start a link. This is
			// the case used for cursor feedback before a target is chosen.
			if (!result || candidateTarget == null)
			{
				return result;
			}

			if (candidateSource is Comment)
			{
				if (candidateTarget is MultipleAssociation)
				{
					// Verify that multiplicities are allowed for the link relationship.
					Comment source = (Comment)candidateSource;
					MultipleAssociation target = (MultipleAssociation)candidateTarget;
					// A second link between the same comment and subject is refused, so each pair
					// is linked at most once.
					if (target == null || source == null || CommentReferencesSubjects.GetLinks(source, target).Count > 0)
					{
						return false;
					}

					return true;
				}
				if (candidateTarget is DomainEntity)
				{
					// Verify that multiplicities are allowed for the link relationship.
					Comment source = (Comment)candidateSource;
					DomainEntity target = (DomainEntity)candidateTarget;
					// The same one-link-per-pair rule applies to entities as to multi-way
					// associations.
					if (target == null || source == null || CommentReferencesSubjects.GetLinks(source, target).Count > 0)
					{
						return false;
					}

					return true;
				}
			}

			// Any target that is neither a MultipleAssociation nor a DomainEntity ends here and is
			// refused.
			return false;
		}
		#endregion

		#region Connector methods

		/// <summary>
		/// Creates a new link relationship between the specified source and target elements.
		/// </summary>
		/// <param name="source">The source ModelElement</param>
		/// <param name="target">The target ModelElement</param>
		/// <returns>A new link instance.</returns>
		public static ElementLink Connect(ModelElement source, ModelElement target)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			// The validity and duplicate checks run again here, so a caller that skipped
			// CanAcceptSourceAndTarget still cannot create a refused or duplicate link.
			if (CanAcceptSourceAndTarget(source, target))
			{
				if (source is Comment)
				{
					if (target is MultipleAssociation)
					{
						Comment sourceElement = (Comment)source;
						MultipleAssociation targetElement = (MultipleAssociation)target;
						ElementLink link = new CommentReferencesSubjects(sourceElement, targetElement);
						// A unique name is given only when the link class has a name property.
						// Otherwise this step is skipped.
						if (DomainClassInfo.HasNameProperty(link)) DomainClassInfo.SetUniqueName(link);
						return link;
					}
					if (target is DomainEntity)
					{
						Comment sourceElement = (Comment)source;
						DomainEntity targetElement = (DomainEntity)target;
						ElementLink link = new CommentReferencesSubjects(sourceElement, targetElement);
						if (DomainClassInfo.HasNameProperty(link)) DomainClassInfo.SetUniqueName(link);
						return link;
					}
				}
			}
			// This is reached for any pair that validation refuses, including a duplicate link.
			throw new InvalidOperationException();
		}
		#endregion
	}
}
