using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	#region GeneralizationSerializer
	/// <summary>
	/// Serializer for Generalization: written in short form, as a moniker of the sub-entity in the
	/// parent's "subEntities"; its references are qualified as the framework qualifies them.
	/// </summary>
	public class GeneralizationSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>XML tag of the relationship in full form.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "generalization"; } }
	}
	#endregion

	#region CommentReferencesSubjectsSerializer
	/// <summary>
	/// Serializer for CommentReferencesSubjects: written in short form, as monikers of the subjects
	/// in the comment's "subjects".
	/// </summary>
	public class CommentReferencesSubjectsSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>XML tag of the relationship in full form.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "commentReferencesSubjects"; } }
	}
	#endregion

	#region AssociationEntityRelationshipSerializer
	/// <summary>
	/// Serializer for AssociationEntityRelationship: written in short form, as a moniker of the
	/// association class in the multiple association's "associationClass".
	/// </summary>
	public class AssociationEntityRelationshipSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>XML tag of the relationship in full form.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "associationEntityRelationship"; } }
	}
	#endregion
}
