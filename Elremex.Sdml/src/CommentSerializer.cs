/*
 * Reads and writes comments as XML: a "comment" element with the comment's Guid in "Id", its text
 * in "text", and an optional "subjects" child that lists monikers of the elements it references.
 * On load, TryCreateInstance checks the tag and CreateInstance builds the Comment with the parsed
 * Id. Read then takes the attributes and passes each child element to ReadElements, reporting and
 * skipping anything it leaves unconsumed. Subjects become CommentReferencesSubjects links that
 * hold monikers rather than elements. Write follows the same shape, and any reference to a comment
 * is written by WriteMoniker as its Id string, the form CreateMonikerInstance reads back.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	#region CommentSerializer
	/// <summary>
	/// Serializer for Comment: its id and text, and monikers of the elements it references.
	/// </summary>
	public class CommentSerializer : DomainClassXmlSerializer
	{
		#region state accessors
		/// <summary>
		/// "comment" is both the tag TryCreateInstance matches and the tag Write emits, so changing
		/// it changes the file format in both directions.
		/// </summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "comment"; } }
		public override string MonikerTagName { [DebuggerStepThrough] get { return "commentMoniker"; } }
		/// <summary>
		/// The moniker uses the same "Id" attribute name that CreateInstance reads and Write
		/// writes.
		/// </summary>
		public override string MonikerAttributeName { [DebuggerStepThrough] get { return "Id"; } }
		#endregion

		#region Deserialization behavior
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// On a failed load, at end of input, on a non-element or on another tag, this returns
			// null and leaves the reader where it is.
			if (serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element || reader.LocalName != XmlTagName)
			{
				return null;
			}
			return CreateInstance(serializationContext, reader, partition);
		}

		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			// A missing or empty Id is not an error: the comment is created without an explicit
			// Id.
			if (string.IsNullOrEmpty(id))
			{
				return new Comment(partition);
			}
			try
			{
				// new Guid accepts the 36-character hyphenated "D" form that Write produces; a
				// malformed string throws FormatException.
				return new Comment(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, new Guid(id)));
			}
			catch (FormatException)
			{
				// The bad value is recorded in the serialization result, and no comment is created
				// for this element.
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
				return null;
			}
		}

		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// A self-closing comment element has no children, so only the final Skip runs.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// ReadElements consumes only a "subjects" element, so any element still under the
				// reader after it returns is reported and skipped before the next pass.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves the reader past this comment element so the caller continues at the next
			// sibling.
			SerializationUtilities.Skip(reader);
		}

		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// An absent attribute leaves Text unchanged, while an empty one sets it to the empty
			// string.
			string text = reader.GetAttribute("text");
			if (text != null)
			{
				((Comment)element).Text = SerializationUtilities.UnescapeXmlString(text);
			}
		}

		/// <summary>
		/// Reads the "subjects": each moniker becomes a CommentReferencesSubjects link, whose
		/// subject is resolved when the load commits.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Comment comment = (Comment)element;
			// Any other element is left in place for Read to report as unexpected.
			if (reader.LocalName != "subjects") return;
			if (reader.IsEmptyElement)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			SerializationUtilities.SkipToFirstChild(reader);
			// All subject monikers are parsed with the DomainElement serializer, whatever the
			// class of the referenced element.
			DomainClassXmlSerializer subjectSerializer = serializationContext.Directory.GetSerializer(DomainElement.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Returns null when the child is not that serializer's moniker or has no usable
				// name.
				Moniker moniker = subjectSerializer.TryCreateMonikerInstance(serializationContext, reader, comment, CommentReferencesSubjects.DomainClassId, comment.Partition);
				if (moniker != null)
				{
					new CommentReferencesSubjects(comment.Partition, new RoleAssignment(CommentReferencesSubjects.CommentDomainRoleId, comment), new RoleAssignment(CommentReferencesSubjects.SubjectDomainRoleId, moniker));
				}
				else
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				}
				// Each child is skipped whether or not it gave a moniker, so one bad entry does
				// not stop the rest from being read.
				SerializationUtilities.Skip(reader);
			}
			// Moves past the end of the "subjects" element.
			SerializationUtilities.Skip(reader);
		}
		#endregion

		#region Serialization behavior
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Applies the same guard as TryCreateInstance, but for "commentMoniker".
			if (serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element || reader.LocalName != MonikerTagName)
			{
				return null;
			}
			return CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// A moniker of a comment names it by its id.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string id = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(id))
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// The key ties the id text to the relationship being read and to Comment as the target
			// class.
			Moniker moniker = new Moniker(new MonikerKey(id, relDomainClassId, Comment.DomainClassId, partition.Store), partition.Store);
			// Records the file, line and column where the moniker was read.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			writer.WriteStartElement(XmlTagName);
			// The Id is always written first, in "D" form, which CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			string text = ((Comment)element).Text;
			// Null or empty text is written only when the context asks for default values, and
			// then as an empty attribute.
			if (!string.IsNullOrEmpty(text) || serializationContext.WriteOptionalPropertiesWithDefaultValue)
			{
				writer.WriteAttributeString("text", text ?? string.Empty);
			}
		}

		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Comment comment = (Comment)element;
			// With no subjects, no "subjects" element is written, which the reader accepts.
			if (comment.Subjects.Count == 0) return;
			DomainRelationshipXmlSerializer relSerializer = (DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(CommentReferencesSubjects.DomainClassId);
			writer.WriteStartElement("subjects");
			foreach (DomainElement subject in comment.Subjects)
			{
				// Each subject's moniker is written by the serializer of that subject's own class,
				// so subjects of different classes keep their own moniker forms.
				serializationContext.Directory.GetSerializer(subject.GetDomainClass().Id).WriteMoniker(serializationContext, subject, writer, comment, relSerializer);
			}
			writer.WriteEndElement();
		}

		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			writer.WriteStartElement(MonikerTagName);
			// The qualified name is the Id in "D" form, the same value that CreateMonikerInstance
			// reads from this attribute.
			writer.WriteAttributeString(MonikerAttributeName, CalculateQualifiedName(serializationContext.Directory, element));
			writer.WriteEndElement();
		}
		#endregion

		#region Interconnection functions
		/// <summary>
		/// A comment has no name: its id identifies it.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return element.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		#endregion
	}
	#endregion
}
