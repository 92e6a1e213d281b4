using System;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Elremex.Sdml
{
	#region CommentBoxShapeSerializer
	/// <summary>
	/// Serializer for a comment box: its bounds, the moniker of its element and its nested shapes.
	/// </summary>
	public class CommentBoxShapeSerializer : NodeShapeSerializer
	{
		/// <summary>XML tag of the shape.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "commentBoxShape"; } }

		/// <summary>XML tag of a moniker of the shape.</summary>
		public override string MonikerTagName { [DebuggerStepThrough] get { return "commentBoxShapeMoniker"; } }

		/// <summary>
		/// Creates the shape with the id it was written with.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new CommentBoxShape(partition, IdAssignment(reader));
		}
	}
	#endregion

	#region MultipleAssociationShapeSerializer
	/// <summary>
	/// Serializer for a multiple association: its bounds, the moniker of its element and its nested shapes.
	/// </summary>
	public class MultipleAssociationShapeSerializer : NodeShapeSerializer
	{
		/// <summary>XML tag of the shape.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "multipleAssociationShape"; } }

		/// <summary>XML tag of a moniker of the shape.</summary>
		public override string MonikerTagName { [DebuggerStepThrough] get { return "multipleAssociationShapeMoniker"; } }

		/// <summary>
		/// Creates the shape with the id it was written with.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new MultipleAssociationShape(partition, IdAssignment(reader));
		}
	}
	#endregion

	#region MultipleAssociationRoleConnectorSerializer
	/// <summary>
	/// Serializer for the connector of a multiple association role: its bounds, the moniker of its element and its nested shapes.
	/// </summary>
	public class MultipleAssociationRoleConnectorSerializer : BinaryLinkShapeSerializer
	{
		/// <summary>XML tag of the shape.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "multipleAssociationRoleConnector"; } }

		/// <summary>XML tag of a moniker of the shape.</summary>
		public override string MonikerTagName { [DebuggerStepThrough] get { return "multipleAssociationRoleConnectorMoniker"; } }

		/// <summary>
		/// Creates the shape with the id it was written with.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new MultipleAssociationRoleConnector(partition, IdAssignment(reader));
		}
	}
	#endregion

	#region AssociationEntityConnectorSerializer
	/// <summary>
	/// Serializer for the connector of an association class: its bounds, the moniker of its element and its nested shapes.
	/// </summary>
	public class AssociationEntityConnectorSerializer : BinaryLinkShapeSerializer
	{
		/// <summary>XML tag of the shape.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "associationEntityConnector"; } }

		/// <summary>XML tag of a moniker of the shape.</summary>
		public override string MonikerTagName { [DebuggerStepThrough] get { return "associationEntityConnectorMoniker"; } }

		/// <summary>
		/// Creates the shape with the id it was written with.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new AssociationEntityConnector(partition, IdAssignment(reader));
		}
	}
	#endregion

	#region GeneralizationConnectorSerializer
	/// <summary>
	/// Serializer for the connector of a generalization: its bounds, the moniker of its element and its nested shapes.
	/// </summary>
	public class GeneralizationConnectorSerializer : BinaryLinkShapeSerializer
	{
		/// <summary>XML tag of the shape.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "generalizationConnector"; } }

		/// <summary>XML tag of a moniker of the shape.</summary>
		public override string MonikerTagName { [DebuggerStepThrough] get { return "generalizationConnectorMoniker"; } }

		/// <summary>
		/// Creates the shape with the id it was written with.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new GeneralizationConnector(partition, IdAssignment(reader));
		}
	}
	#endregion

	#region CommentConnectorSerializer
	/// <summary>
	/// Serializer for the connector of a comment to its subject: its bounds, the moniker of its element and its nested shapes.
	/// </summary>
	public class CommentConnectorSerializer : BinaryLinkShapeSerializer
	{
		/// <summary>XML tag of the shape.</summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "commentConnector"; } }

		/// <summary>XML tag of a moniker of the shape.</summary>
		public override string MonikerTagName { [DebuggerStepThrough] get { return "commentConnectorMoniker"; } }

		/// <summary>
		/// Creates the shape with the id it was written with.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new CommentConnector(partition, IdAssignment(reader));
		}
	}
	#endregion
}
