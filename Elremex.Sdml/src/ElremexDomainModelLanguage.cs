using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace Elremex.Sdml
{
	#region DomainModelHasElements class

	/// <summary>
	/// Represents DomainRelationship DomainModelHasElements.
	/// </summary>
	[DisplayNameResource("Elremex.Sdml.DomainModelHasElements.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainRelationship(IsEmbedding = true)]
	[DescriptionResource("Elremex.Sdml.DomainModelHasElements.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("8a10ea3e-0cfa-4d42-9864-f10b53c65563")]
	public class DomainModelHasElements : ElementLink
	{
		#region Constructor, domain relationship id

		/// <summary>
		/// Domain Relationship Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x8a10ea3e, 0x0cfa, 0x4d42, 0x98, 0x64, 0xf1, 0x0b, 0x53, 0xc6, 0x55, 0x63);

		/// <summary>
		/// DomainRole DomainModel
		/// </summary>
		public static readonly System.Guid DomainModelDomainRoleId = new System.Guid(0x2517e52c, 0x22ed, 0x449b, 0xbb, 0xcd, 0x82, 0x2c, 0x59, 0x0e, 0x1c, 0x84);

		/// <summary>
		/// DomainRole Element
		/// </summary>
		public static readonly System.Guid ElementDomainRoleId = new System.Guid(0x5ae72850, 0xc67d, 0x4d70, 0xb9, 0xf8, 0xb5, 0x9e, 0xf0, 0xee, 0xcb, 0x69);

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="source">DomainClass DomainModel takes part in relationship as domain role DomainModel.</param>
		/// <param name="target">DomainClass Element takes part in relationship as domain role Element.</param>
		public DomainModelHasElements(DomainModel source, DomainElement target)
			: base(source != null ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(DomainModelDomainRoleId, source), new RoleAssignment(ElementDomainRoleId, target) }, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="store"><see cref="Store"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public DomainModelHasElements(Store store, params RoleAssignment[] roleAssignments)
			: base(store != null ? store.DefaultPartition : null, roleAssignments, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="store"><see cref="Store"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of property assignments for the new link.</param>
		public DomainModelHasElements(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public DomainModelHasElements(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of property assignments for the new link.</param>
		public DomainModelHasElements(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{ }

		#endregion
		#region DomainModel domain role

		/// <summary>
		/// DomainRole DomainModel
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.DomainModelHasElements/DomainModel.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.DomainModelHasElements/DomainModel.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.SourceRole, PropertyName = "Elements", PropertyDisplayNameKey = "Elremex.Sdml.DomainModelHasElements/DomainModel.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DomainObjectId("2517e52c-22ed-449b-bbcd-822c590e1c84")]
		public virtual DomainModel DomainModel
		{
			[DebuggerStepThrough]
			get
			{
				// This is a direct cast, so a role player of another type throws
				// InvalidCastException instead of yielding null.
				return (DomainModel)DomainRoleInfo.GetRolePlayer(this, DomainModelDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Setting this moves the link to another model. The Element role is ZeroOne, so
				// the element stays in exactly one model.
				DomainRoleInfo.SetRolePlayer(this, DomainModelDomainRoleId, value);
			}
		}

		/// <summary>
		/// Helper Method to get linked element.
		/// </summary>
		[DebuggerStepThrough]
		public static DomainModel GetDomainModel(DomainElement element)
		{
			// The element plays the Element role, so it is looked up by ElementDomainRoleId and
			// the opposite player is returned. The "as" cast gives null when the element has no
			// model or the linked player is not a DomainModel.
			return DomainRoleInfo.GetLinkedElement(element, ElementDomainRoleId) as DomainModel;
		}
		
		/// <summary>
		/// Helper Method to Set linked element.
		/// </summary>
		[DebuggerStepThrough]
		public static void SetDomainModel(DomainElement element, DomainModel newDomainModel)
		{
			// This keys on the element's role, so the element's single model link is replaced or
			// created. Passing null for newDomainModel clears it, and because PropagatesDelete is
			// set on Element, removing that link may delete the element.
			DomainRoleInfo.SetLinkedElement(element, ElementDomainRoleId, newDomainModel);
		}

		#endregion
		#region Element domain role

		/// <summary>
		/// DomainRole Element
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.DomainModelHasElements/Element.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.DomainModelHasElements/Element.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.TargetRole, PropertyName = "DomainModel", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne, PropagatesDelete=true)]
		[DomainObjectId("5ae72850-c67d-4d70-b9f8-b59ef0eecb69")]
		public virtual DomainElement Element
		{
			[DebuggerStepThrough]
			get
			{
				// This is a direct cast. A player of another type throws InvalidCastException.
				return (DomainElement)DomainRoleInfo.GetRolePlayer(this, ElementDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Changing the Element player re-targets this link. The old element keeps its
				// identity but loses this containment link.
				DomainRoleInfo.SetRolePlayer(this, ElementDomainRoleId, value);
			}
		}

		#endregion
		#region Helper methods

		/// <summary>
		/// Gets <see cref="LinkedElementCollection{DomainElement}"/> of <see cref="DomainElement"/> elements linked with <see cref="DomainModelHasElements"/> links.
		/// </summary>
		[DebuggerStepThrough]
		public static LinkedElementCollection<DomainElement> GetElements(DomainModel element)
		{
			// This is a live view over the links where the model plays the DomainModel role, not a
			// snapshot. Adding to or removing from it creates or deletes DomainModelHasElements
			// links, so it must run inside a store transaction.
			return new LinkedElementCollection<DomainElement>(element, DomainModelDomainRoleId);
		}

		/// <summary>
		/// Gets list of <see cref="DomainModelHasElements"/> links.
		/// </summary>
		[DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<DomainModelHasElements> GetLinksToElements(DomainModel domainModelInstance)
		{
			// This is a read-only snapshot of the links, empty when the model holds no elements.
			return DomainRoleInfo.GetElementLinks<DomainModelHasElements>(domainModelInstance, DomainModelDomainRoleId);
		}

		/// <summary>
		/// Gets reference to <see cref="DomainModel"/> element for <see cref="DomainModelHasElements"/> link.
		/// </summary>
		[DebuggerStepThrough]
		public static DomainModelHasElements GetLinkToDomainModel(DomainElement elementInstance)
		{
			IList<DomainModelHasElements> elementLinks = DomainRoleInfo.GetElementLinks<DomainModelHasElements>(elementInstance, ElementDomainRoleId);
			// At most one link is expected here because the Element role is ZeroOne. An element
			// that no model holds yet has no link, so the result is null rather than an exception.
			if (elementLinks.Count == 0)
			{
				return null;
			}
			// If more than one link were present, only the first in store order is returned.
			return elementLinks[0];
		}

		/// <summary>
		/// Gets list of <see cref="DomainModelHasElements"/> links between <paramref name="source"/> and <paramref name="target"/> elements.
		/// </summary>
		[DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<DomainModelHasElements> GetLinks(DomainModel source, DomainElement target)
		{
			// Results are collected into a new list so the caller gets a read-only copy.
			List<DomainModelHasElements> result = new List<DomainModelHasElements>();
			// get links from source
			IList<DomainModelHasElements> elementLinksFromSource = DomainRoleInfo.GetElementLinks<DomainModelHasElements>(source, DomainModelDomainRoleId);
			foreach (DomainModelHasElements link in elementLinksFromSource)
			{
				// Equals is called on target, so a null target throws NullReferenceException even
				// when the source has no links. The match compares the Element role player of each
				// link.
				if (target.Equals(link.Element))
				{
					result.Add(link);
				}
			}
			// This is a fresh list, so later changes to the store do not show up in it. It is
			// empty, not null, when nothing matches.
			return result.AsReadOnly();
		}
		
		/// <summary>
		/// Gets <see cref="DomainModelHasElements"/> link between <paramref name="source"/> and <paramref name="target"/> elements.
		/// </summary>
		[DebuggerStepThrough]
		public static DomainModelHasElements GetLink(DomainModel source, DomainElement target)
		{
			// get links from source
			IList<DomainModelHasElements> elementLinksFromSource = DomainRoleInfo.GetElementLinks<DomainModelHasElements>(source, DomainModelDomainRoleId);
			foreach (DomainModelHasElements link in elementLinksFromSource)
			{
				// This returns the first matching link in the order the store lists them, or null.
				// Any further links between the same pair are ignored; use GetLinks to see them
				// all.
				if (target.Equals(link.Element))
				{
					return link;
				}
			}
			return null;
		}

		#endregion
	}

	#endregion
	#region CommentReferencesSubjects class

	/// <summary>
	/// Represents DomainRelationship CommentReferencesSubjects.
	/// </summary>
	[DisplayNameResource("Elremex.Sdml.CommentReferencesSubjects.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainRelationship]
	[DescriptionResource("Elremex.Sdml.CommentReferencesSubjects.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("f2151a3a-272a-4f32-8bab-8ed52669dff6")]
	public class CommentReferencesSubjects : ElementLink
	{
		#region Constructor, domain relationship id

		/// <summary>
		/// Domain Relationship Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xf2151a3a, 0x272a, 0x4f32, 0x8b, 0xab, 0x8e, 0xd5, 0x26, 0x69, 0xdf, 0xf6);

		/// <summary>
		/// DomainRole Comment
		/// </summary>
		public static readonly System.Guid CommentDomainRoleId = new System.Guid(0x57d2a93c, 0x7055, 0x4cbf, 0x81, 0xa8, 0xef, 0xfa, 0x40, 0x14, 0x8f, 0xe7);

		/// <summary>
		/// DomainRole Subject
		/// </summary>
		public static readonly System.Guid SubjectDomainRoleId = new System.Guid(0x7cc0ce36, 0x8a13, 0x4086, 0x86, 0x88, 0xb3, 0x89, 0x04, 0xaa, 0xf4, 0x9c);

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="source">DomainClass Comment takes part in relationship as domain role Comment.</param>
		/// <param name="target">DomainClass Subject takes part in relationship as domain role Subject.</param>
		public CommentReferencesSubjects(Comment source, DomainElement target)
			: base(source != null ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(CommentDomainRoleId, source), new RoleAssignment(SubjectDomainRoleId, target) }, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="store"><see cref="Store"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public CommentReferencesSubjects(Store store, params RoleAssignment[] roleAssignments)
			: base(store != null ? store.DefaultPartition : null, roleAssignments, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="store"><see cref="Store"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of property assignments for the new link.</param>
		public CommentReferencesSubjects(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public CommentReferencesSubjects(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of property assignments for the new link.</param>
		public CommentReferencesSubjects(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{ }

		#endregion
		#region Comment domain role

		/// <summary>
		/// DomainRole Comment
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.CommentReferencesSubjects/Comment.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.CommentReferencesSubjects/Comment.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.SourceRole, PropertyDisplayNameKey = "Elremex.Sdml.CommentReferencesSubjects/Comment.PropertyDisplayName", PropertyName = "Subjects", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DomainObjectId("57d2a93c-7055-4cbf-81a8-effa40148fe7")]
		public virtual Comment Comment
		{
			[DebuggerStepThrough]
			get
			{
				// This is a direct cast. A player that is not a Comment throws
				// InvalidCastException.
				return (Comment)DomainRoleInfo.GetRolePlayer(this, CommentDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Unlike the embedding relationships, PropagatesDelete is not set on this
				// relationship, so deleting the link leaves both the comment and the subject in
				// place.
				DomainRoleInfo.SetRolePlayer(this, CommentDomainRoleId, value);
			}
		}

		/// <summary>
		/// Helper Method to get linked element.
		/// </summary>
		[DebuggerStepThrough]
		public static LinkedElementCollection<Comment> GetComments(DomainElement element)
		{
			// The argument plays the Subject role, so this uses SubjectDomainRoleId and yields the
			// comments that reference it. The collection is live; changes to it create or delete
			// links inside a transaction.
			return new LinkedElementCollection<Comment>(element, SubjectDomainRoleId);
		}
		
		#endregion
		#region Subject domain role

		/// <summary>
		/// DomainRole Subject
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.CommentReferencesSubjects/Subject.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.CommentReferencesSubjects/Subject.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.TargetRole, PropertyName = "Comments", PropertyDisplayNameKey = "Elremex.Sdml.CommentReferencesSubjects/Subject.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[DomainObjectId("7cc0ce36-8a13-4086-8688-b38904aaf49c")]
		public virtual DomainElement Subject
		{
			[DebuggerStepThrough]
			get
			{
				// The Subject may be any DomainElement, so only the base type is cast to.
				return (DomainElement)DomainRoleInfo.GetRolePlayer(this, SubjectDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetRolePlayer(this, SubjectDomainRoleId, value);
			}
		}

		/// <summary>
		/// Helper Method to get linked element.
		/// </summary>
		[DebuggerStepThrough]
		public static LinkedElementCollection<DomainElement> GetSubjects(Comment element)
		{
			// The argument plays the Comment role, so this yields every element the comment refers
			// to. Both roles are ZeroMany, so one element may carry several comments and one
			// comment may refer to several elements.
			return new LinkedElementCollection<DomainElement>(element, CommentDomainRoleId);
		}

		#endregion
		#region Helper methods

		/// <summary>
		/// Gets <see cref="CommentReferencesSubjects"/> links to Subject object.
		/// </summary>
		[DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<CommentReferencesSubjects> GetLinksToSubjects(Comment commentInstance)
		{
			// This returns links, not elements, for callers that need to delete or inspect the
			// link itself.
			return DomainRoleInfo.GetElementLinks<CommentReferencesSubjects>(commentInstance, CommentDomainRoleId);
		}

		/// <summary>
		/// Gets <see cref="CommentReferencesSubjects"/> links to Comment object.
		/// </summary>
		[DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<CommentReferencesSubjects> GetLinksToComments(DomainElement subjectInstance)
		{
			// This is the reverse lookup from a subject to the links of every comment that names
			// it. It is empty when there are none.
			return DomainRoleInfo.GetElementLinks<CommentReferencesSubjects>(subjectInstance, SubjectDomainRoleId);
		}
		
		/// <summary>
		/// Gets list of <see cref="CommentReferencesSubjects"/> links between <paramref name="source"/> and <paramref name="target"/> elements.
		/// </summary>
		[DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<CommentReferencesSubjects> GetLinks(Comment source, DomainElement target)
		{
			// This is collected into a new list and returned read-only.
			List<CommentReferencesSubjects> result = new List<CommentReferencesSubjects>();
			// get links from source
			IList<CommentReferencesSubjects> elementLinksFromSource = DomainRoleInfo.GetElementLinks<CommentReferencesSubjects>(source, CommentDomainRoleId);
			foreach (CommentReferencesSubjects link in elementLinksFromSource)
			{
				// As above, a null target throws before any comparison is made. Matching is by the
				// Subject role player.
				if (target.Equals(link.Subject))
				{
					result.Add(link);
				}
			}
			return result.AsReadOnly();
		}
		
		/// <summary>
		/// Gets <see cref="CommentReferencesSubjects"/> link between <paramref name="source"/> and <paramref name="target"/> elements.
		/// </summary>
		[DebuggerStepThrough]
		public static CommentReferencesSubjects GetLink(Comment source, DomainElement target)
		{
			// get links from source
			IList<CommentReferencesSubjects> elementLinksFromSource = DomainRoleInfo.GetElementLinks<CommentReferencesSubjects>(source, CommentDomainRoleId);
			foreach (CommentReferencesSubjects link in elementLinksFromSource)
			{
				// This returns the first link in store order, or null when the comment does not
				// refer to target.
				if (target.Equals(link.Subject))
				{
					return link;
				}
			}
			return null;
		}

		#endregion
	}

	#endregion
	#region DomainEnumHasValues class

	/// <summary>
	/// Represents DomainRelationship DomainEnumHasValues.
	/// </summary>
	[DescriptionResource("Elremex.Sdml.DomainEnumHasValues.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("Elremex.Sdml.DomainEnumHasValues.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainRelationship(IsEmbedding = true)]
	[DomainObjectId("db6b491e-fca4-4d07-8665-ba365641bf0b")]
	public class DomainEnumHasValues : ElementLink
	{
		#region Constructor, domain relationship id

		/// <summary>
		/// Domain Relationship Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xdb6b491e, 0xfca4, 0x4d07, 0x86, 0x65, 0xba, 0x36, 0x56, 0x41, 0xbf, 0x0b);

		/// <summary>
		/// DomainRole DomainEnum
		/// </summary>
		public static readonly System.Guid DomainEnumDomainRoleId = new System.Guid(0x55de075a, 0x07bc, 0x4471, 0x90, 0x65, 0x75, 0x93, 0xb9, 0xd7, 0x94, 0xcd);

		/// <summary>
		/// DomainRole EnumValue
		/// </summary>
		public static readonly System.Guid EnumValueDomainRoleId = new System.Guid(0x0928c44c, 0x3627, 0x4bd7, 0xb6, 0x9b, 0xd7, 0x9a, 0x11, 0x62, 0x40, 0x09);

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="source">DomainClass DomainEnum takes part in relationship as domain role DomainEnum.</param>
		/// <param name="target">DomainClass EnumValue takes part in relationship as domain role EnumValue.</param>
		public DomainEnumHasValues(DomainEnum source, EnumValue target)
			: base(source != null ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(DomainEnumDomainRoleId, source), new RoleAssignment(EnumValueDomainRoleId, target) }, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="store"><see cref="Store"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public DomainEnumHasValues(Store store, params RoleAssignment[] roleAssignments)
			: base(store != null ? store.DefaultPartition : null, roleAssignments, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="store"><see cref="Store"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of property assignments for the new link.</param>
		public DomainEnumHasValues(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(store != null ? store.DefaultPartition : null, roleAssignments, propertyAssignments)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public DomainEnumHasValues(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{ }

		/// <summary>
		/// Creates link between two elements.
		/// </summary>
		/// <param name="partition"><see cref="Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of property assignments for the new link.</param>
		public DomainEnumHasValues(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{ }

		#endregion
		#region DomainEnum domain role

		/// <summary>
		/// DomainRole DomainEnum
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.DomainEnumHasValues/DomainEnum.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.DomainEnumHasValues/DomainEnum.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.SourceRole, PropertyName = "Values", PropertyDisplayNameKey = "Elremex.Sdml.DomainEnumHasValues/DomainEnum.PropertyDisplayName", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.OneMany)]
		[DomainObjectId("55de075a-07bc-4471-9065-7593b9d794cd")]
		public virtual DomainEnum DomainEnum
		{
			[DebuggerStepThrough]
			get
			{
				// This is a direct cast, so a non-DomainEnum player throws InvalidCastException.
				return (DomainEnum)DomainRoleInfo.GetRolePlayer(this, DomainEnumDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetRolePlayer(this, DomainEnumDomainRoleId, value);
			}
		}

		/// <summary>
		/// Helper Method to get linked element.
		/// </summary>
		[DebuggerStepThrough]
		public static DomainEnum GetDomainEnum(EnumValue element)
		{
			// The value plays the EnumValue role, which is One, so a value in a valid model always
			// has an enum. The result can still be null for a value not yet linked, for example
			// during creation.
			return DomainRoleInfo.GetLinkedElement(element, EnumValueDomainRoleId) as DomainEnum;
		}
		
		/// <summary>
		/// Helper Method to Set linked element.
		/// </summary>
		[DebuggerStepThrough]
		public static void SetDomainEnum(EnumValue element, DomainEnum newDomainEnum)
		{
			// Replacing the enum moves the value. Clearing it breaks the One multiplicity, which
			// the modeling framework may report during validation.
			DomainRoleInfo.SetLinkedElement(element, EnumValueDomainRoleId, newDomainEnum);
		}

		#endregion
		#region EnumValue domain role

		/// <summary>
		/// DomainRole EnumValue
		/// </summary>
		[DisplayNameResource("Elremex.Sdml.DomainEnumHasValues/EnumValue.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Elremex.Sdml.DomainEnumHasValues/EnumValue.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.TargetRole, PropertyName = "DomainEnum", Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropertyDisplayNameKey = "Elremex.Sdml.DomainEnumHasValues/EnumValue.PropertyDisplayName", PropagatesCopy=true, PropagatesDelete=true)]
		[DomainObjectId("0928c44c-3627-4bd7-b69b-d79a11624009")]
		public virtual EnumValue EnumValue
		{
			[DebuggerStepThrough]
			get
			{
				// PropagatesCopy and PropagatesDelete on this role mean that copying an enum
				// carries its values along and deleting it removes them.
				return (EnumValue)DomainRoleInfo.GetRolePlayer(this, EnumValueDomainRoleId);
			}
			[DebuggerStepThrough]
			set
			{
				// Re-pointing the value makes this link refer to another value. The previous value
				// is left without an enum.
				DomainRoleInfo.SetRolePlayer(this, EnumValueDomainRoleId, value);
			}
		}

		/// <summary>
		/// Helper Method to get linked element.
		/// </summary>
		[DebuggerStepThrough]
		public static LinkedElementCollection<EnumValue> GetValues(DomainEnum element)
		{
			// DomainEnum is OneMany on Values, so an enum is expected to hold at least one value.
			// This live collection still allows removal down to zero inside a transaction.
			return new LinkedElementCollection<EnumValue>(element, DomainEnumDomainRoleId);
		}

		/// <summary>
		/// Gets list of <see cref="DomainEnumHasValues"/> links.
		/// </summary>
		[DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<DomainEnumHasValues> GetLinksToValues(DomainEnum domainEnumInstance)
		{
			// This is a read-only snapshot of the value links, in store order.
			return DomainRoleInfo.GetElementLinks<DomainEnumHasValues>(domainEnumInstance, DomainEnumDomainRoleId);
		}

		/// <summary>
		/// Gets reference to <see cref="DomainEnum"/> element for <see cref="DomainEnumHasValues"/> link.
		/// </summary>
		[DebuggerStepThrough]
		public static DomainEnumHasValues GetLinkToDomainEnum(EnumValue enumValueInstance)
		{
			IList<DomainEnumHasValues> elementLinks = DomainRoleInfo.GetElementLinks<DomainEnumHasValues>(enumValueInstance, EnumValueDomainRoleId);
			// The One multiplicity makes a second link unexpected. An empty result, as with an
			// unlinked value, yields null.
			if (elementLinks.Count == 0)
			{
				return null;
			}
			return elementLinks[0];
		}

		/// <summary>
		/// Gets list of <see cref="DomainEnumHasValues"/> links between <paramref name="source"/> and <paramref name="target"/> elements.
		/// </summary>
		[DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<DomainEnumHasValues> GetLinks(DomainEnum source, EnumValue target)
		{
			// This is collected into a new list, as in the other relationships.
			List<DomainEnumHasValues> result = new List<DomainEnumHasValues>();
			// get links from source
			IList<DomainEnumHasValues> elementLinksFromSource = DomainRoleInfo.GetElementLinks<DomainEnumHasValues>(source, DomainEnumDomainRoleId);
			foreach (DomainEnumHasValues link in elementLinksFromSource)
			{
				// A null target throws here. Matching is by the EnumValue role player.
				if (target.Equals(link.EnumValue))
				{
					result.Add(link);
				}
			}
			return result.AsReadOnly();
		}
		
		/// <summary>
		/// Gets <see cref="DomainEnumHasValues"/> link between <paramref name="source"/> and <paramref name="target"/> elements.
		/// </summary>
		[DebuggerStepThrough]
		public static DomainEnumHasValues GetLink(DomainEnum source, EnumValue target)
		{
			// get links from source
			IList<DomainEnumHasValues> elementLinksFromSource = DomainRoleInfo.GetElementLinks<DomainEnumHasValues>(source, DomainEnumDomainRoleId);
			foreach (DomainEnumHasValues link in elementLinksFromSource)
			{
				// This returns the first match in store order, or null.
				if (target.Equals(link.EnumValue))
				{
					return link;
				}
			}
			return null;
		}

		#endregion
	}

	#endregion
}
