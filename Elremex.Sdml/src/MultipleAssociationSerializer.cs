/*
 * Reads and writes multiple associations as "multipleAssociation" elements. After the base class
 * reads its own children, ReadElements walks the "types" and "associationClass" wrappers. Each
 * child of "types" is a full MultipleAssociationRole element, which is created and read by the
 * relationship's serializer and attached to this association. Each child of "associationClass" is
 * an entity moniker that becomes an AssociationEntityRelationship link. Write follows the same
 * order: the roles are written in full and the association class only as a moniker, and Read
 * reports and skips any element that ReadElements leaves unconsumed.
 */
using System;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	#region MultipleAssociationSerializer
	/// <summary>
	/// Serializer for MultipleAssociation: its name and description, its roles in full form in
	/// "types", and a moniker of its association class in "associationClass".
	/// </summary>
	public class MultipleAssociationSerializer : DomainElementSerializer
	{
		#region state accessors
		public override string XmlTagName { [DebuggerStepThrough] get { return "multipleAssociation"; } }
		public override string MonikerTagName { [DebuggerStepThrough] get { return "multipleAssociationMoniker"; } }
		/// <summary>
		/// References to a multiple association carry a "name" attribute, whose value WriteMoniker
		/// takes from the referring relationship's serializer.
		/// </summary>
		public override string MonikerAttributeName { [DebuggerStepThrough] get { return "name"; } }
		#endregion

		#region Deserialization behavior
		/// <summary>
		/// Creates an empty association, which Read then fills.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new MultipleAssociation(partition);
		}

		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// ReadElements returns at the first element it does not recognise; this loop
					// reports that element, skips it and calls again, so known wrappers that come
					// after an unknown element are still read.
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves past this association's element so the caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The base reads any children it handles first, and the loop below continues from
			// wherever it left the reader.
			base.ReadElements(serializationContext, element, reader);
			MultipleAssociation association = (MultipleAssociation)element;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string wrapper = reader.LocalName;
				// Any other name ends the method and leaves the reader on that element for Read to
				// handle.
				if (wrapper != "types" && wrapper != "associationClass") return;
				// An empty wrapper adds nothing, and the loop moves on to its next sibling.
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
					continue;
				}
				SerializationUtilities.SkipToFirstChild(reader);
				// This inner loop advances only because each call below moves the reader past the
				// child it was given.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					if (wrapper == "types")
					{
						ReadRole(serializationContext, association, reader);
					}
					else
					{
						ReadAssociationClass(serializationContext, association, reader);
					}
				}
				// Moves past the end of the wrapper element.
				SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// A role in full form: the link is made here, and its serializer reads its properties and
		/// the moniker of its type.
		/// </summary>
		private static void ReadRole(SerializationContext serializationContext, MultipleAssociation association, XmlReader reader)
		{
			DomainRelationshipXmlSerializer relSerializer = (DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(MultipleAssociationRole.DomainClassId);
			// A child that is not this relationship's element, or that yields a link of another
			// type, ends up as null.
			MultipleAssociationRole role = relSerializer.TryCreateInstance(serializationContext, reader, association.Partition) as MultipleAssociationRole;
			if (role == null)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
				return;
			}
			// The association is set as source before Read, so the link is attached here while
			// Read fills in the rest of it.
			DomainRoleInfo.SetRolePlayer(role, MultipleAssociationRole.MultipleAssociationDomainRoleId, association);
			relSerializer.Read(serializationContext, role, reader);
		}

		private static void ReadAssociationClass(SerializationContext serializationContext, MultipleAssociation association, XmlReader reader)
		{
			DomainClassXmlSerializer entitySerializer = serializationContext.Directory.GetSerializer(DomainEntity.DomainClassId);
			// The link gets a moniker of the entity, not the entity itself.
			Moniker moniker = entitySerializer.TryCreateMonikerInstance(serializationContext, reader, association, AssociationEntityRelationship.DomainClassId, association.Partition);
			if (moniker != null)
			{
				new AssociationEntityRelationship(association.Partition, new RoleAssignment(AssociationEntityRelationship.MultipleAssociationDomainRoleId, association), new RoleAssignment(AssociationEntityRelationship.AssociationClassDomainRoleId, moniker));
			}
			else
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
			}
			// Each child is skipped whether or not it gave a moniker, so a bad entry does not stop
			// the wrapper from being read.
			SerializationUtilities.Skip(reader);
		}
		#endregion

		#region Serialization behavior
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			writer.WriteStartElement(MonikerTagName);
			// The relationship serializer decides how this association is named from the referring
			// element.
			writer.WriteAttributeString(MonikerAttributeName, relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element));
			writer.WriteEndElement();
		}

		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			writer.WriteStartElement(XmlTagName);
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Base children are written first, the same order in which ReadElements expects them.
			base.WriteElements(serializationContext, element, writer);
			MultipleAssociation association = (MultipleAssociation)element;
			System.Collections.ObjectModel.ReadOnlyCollection<MultipleAssociationRole> roles = MultipleAssociationRole.GetLinksToTypes(association);
			// With no roles, no "types" wrapper is written.
			if (roles.Count > 0)
			{
				writer.WriteStartElement("types");
				foreach (MultipleAssociationRole role in roles)
				{
					// Each role is written in full by its own link class's serializer, which is
					// the form ReadRole reads back.
					serializationContext.Directory.GetSerializer(role.GetDomainClass().Id).Write(serializationContext, role, writer);
				}
				writer.WriteEndElement();
			}
			DomainEntity associationClass = association.AssociationClass;
			if (associationClass != null)
			{
				writer.WriteStartElement("associationClass");
				// The association class is written only as a moniker, using the entity's
				// serializer and the AssociationEntityRelationship serializer for the reference.
				serializationContext.Directory.GetSerializer(associationClass.GetDomainClass().Id).WriteMoniker(serializationContext, associationClass, writer, association,
					(DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(AssociationEntityRelationship.DomainClassId));
				writer.WriteEndElement();
			}
		}
		#endregion
	}
	#endregion
}
