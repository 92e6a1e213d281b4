using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using System.Data;
using System.Xml;
using System.Globalization;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace Elremex.Sdml
{
	/// <summary>
	/// DomainEntity XML serializer
	/// </summary>
	public partial class DomainEntitySerializer : DomainElementSerializer
	{
		#region Constructor
		/// <summary>
		/// Initialize a DomainEntitySerializer instance.
		/// </summary>
		public DomainEntitySerializer()
			: base()
		{
		}
		#endregion // Constructor

		#region Metadata
		/// <summary>
		/// Gets the tag name of the XML element which represents this type of model element.
		///  From DomainClassXmlSerializer. 
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "domainEntity";
			}

		}

		/// <summary>
		/// Gets the tag name of the XML element which represents the moniker of this type of model element.
		///  From DomainClassXmlSerializer. 
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "domainEntityMoniker";
			}

		}

		/// <summary>
		/// Gets the name of the XML attribute which contains the moniker of this type of model element.
		///  From DomainClassXmlSerializer. 
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name";
			}

		}

		#endregion // Metadata

		#region Read methods

		/// <summary>
		/// Populate the specified model element with values from the specified XmlReader.
		///  From DomainClassXmlSerializer. 
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Child elements are read only when the attributes were read without failure; either
			// way the final Skip consumes the whole element so the caller's reader stays in step.
			if (serializationContext.Result.Failed == false)
			{
				if (reader.IsEmptyElement == false)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						// Anything ReadElements left unread at this level is reported and skipped
						// one element at a time, so an unknown child does not stop later known
						// children from being read.
						if (serializationContext.Result.Failed == false && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Populate the specified model element's properties with values from the specified XmlReader.
		///  From DomainClassXmlSerializer. 
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Populate the model element's properties of base types from the serialized attribute values.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Populate the model element's properties of this type from the serialized attribute values.
			DomainEntity typedElement = element as DomainEntity;

			//--- Read InheritanceModifier.
			if (!serializationContext.Result.Failed)
			{
				String propertyValueString = reader.GetAttribute("inheritanceModifier");
				if (propertyValueString != null)
				{
					InheritanceModifier propertyValue;
					if (SerializationUtilities.TryGetValue<InheritanceModifier>(SerializationUtilities.UnescapeXmlString(propertyValueString), out propertyValue))
					{
						typedElement.InheritanceModifier = propertyValue;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "inheritanceModifier", typeof(InheritanceModifier), propertyValueString);
					}
				}
			}

			//--- Read PluralName.
			if (!serializationContext.Result.Failed)
			{
				String propertyValueString = reader.GetAttribute("pluralName");
				if (propertyValueString != null)
				{
					String propertyValue;
					if (SerializationUtilities.TryGetValue<String>(SerializationUtilities.UnescapeXmlString(propertyValueString), out propertyValue))
					{
						typedElement.PluralName = propertyValue;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "pluralName", typeof(String), propertyValueString);
					}
				}
			}

		}

		/// <summary>
		/// Populate the specified model element's attributes and elements with values from the specified XmlReader.
		///  From DomainClassXmlSerializer. 
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Populate the model element's elements of base types from the serialized element values.
			base.ReadElements(serializationContext, element, reader);

			// Populate the model element's elements of this type from the serialized element values.
			DomainEntity typedElement = element as DomainEntity;
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadChildElements(serializationContext, typedElement, reader);
				}
			}

		}

		/// <summary>
		/// Check and read child nodes and relationship nodes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element being written from</param>
		/// <param name="reader">Reader from which to read data.</param>
		private static void ReadChildElements(SerializationContext serializationContext,
			DomainEntity element, XmlReader reader)
		{
			string xmlLocalName;
			while (!serializationContext.Result.Failed
				&& !reader.EOF
				&& reader.NodeType == XmlNodeType.Element)
			{
				// An element name not in this list ends the loop without consuming it, so the
				// caller in Read can report it as unexpected and skip it.
				switch (xmlLocalName = reader.LocalName)
				{
					case "attributes":
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader);
						}
						else
						{
							// Each collection wrapper is entered, its children are read, then the
							// wrapper end is consumed; an empty wrapper is skipped in one step.
							SerializationUtilities.SkipToFirstChild(reader);
							ReadEntityHasAttributesInstances(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						break;
					case "subEntities":
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader);
						}
						else
						{
							SerializationUtilities.SkipToFirstChild(reader);
							ReadGeneralizationInstances(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						break;
					case "targets":
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader);
						}
						else
						{
							SerializationUtilities.SkipToFirstChild(reader);
							ReadAssociationInstances(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						break;

					default:
						{
							// Unrecognized
							return;
						}
				}
			}
		}

		/// <summary>
		/// Check and read relationship nodes
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element being written from</param>
		/// <param name="reader">Reader from which to read data.</param>
		private static void ReadEntityHasAttributesInstances(SerializationContext serializationContext,
			DomainEntity element, XmlReader reader)
		{
			// attributes: search embedded relationship, there might be serializer behavior extensions.
			while (!serializationContext.Result.Failed
				&& !reader.EOF
				&& reader.NodeType == XmlNodeType.Element)
			{
				EntityAttribute relInst = null;
				EntityHasAttributes linkInst = null;
				DomainClassXmlSerializer relSerializer;

				// Read the embedded relationship.
				DomainClassXmlSerializer embeddeeSerializer = serializationContext.Directory.GetSerializer(EntityAttribute.DomainClassId);
				// The embedded EntityAttribute form is tried first; only if the element is not an
				// attribute tag is the link form tried, and anything else is skipped so the loop
				// always advances.
				if ((object)(relInst = embeddeeSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as EntityAttribute) != null)
				{
					// Adding to the collection creates the embedding link before the attribute's
					// own content is read, so nested reads can already find the owning entity.
					element.Attributes.Add(relInst);
					relSerializer = serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id);
					relSerializer.Read(serializationContext, relInst, reader);
				}
				// Get relationships using short form.
				else if (typeof(EntityHasAttributes) == typeof(EntityHasAttributes)
					&& (object)(linkInst = ((DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(EntityHasAttributes.DomainClassId)).TryCreateInstance(serializationContext, reader, element.Partition) as EntityHasAttributes) != null)
				{
					if (linkInst.GetType() == typeof(EntityHasAttributes))
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(EntityHasAttributes));
					}
					DomainRoleInfo.SetRolePlayer(linkInst, EntityHasAttributes.DomainEntityDomainRoleId, element);

					// Get relationship serializer.
					relSerializer = serializationContext.Directory.GetSerializer(linkInst.GetDomainClass().Id);

					// Read the relationship.
					relSerializer.Read(serializationContext, linkInst, reader);
				}
				else
				{
					// Skip if we have read nothing.
					SerializationUtilities.Skip(reader);
				}
			}
		}
		/// <summary>
		/// Check and read relationship nodes
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element being written from</param>
		/// <param name="reader">Reader from which to read data.</param>
		private static void ReadGeneralizationInstances(SerializationContext serializationContext,
			DomainEntity element, XmlReader reader)
		{
			// subEntities: search embedded relationship, there might be serializer behavior extensions.
			while (!serializationContext.Result.Failed
				&& !reader.EOF
				&& reader.NodeType == XmlNodeType.Element)
			{
				Generalization relInst = null;
				DomainClassXmlSerializer relSerializer;

				// Read the embedded relationship.
				DomainClassXmlSerializer embeddingDomainSerializer = serializationContext.Directory.GetSerializer(DomainEntity.DomainClassId);
				// A moniker child gives the short form: the link is created right away pointing at
				// an unresolved moniker, and resolution to the real sub-entity happens later when
				// monikers are resolved.
				Moniker mkrInst = embeddingDomainSerializer.TryCreateMonikerInstance(serializationContext, reader, element, Generalization.DomainClassId, element.Partition);
				if (mkrInst != null)
				{
					new Generalization(element.Partition, new RoleAssignment(Generalization.ParentDomainRoleId, element), new RoleAssignment(Generalization.SubEntityDomainRoleId, mkrInst));
					// The moniker element has no content that is read, so the reader must be moved
					// past it here, or the loop would see the same element again.
					SerializationUtilities.Skip(reader);
				}
				// Get relationships using short form.
				else if (typeof(Generalization) == typeof(Generalization)
					&& (object)(relInst = ((DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(Generalization.DomainClassId)).TryCreateInstance(serializationContext, reader, element.Partition) as Generalization) != null)
				{
					// A full-form link of exactly Generalization is accepted but reported, since
					// plain Generalization links are expected as monikers; derived types pass
					// silently.
					if (relInst.GetType() == typeof(Generalization))
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(Generalization));
					}
					DomainRoleInfo.SetRolePlayer(relInst, Generalization.ParentDomainRoleId, element);

					// Get relationship serializer.
					relSerializer = serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id);

					// Read the relationship.
					relSerializer.Read(serializationContext, relInst, reader);
				}
				else
				{
					// Skip if we have read nothing.
					SerializationUtilities.Skip(reader);
				}
			}
		}
		/// <summary>
		/// Check and read relationship nodes
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element being written from</param>
		/// <param name="reader">Reader from which to read data.</param>
		private static void ReadAssociationInstances(SerializationContext serializationContext,
			DomainEntity element, XmlReader reader)
		{
			// targets: search embedded relationship, there might be serializer behavior extensions.
			while (!serializationContext.Result.Failed
				&& !reader.EOF
				&& reader.NodeType == XmlNodeType.Element)
			{
				Association relInst = null;
				DomainClassXmlSerializer relSerializer;

				// Read the embedded relationship.
				DomainClassXmlSerializer embeddeeSerializer = serializationContext.Directory.GetSerializer(Association.DomainClassId);
				// The full-form link is created without its source; the source role is set to this
				// entity before the link's serializer reads the rest.
				if ((object)(relInst = embeddeeSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Association) != null)
				{
					DomainRoleInfo.SetRolePlayer(relInst, Association.SourceDomainRoleId, element);
					relSerializer = serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id);
					relSerializer.Read(serializationContext, relInst, reader);
				}
				// Long form relationship.
				else
				{
					DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(DomainEntity.DomainClassId);
					Moniker mkrInst = targetSerializer.TryCreateMonikerInstance(serializationContext, reader, element, Association.DomainClassId, element.Partition);
					if (mkrInst != null)
					{
						// A bare moniker is still turned into an Association so the link is not
						// lost, but a message is logged because full form is expected.
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(Association));
						new Association(element.Partition, new RoleAssignment(Association.SourceDomainRoleId, element), new RoleAssignment(Association.TargetDomainRoleId, mkrInst));
						SerializationUtilities.Skip(reader);
					}
					else
					{
						// Skip if we have read nothing.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		#endregion // Read methods

		#region Create methods

		/// <summary>
		/// Create an instance of the element specified by the XmlReader.
		/// </summary>
		/// <param name="serializationContext">SerializationContext to track errors</param>
		/// <param name="reader">XmlReader containing the element to create</param>
		/// <param name="partition">Partition in which to create the model element</param>
		/// <returns>The ModelElement instance that was created</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			ModelElement retVal = null;
			if (serializationContext.Result.Failed == false && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlLocalName = reader.LocalName;
				// An exact tag match creates a DomainEntity; any other tag is looked up among
				// non-abstract descendant classes so a derived entity is built by its own
				// serializer. An unknown tag returns null and lets the caller try another form.
				if (String.Compare(xmlLocalName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					//The element may be a descendant class of this class, in which case we need to call down to the correct serializer.
					if (derivedClasses == null)
					{
						// The table is built once per serializer instance on first use and kept
						// for later calls.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(xmlLocalName, out derivedClass)
						&& derivedClass != null)
					{
						DomainEntitySerializer derivedElementSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DomainEntitySerializer;
						retVal = derivedElementSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// When overridden in a derived class, creates a new model element of the type
		///  represented by the serializer.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader.</param>
		/// <param name="partition">The partition.</param>
		/// <returns>
		/// A new DomainEntity in <paramref name="partition"/>.
		/// </returns>
		protected override ModelElement CreateInstance(
			SerializationContext serializationContext,
			XmlReader reader,
			Partition partition)
		{
			return new DomainEntity(partition);

		}

		/// <summary>
		/// Maps XML tag to descendant class; Add throws if two descendants share a tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo containerInfo = domainDataDirectory.GetDomainClass(DomainEntity.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> descendants = containerInfo.AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendantClassInfo in descendants)
				{
					Type childElementType = descendantClassInfo.ImplementationClass;

					// Abstract descendants are left out because no instance of them can be
					// created.
					if (!childElementType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendantClassInfo.Id);
						if (serializer != null)
						{
							string xmlTag = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTag))
							{
								derivedClasses.Add(xmlTag, descendantClassInfo);
							}
						}

					}
				}
			}
		}

		#endregion // Create methods

		#region Read Moniker methods

		/// <summary>
		/// Creates a Moniker instance if there is a serialized Moniker in reader.
		///  Else null.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The reader.</param>
		/// <param name="sourceRolePlayer">The ModelElement that holds the RoleAssignment collection for the relationship in to which a Moniker is being deserialized.</param>
		/// <param name="relDomainClassId">Id of the relationship that this Moniker creation is being requested for. This is needed for getting the correct serializer to serialize moniker.</param>
		/// <param name="partition">The partition.</param>
		/// <returns>Moniker instance or null.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			Moniker retVal = null;
			if (serializationContext.Result.Failed == false && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlMkrTag = reader.LocalName;
				if (String.Compare(xmlMkrTag, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built once on first use, like the derived class table, but abstract
					// descendants are included because a moniker only names an element and creates
					// nothing.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(xmlMkrTag, out derivedClass)
						&& derivedClass != null)
					{
						DomainEntitySerializer derivedElementSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DomainEntitySerializer;
						retVal = derivedElementSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// Create an unresolved moniker using attribute name.  The moniker will be initially resolved to the store,
		/// it will not be resolved to a partition until it is needed for a link.
		/// If the moniker attribute is missing, error is generated, and null is returned.
		/// Read the id, and create the Moniker.
		/// Lookup the Location, line and column value of the reader to the moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The reader.</param>
		/// <param name="sourceRolePlayer">The ModelElement that holds the RoleAssignment collection for the relationship this Moniker is being deserialized into.</param>
		/// <param name="relDomainClassId">Id of the relationship that this Moniker creation is being requested for. This is needed for getting the correct serializer to serialize moniker.</param>
		/// <param name="partition">The partition.</param>
		/// <returns>The moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// A missing or empty name attribute logs a message and yields null rather than a
			// moniker with no key.
			string monikerValue = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (String.IsNullOrEmpty(monikerValue))
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			DomainRelationshipXmlSerializer targetDomainRelationshipSerializer =
				serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;

			// The moniker is tied to the store, not the partition, and is resolved to an element
			// only when a link needs it.
			Moniker retVal = targetDomainRelationshipSerializer.MonikerizeReference(
				serializationContext, sourceRolePlayer, DomainEntity.DomainClassId, monikerValue, partition.Store);

			// Location, line and column are kept so an unresolved reference can later be reported
			// at its place in the file.
			retVal.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				retVal.Line = lineInfo.LineNumber;
				retVal.Column = lineInfo.LinePosition;
			}
			return retVal;
		}
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo containerInfo = domainDataDirectory.GetDomainClass(DomainEntity.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> descendants = containerInfo.AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendantClassInfo in descendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendantClassInfo.Id);
					if (serializer != null)
					{
						string xmlTag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTag))
						{
							derivedClassMonikers.Add(xmlTag, descendantClassInfo);
						}
					}
				}
			}
		}

		#endregion // Read Moniker methods

		#region Write methods

		/// <summary>
		/// Writes an element response using the XmlResponseElement instance. This
		///  contains the start element, monikerized reference to the element,
		///  changed attributes and changed elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write from</param>
		/// <param name="writer">XmlWriter to write data to</param>
		/// <param name="sourceRolePlayer">The ModelElement that holds the RoleAssignment collection for the relationship from which a Moniker is being serialized.</param>
		/// <param name="relSerializer">Serializer used to write this moniker to a target element.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer,
			ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new ArgumentNullException("relSerializer");
			}

			// The relationship serializer, not this one, decides the reference text, so
			// qualification rules stay with the relationship.
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement( this.MonikerTagName );
			writer.WriteAttributeString(this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();

		}

		/// <summary>
		/// Write this element to xml
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write from</param>
		/// <param name="writer">XmlWriter to write data to</param>
		/// <param name="rootElementSettings">A RootElementSettings instance, to specify DSL version and target namespace for the root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}

			// Write the model element.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The target namespace is applied only when this entity is written as the root
				// element with settings that give one.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			// Write version attribute if root eleemnt settings are available.
			if (rootElementSettings != null)
			{
				if (rootElementSettings.Version != null)
				{
					// Four version parts are always written, e.g. 1.0.0.0.
					writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
				}
			}

			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Child elements are skipped after a failure, but the start element is still closed so
			// the XML stays well formed.
			if (serializationContext.Result.Failed == false)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Gets the properties from the specified model element and writes them as
		///  attributes to the specified XmlResponseElement.
		///  From DomainClassSerializer. 
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Persist the model element's properties of base types to serialized attribute values.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Persist the model element's properties of this type to serialized attribute values.
			DomainEntity typedElement = element as DomainEntity;

			//--- Write InheritanceModifier.
			if (!serializationContext.Result.Failed)
			{
				InheritanceModifier propertyValue = typedElement.InheritanceModifier;
				string propertyValueString = SerializationUtilities.GetString<InheritanceModifier>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// "None" is treated as the default and left out of the file unless the context
					// asks for defaults, so an absent inheritanceModifier attribute must mean None
					// when read back.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue
						|| string.CompareOrdinal(propertyValueString, "None") != 0)
					{
						writer.WriteAttributeString("inheritanceModifier", propertyValueString);
					}
				}
			}

			//--- Write PluralName.
			if (!serializationContext.Result.Failed)
			{
				String propertyValue = typedElement.PluralName;
				// A null or empty plural name writes no attribute, and on reading an absent
				// attribute leaves the property untouched, so both round-trip to the same value.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue))
				{
					writer.WriteAttributeString("pluralName", propertyValue);
				}
			}

		}

		/// <summary>
		/// Gets the elements from the specified model element and writes them as child
		///  elements of the specified XmlResponseElement.
		///  From DomainClassSerializer. 
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Persist the model element's elements of base types to serialized element values.
			base.WriteElements(serializationContext, element, writer);

			// Persist the model element's elements of this type to serialized element values.
			DomainEntity typedElement = element as DomainEntity;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, typedElement, writer);
			}
		}

		/// <summary>
		/// Writes child elements
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element being written from</param>
		/// <param name="writer">XmlWriter to write data to</param>
		private static void WriteChildElements(SerializationContext serializationContext, DomainEntity element, XmlWriter writer)
		{
			//--- Write Attributes.
			ReadOnlyCollection<EntityHasAttributes> relInsts = EntityHasAttributes.GetLinksToAttributes(element);
			if (!serializationContext.Result.Failed && relInsts.Count > 0)
			{
				writer.WriteStartElement("attributes");
				Type targetedAssociationType = typeof(EntityHasAttributes);
				foreach (EntityHasAttributes relInst in relInsts)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Derived link types carry their own data and must be written as the link; a
					// plain EntityHasAttributes link carries nothing beyond the embedded
					// attribute, so only the attribute itself is written.
					if (relInst.GetType() != targetedAssociationType)// EntityHasAttributes
					{
						// Write embedded/derived relationships
						DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id);
						relSerializer.Write(serializationContext, relInst, writer);
					}
					else
					{
						ModelElement tgtDomRole = relInst.Attribute;
						DomainClassXmlSerializer tgtDomRoleSerializer = serializationContext.Directory.GetSerializer(tgtDomRole.GetDomainClass().Id);
						tgtDomRoleSerializer.Write(serializationContext, tgtDomRole, writer);
					}
				}
				writer.WriteEndElement();
			}

			//--- Write Generalization.
			ReadOnlyCollection<Generalization> mkrInsts = Generalization.GetLinksToSubEntities(element);
			if (!serializationContext.Result.Failed && mkrInsts.Count > 0)
			{
				DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(Generalization.DomainClassId) as DomainRelationshipXmlSerializer;
				writer.WriteStartElement("subEntities");
				Type targetedAssociationType = typeof(Generalization);
				foreach (Generalization relInst in mkrInsts)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Links of a derived relationship type are written in full by their own
					// serializer; plain Generalization links are written only as a moniker naming
					// the sub-entity, which the reader turns back into a link.
					if (relInst.GetType() != targetedAssociationType)
					{
						// Write embedded/derived relationships
						DomainClassXmlSerializer embeddingRelSerializer = serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id);
						embeddingRelSerializer.Write(serializationContext, relInst, writer);
					}
					else
					{
						ModelElement tgtModelClass = relInst.SubEntity;
						DomainClassXmlSerializer tgtRelSerializer = serializationContext.Directory.GetSerializer(tgtModelClass.GetDomainClass().Id);
						tgtRelSerializer.WriteMoniker(serializationContext, tgtModelClass, writer, element, relSerializer);
					}
				}
				writer.WriteEndElement();
			}
			//--- Write Association.
			ReadOnlyCollection<Association> relInsts2 = Association.GetLinksToTargets(element);
			if (!serializationContext.Result.Failed && relInsts2.Count > 0)
			{
				writer.WriteStartElement("targets");
				foreach (Association relInst in relInsts2)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Associations are always written in full form through the link's serializer,
					// never as a bare moniker; the reader accepts a bare moniker but reports it.
					DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id);
					relSerializer.Write(serializationContext, relInst, writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Return the fully qualified path to <paramref name="element"/>, for deserialization
		/// purposes. As if <paramref name="element"/> were serialized to its parent.
		/// E.g. /RootClassName/ChildClassName.
		/// </summary>
		/// <param name="directory">Serialization directory.</param>
		/// <param name="element">Model element whoe qualified name to evaluate</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			DomainEntity typedElement = element as DomainEntity;
			string name = typedElement.Name;
			string embeddingPath = null;
			// Recurses up the embedding chain, so the path grows by one segment per level of
			// nesting; an entity with no embedding element gets just "/Name".
			ModelElement embeddingElement =
				DomainClassInfo.FindEmbeddingElement(typedElement);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				embeddingPath = serializer.CalculateQualifiedName(directory, embeddingElement);
			}
			if (string.IsNullOrEmpty(embeddingPath))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			// An embedding path that is already fully qualified is used as is, so the leading
			// slash is not doubled. With parent path "/Model" and name "Order" the result is
			// "/Model/Order"; with parent path "Model" it is also "/Model/Order".
			if (SimpleMonikerResolver.IsFullyQualified(embeddingPath))
			{
				return string.Format(CultureInfo.CurrentCulture,
					"{0}/{1}", embeddingPath, name);
			}
			return string.Format(CultureInfo.CurrentCulture,
				"/{0}/{1}", embeddingPath, name);
		}

		/// <summary>
		/// Provide a source to resolve monikers against.
		/// This capability is required to isolate serialization
		/// behavior extensions.
		/// </summary>
		/// <param name="directory">Serializer directory</param>
		/// <param name="element">Model element being given to the moniker</param>
		/// <returns>Moniker qualifier of the embedding element, or an empty string.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			DomainEntity typedElement = element as DomainEntity;
			// If embedded in another model element, then use embedding element's name
			// as the root mkr resolver can be found globally and won't help us resolve
			// the right item
			ModelElement embeddingElement =
				DomainClassInfo.FindEmbeddingElement(typedElement);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, embeddingElement);
			}
			return string.Empty;
		}


		#endregion // Write methods
	}
}
