using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
#region DomainEntityShape serializer
namespace Elremex.Sdml
{
	/// <summary>
	/// Serializes and deserializes DomainEntityShape instances.
	/// </summary>
	public class DomainEntityShapeSerializer : CompartmentShapeSerializer
	{
		#region Member Variables

		/// <summary>
		/// Lookup table of tag names to class descriptors for all derived types. This table will not include abstract classes.
		/// </summary>
		/// <remarks>This will be intialized the first time it is needed.</remarks>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table of moniker tag names to class descriptors for all derived types.
		/// </summary>
		/// <remarks>This will be intialized the first time it is needed.</remarks>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion //Member variables

		#region Construction
		/// <summary>
		/// Serializer constructor
		/// </summary>
		public DomainEntityShapeSerializer()
		{
		}
		#endregion

		#region Serializer overrides

		/// <summary>
		/// Overridden tag name for this class
		/// </summary>
		public override string XmlTagName { [DebuggerStepThrough] get { return "domainEntityShape"; } }

		/// <summary>
		/// Overridden moniker tag name
		/// </summary>
		public override string MonikerTagName { [DebuggerStepThrough] get { return "domainEntityShapeMoniker"; } }

		/// <summary>
		/// Overridden moniker attribute name
		/// </summary>
		public override string MonikerAttributeName { [DebuggerStepThrough] get { return "Id"; } }

		/// <summary>
		/// Reads an instance of DomainEntityShape from XML formatted data. This method is overridden to support reading of derived classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The instance of DomainEntityShape read from the XML.</param>
		/// <param name="reader">XmlReader to read from</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if(serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if(element == null)
				throw new ArgumentNullException("element");
			if(reader == null)
				throw new ArgumentNullException("reader");

			// Read the XML attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <domainEntityShape ... /> has no children and no end tag,
			// so only the final Skip is needed to move past it.
			if(!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Skip past the current element and advance to next
				SerializationUtilities.SkipToFirstChild(reader);
				// Read the child elements
				while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// The base class reads every child element this schema knows and stops at the
					// first one it does not, so an element still being current afterwards is
					// outside the schema.
					base.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// The child element is not within our schema, report error.
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// The unknown element is skipped so the reader moves forward; without this
						// the loop would call ReadElements again on the same node forever.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Advance XmlReader to the next token
			SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Overriden method to handle derived types
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to read the xml from</param>
		/// <param name="partition">Partition to add newly created object to</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			// Stays null unless a recognised element is created below.
			ModelElement createdElement = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Only an exact tag match creates a DomainEntityShape here. Any other tag is
				// looked up among the derived kinds, whose serializers create their own instances.
				if(string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// It is a familiar element. Use the current serializer to create the element
					createdElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
				  // Check if the element is for a derived class. If so use the appropriate serializer.
				  // Build a lookup table of derived classes if we don't already have one
				  if (derivedClasses == null)
				  {
					// The table is built once per serializer instance and reused for every later
					// element, so it reflects the domain classes known when it is first needed.
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				  }

				  DomainClassInfo domainClass;
				  // TryGetValue leaves domainClass null for an unknown tag. The method then
				  // returns null, meaning this serializer did not recognise the element.
				  derivedClasses.TryGetValue(localName, out domainClass);
				  if(domainClass != null)
				  {
					// We have a derived class, get the appropriate serializer and use it instead
					DomainEntityShapeSerializer co = serializationContext.Directory.GetSerializer(domainClass.Id) as DomainEntityShapeSerializer;
					createdElement = co.CreateInstance(serializationContext, reader, partition);
				  }
			   }
			}
			// Null is returned after a failure, at end of input, when the reader is not on an
			// element, or when the tag belongs to no known kind.
			return createdElement;
		}		
		/// <summary>
		/// This method creates a new instance of the DomainClass DomainEntityShape
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to read from</param>
		/// <param name="partition">partition to create the object in</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idValue = reader.GetAttribute(MonikerAttributeName);
			try
			{
				Guid id;
				if(string.IsNullOrEmpty(idValue))
				{
					// Generate a new Id and report a missing Id message.
					id = Guid.NewGuid();
					// A missing Id is reported, but the shape is still created with a fresh Guid
					// so loading can continue.
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed string makes the Guid constructor throw FormatException, which
					// is reported below and leads to a null result.
					id = new Guid(idValue);
				}
				// The Id read from the file is kept, so monikers elsewhere in the file that name
				// this Id resolve to the new shape.
				return new DomainEntityShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch(ArgumentNullException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idValue);
			}
			catch(FormatException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idValue);
			}
			catch(OverflowException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idValue);
			}
			// Reached only after an invalid Id has been reported; the caller gets null and no
			// shape is created.
			return null;
		}

		/// <summary>
		/// Creates a lookup table of tagnames to domain classes of derived classes in the DomainEntityShape class hierarchy.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// This uses the same culture-sensitive comparison as the tag check in
			// TryCreateInstance, so a tag found by one is found by the other.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo dci = domainDataDirectory.GetDomainClass(DomainEntityShape.DomainClassId);
			// Get all the descendants of the current class
			ReadOnlyCollection<DomainClassInfo> allDescendants = dci.AllDescendants;
			if (allDescendants != null)
			{
				foreach(DomainClassInfo domainClassInfo in allDescendants)
				{
					Type classType = domainClassInfo.ImplementationClass;
					// Abstract classes are left out because no element of that exact kind can be
					// created from a tag.
					if(!classType.IsAbstract)
					{
						// Get the appropriate serializer for the class and register the XML tag name with the class descriptor.
						DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						if(xmlSerializer != null)
						{
							string xmlTagName = xmlSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// Add throws if two derived serializers report the same tag name,
								// so tag names must be unique across the hierarchy.
								this.derivedClasses.Add(xmlTagName, domainClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Overriden method to handle derived types
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new ArgumentNullException("partition");

			// Stays null unless a recognised moniker tag is handled below.
			Moniker createdMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// It is a familiar element. Use the current serializer to create the element
					createdMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check if the element is for a derived class. If so use the appropriate serializer.
					// Build a lookup table of derived classes if we don't already have one
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass;
					derivedClassMonikers.TryGetValue(localName, out domainClass);
					if (domainClass != null)
					{
						DomainEntityShapeSerializer co = serializationContext.Directory.GetSerializer(domainClass.Id) as DomainEntityShapeSerializer;
						createdMoniker = co.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return createdMoniker;
		}

		/// <summary>
		/// The method  creates the Moniker for the DomainClass DomainEntityShape.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerGuid = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A moniker without an Id cannot be resolved, so it is reported and no moniker is
			// made.
			if (string.IsNullOrEmpty(monikerGuid))
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid monikerGuidParsed = new Guid(monikerGuid);
				// The Id is rewritten in "D" form so the moniker key matches
				// CalculateQualifiedName. For example, a value written with braces,
				// "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}", becomes the 36-character form without
				// braces.
				monikerGuid = monikerGuidParsed.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the Id, the referring relationship and this domain class, and
				// resolution is done against the partition's store.
				Moniker moniker = new Moniker(new MonikerKey(monikerGuid, relDomainClassId, DomainEntityShape.DomainClassId, partition.Store), partition.Store);
				// File, line and column are stored so that a moniker that cannot be resolved later
				// can be reported at its place in the file.
				moniker.Location = serializationContext.Location;
				// Line numbers are only available when the reader implements IXmlLineInfo;
				// otherwise the moniker keeps no line or column.
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerGuid);
			}
			catch (OverflowException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerGuid);
			}
			// Reached only after an invalid Id has been reported.
			return null;
		}

		/// <summary>
		/// Creates a lookup table of monikertagnames to domain classes of derived classes in the DomainEntityShape class hierarchy.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, this one also lists abstract descendants, because a
			// moniker only refers to an element and does not create one.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo dci = domainDataDirectory.GetDomainClass(DomainEntityShape.DomainClassId);
			// Get all the descendants of the current class
			ReadOnlyCollection<DomainClassInfo> allDescendants = dci.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDescendants)
				{
					// Get the appropriate serializer for the class and register the moniker tag name with the class descriptor.
					DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (xmlSerializer != null)
					{
						string xmlTagName = xmlSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTagName))
						{
							// Duplicate moniker tag names make Add throw, so each must be unique
							// within the hierarchy.
							derivedClassMonikers.Add(xmlTagName, domainClassInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// The method writes the Moniker for the DomainClass DomainEntityShape instance
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null)
				throw new ArgumentNullException("relSerializer");

			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			// The moniker carries only the shape's Id, in the same "D" form that Write uses for
			// the Id attribute, so it can be matched on load.
			writer.WriteAttributeString(MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// This method takes the class instance and writes it to the output as XML.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Write the element name with schema target namespace, if any was specified
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			// Write the DslVersion attribute
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Write the Id attribute
			writer.WriteAttributeString(MonikerAttributeName, element.Id.ToString("D", CultureInfo.CurrentCulture));
			// Write the Xml attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Nested elements are not written once an earlier step has recorded a failure, but the
			// end tag is still written so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				// Serialize the nested elements
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Returns the qualified name of the element, which can be used as the moniker. For graphical elements, any instance is good, so we return the Id here.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
			DomainEntityShape instance = element as DomainEntityShape;
			// Shapes have no natural name, so the Id in "D" form serves as the qualified name. It
			// must match the format CreateMonikerInstance normalises to.
			return instance.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Qualifier used to qualify a moniker of this type within a fragment. By defaut this is string.Empty and can be overridden to make sure monikers only have to resolve within a fragment.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// An empty qualifier means monikers are not limited to a fragment and resolve across
			// the whole model.
			return string.Empty;
		}
		#endregion
	}
	#endregion
}
