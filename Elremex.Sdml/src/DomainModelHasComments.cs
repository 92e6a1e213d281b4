using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Elremex.Sdml
{
	/// <summary>
	/// DomainRelationship DomainModelHasComments.
	/// </summary>
	[DomainObjectId("2c78f6e7-aa64-4470-be90-6ced5234a5de")]
	[CLSCompliant(true)]
	[DomainRelationship(IsEmbedding=true)]
	[DisplayNameResource("Elremex.Sdml.DomainModelHasComments.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Elremex.Sdml.DomainModelHasComments.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	public class DomainModelHasComments : ElementLink
	{
		#region Constructor methods
		
		/// <summary>
		/// DomainModelHasComments domain relationship constructor.
		/// </summary>
		public DomainModelHasComments(DomainModel source, Comment target)
			: base(source != null ? source.Partition : null,
					new RoleAssignment(DomainModelHasComments.DomainModelDomainRoleId, source),
					new RoleAssignment(DomainModelHasComments.CommentDomainRoleId, target))
		{
		
		}
		
		/// <summary>
		/// DomainModelHasComments domain relationship constructor.
		/// </summary>
		public DomainModelHasComments(Store store, params RoleAssignment[] roleAssignments)	
			: base(store != null ? store.DefaultPartition : null, roleAssignments) 
		{
		
		}
		
		/// <summary>
		/// DomainModelHasComments domain relationship constructor.
		/// </summary>
		public DomainModelHasComments(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)	
			: base(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments) 
		{
		
		}
		
		/// <summary>
		/// DomainModelHasComments domain relationship constructor.
		/// </summary>
		public DomainModelHasComments(Partition partition, params RoleAssignment[] roleAssignments)	
			: base(partition, roleAssignments) 
		{
		
		}
		
		/// <summary>
		/// DomainModelHasComments domain relationship constructor.
		/// </summary>
		public DomainModelHasComments(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)	
			: base(partition, roleAssignments, propertyAssignments) 
		{
		
		}

		#endregion
		#region Domain Classes

		/// <summary>
		/// Domain Class Elremex.Sdml.DomainModelHasComments.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x2c78f6e7, 0xaa64, 0x4470, 0xbe, 0x90, 0x6c, 0xed, 0x52, 0x34, 0xa5, 0xde);

		#endregion
		#region Domain Roles

		/// <summary>
		/// Domain Role DomainModel.
		/// The domain class is at the source end of this DomainRole.
		/// </summary>
		public static readonly Guid DomainModelDomainRoleId = new Guid(0xd3ada439, 0x0bfd, 0x4250, 0x8f, 0x27, 0x3c, 0x5b, 0x60, 0xd1, 0xe1, 0x48);
		
		/// <summary>
		/// Gets or sets the value of domain property DomainModel.Comments.
		/// </summary>
		[DomainRole(DomainRoleOrder.Source, PropertyName="Comments", PropertyDisplayNameKey="Elremex.Sdml.DomainModelHasComments/DomainModel.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DescriptionResource("Elremex.Sdml.DomainModelHasComments/DomainModel.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("Elremex.Sdml.DomainModelHasComments/DomainModel.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("d3ada439-0bfd-4250-8f27-3c5b60d1e148")]
		public virtual DomainModel DomainModel
		{
			// DebuggerStepThrough on each accessor keeps the debugger from stopping inside these
			// one-line role lookups.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The direct cast throws if the role player is not a DomainModel. GetDomainModel
				// uses "as" and returns null instead.
				return (DomainModel)DomainRoleInfo.GetRolePlayer(this, DomainModelDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Changing the source role player moves the embedded comment to another model
				// without creating a new link.
				DomainRoleInfo.SetRolePlayer(this, DomainModelDomainRoleId, value);
			}
		}

		/// <summary>
		/// Returns the DomainModel related to
		/// the passed Comment instance through an instance of DomainModelHasComments.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static DomainModel GetDomainModel(Comment element)
		{
			// The Comment role is ZeroOne, so a comment may legitimately have no model. In that
			// case the result is null rather than an exception.
			return DomainRoleInfo.GetLinkedElement(element, DomainModelHasComments.CommentDomainRoleId) as DomainModel;
		}

		/// <summary>
		/// Relates the passed DomainModel and Comment instances through a new instance of DomainModelHasComments.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetDomainModel(Comment element, DomainModel newDomainModel)
		{
			// With ZeroOne on the Comment side, setting a new model replaces any previous owner
			// instead of adding a second one.
			DomainRoleInfo.SetLinkedElement(element, DomainModelHasComments.CommentDomainRoleId, newDomainModel);
		}

		/// <summary>
		/// Domain Role Comment.
		/// The domain class is at the target end of this DomainRole.
		/// </summary>
		public static readonly Guid CommentDomainRoleId = new Guid(0x89ca4337, 0x32a4, 0x40b1, 0xbb, 0x1f, 0x25, 0xd1, 0xf7, 0xce, 0xe7, 0x0e);
		
		/// <summary>
		/// Gets or sets the value of domain property Comment.DomainModel.
		/// </summary>
		[DomainRole(DomainRoleOrder.Target, PropertyName="DomainModel", PropertyDisplayNameKey="Elremex.Sdml.DomainModelHasComments/Comment.PropertyDisplayName", PropagatesDelete=true, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[DescriptionResource("Elremex.Sdml.DomainModelHasComments/Comment.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("Elremex.Sdml.DomainModelHasComments/Comment.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("89ca4337-32a4-40b1-bb1f-25d1f7cee70e")]
		public virtual Comment Comment
		{
			// Same step-through treatment as the DomainModel accessors.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The direct cast fails if the target player is not a Comment.
				return (Comment)DomainRoleInfo.GetRolePlayer(this, CommentDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The Comment role has PropagatesDelete set, so deleting this link also deletes
				// the comment it holds. Swapping the player leaves the old comment without an
				// owner.
				DomainRoleInfo.SetRolePlayer(this, CommentDomainRoleId, value);
			}
		}

		/// <summary>
		/// Returns a strongly typed LinkedElementCollection&lt;Comment&gt; containing all elements related to
		/// the passed DomainModel instance through an instance of DomainModelHasComments.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static LinkedElementCollection<Comment> GetComments(DomainModel element)
		{
			// The collection is a live view over the links, not a copy. Changing it creates or
			// deletes DomainModelHasComments links and needs a store transaction.
			return new LinkedElementCollection<Comment>(element, DomainModelHasComments.DomainModelDomainRoleId);
		}

		/// <summary>
		/// Returns a typed ReadOnlyCollection&lt;DomainModelHasComments&gt; containing all
		/// ElementLinks of type DomainModelHasComments for which the passed
		/// DomainModel instance participates in the
		/// DomainModelHasComments property.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<DomainModelHasComments> GetLinksToComments(DomainModel domainModelInstance)
		{
			// The Comments side is ZeroMany, so a model without comments gives an empty
			// collection.
			return DomainRoleInfo.GetElementLinks<DomainModelHasComments>(domainModelInstance, DomainModelHasComments.DomainModelDomainRoleId);
		}

		/// <summary>
		/// Returns the typed DomainModelHasComments link for which the
		/// passed Comment instance participates in the
		/// DomainModelHasComments property, or null if no such link
		/// exists.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static DomainModelHasComments GetLinkToDomainModel(Comment commentInstance)
		{
			// ZeroOne on the Comment role allows at most one link, so only the first entry is
			// used.
			IList<DomainModelHasComments> links = DomainRoleInfo.GetElementLinks<DomainModelHasComments>(commentInstance, DomainModelHasComments.CommentDomainRoleId);
			// A free-standing comment yields null rather than throwing.
			return links.Count > 0 ? links[0] : null;
		}

		/// <summary>
		/// Returns all DomainModelHasComments objects that
		/// link the specified source to the specified target.
		/// </summary>
		/// <param name="source">The instance that plays the DomainModel role.</param>
		/// <param name="target">The instance that plays the Comment role.</param>
		/// <returns>
		/// A read-only collection of the DomainModelHasComments instances that link
		/// the source to the target; empty if no such link exists.
		/// </returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static ReadOnlyCollection<DomainModelHasComments> GetLinks(DomainModel source, Comment target)
		{
			// Every matching link is collected, so duplicate links between the same pair all
			// appear.
			List<DomainModelHasComments> links = new List<DomainModelHasComments>();
			// Only the model's links are scanned, so the cost grows with the model's comment
			// count.
			IList<DomainModelHasComments> allLinks = DomainRoleInfo.GetElementLinks<DomainModelHasComments>(source, DomainModelHasComments.DomainModelDomainRoleId);
			foreach (DomainModelHasComments link in allLinks)
			{
				 // target must not be null, because calling Equals on it would throw.
				 if (target.Equals(link.Comment))
				{
					links.Add(link);
				}
			}
			// The caller gets a read-only wrapper over the list built here.
			return links.AsReadOnly();
		}

		/// <summary>
		/// Returns a link between the DomainModel and
		/// Comment, of type DomainModelHasComments that
		/// exists between the passed instances.
		/// </summary>
		/// <param name="source">The DomainModel instance.</param>
		/// <param name="target">The Comment instance.</param>
		/// <returns>
		/// The link between source and target, or null if 
		/// no link exists between the specified instances.
		/// </returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static DomainModelHasComments GetLink(DomainModel source, Comment target)
		{
			// The scan returns the first match in the store's link order.
			IList<DomainModelHasComments> links = DomainRoleInfo.GetElementLinks<DomainModelHasComments>(source, DomainModelHasComments.DomainModelDomainRoleId);
			foreach (DomainModelHasComments link in links)
			{
			 	// target must not be null, because calling Equals on it would throw.
			 	if (target.Equals(link.Comment))
				{
					return link;
				}
			}
			// Null means the model and comment are not linked.
			return null;
		}
		#endregion
	}
}
