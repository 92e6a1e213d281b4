namespace Elremex.Sdml
{
	using System;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	#region DomainEnumSerializer
	/// <summary>
	/// Serialization code for DomainEnum
	/// </summary>
	public class DomainEnumSerializer : DomainElementSerializer
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DomainEnumSerializer()
		{
		}
		#region Derived Class/Moniker Support



		/// <summary>
		/// Lookup table of derived class names
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table of derived class moniker names
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		/// <summary>
		/// XML tag name
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough()]
			get { return "domainEnum"; }
		}

		/// <summary>
		/// XML moniker tag name
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough()]
			get { return "domainEnumMoniker"; }
		}

		/// <summary>
		/// Moniker attribute name
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough()]
			get { return "name"; }
		}

		/// <summary>
		/// Reads instances of this element and its children from an XmlReader
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The element to read values into</param>
		/// <param name="reader">The input stream</param>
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

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element has no end tag, so the child loop must not run for it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					// ReadElements returned while still positioned on an element, which means that
					// element matched no known child. It is reported and skipped so the loop
					// cannot spin on it.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// We read all the possible element types, but there are more, so report an error and skip this element.
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves past the end of this element whether or not it had children or reading failed,
			// leaving the reader on the next sibling for the caller.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read Attribute-Mapped Properties
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The element to read values into</param>
		/// <param name="reader">The input stream</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The as-cast yields null for elements of other types. This method is only meant to be
			// called with DomainEnum elements.
			DomainEnum instance = element as DomainEnum;
			
			if (!serializationContext.Result.Failed)
			{
				string attrValue = reader.GetAttribute("underlyingType");
				if (attrValue != null)
				{
					string propertyValueToSet;
					// Values that cannot be converted are reported and ignored, leaving the
					// property at its current value.
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(attrValue), out propertyValueToSet))
					{
						instance.UnderlyingType = propertyValueToSet;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "underlyingType", typeof(string), attrValue);
					}
				}
			}
		}

		/// <summary>
		/// Read Child XML Elements
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The element to read values into</param>
		/// <param name="reader">The input stream</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			DomainEnum requestedElement = element as DomainEnum;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, requestedElement, reader);
			}
		}

		/// <summary>
		/// Read Child XML Elements
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The domain element to read values into</param>
		/// <param name="reader">The input stream</param>
		private static void ReadChildElements(SerializationContext serializationContext, DomainEnum element, XmlReader reader)
		{
			#region DomainEnumHasValues
			if (!serializationContext.Result.Failed
				&& !reader.EOF
				&& reader.NodeType == XmlNodeType.Element
				&& String.Compare(reader.LocalName, "values", StringComparison.CurrentCulture) == 0)
			{
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
				}
				else
				{
					SerializationUtilities.SkipToFirstChild(reader);
					ReadDomainEnumHasValuesInstances(serializationContext, element, reader);
					// Consumes the closing "values" tag after its children have been read.
					SerializationUtilities.Skip(reader);
				}
			}
			#endregion
		}

		#region DomainEnumHasValues
		/// <summary> Relationship XML tag: values </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The domain element to read values into</param>
		/// <param name="reader">The input stream</param>
		private static void ReadDomainEnumHasValuesInstances(SerializationContext serializationContext, DomainEnum element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer enumValueSerializer = serializationContext.Directory.GetSerializer(EnumValue.DomainClassId);
				// Short form comes first: a child element that is directly an enum value is
				// created and attached through Values. Only when that fails is the element tried
				// as a full-form relationship element.
				EnumValue domainEnumValue = enumValueSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as EnumValue;
				if (domainEnumValue != null)
				{
					element.Values.Add(domainEnumValue);
					
					DomainClassXmlSerializer elementSerializer = serializationContext.Directory.GetSerializer(domainEnumValue.GetDomainClass().Id);
					elementSerializer.Read(serializationContext, domainEnumValue, reader);
					// The serializer's Read consumes the whole child element, so the loop goes on
					// at the next sibling without skipping.
					continue;
				}

				Type instanceType = typeof(DomainEnumHasValues);
				DomainRelationshipXmlSerializer serializer = serializationContext.Directory.GetSerializer(DomainEnumHasValues.DomainClassId) as DomainRelationshipXmlSerializer;
				DomainEnumHasValues instance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as DomainEnumHasValues;
				if (instance != null)
				{
					// A link of exactly the base relationship type was written out in full,
					// although the writer emits the short form for that type. This only reports a
					// message; the link is still read.
					if (instance.GetType() == instanceType)
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(DomainEnumHasValues));
					}
					// In full form only the enumeration side of the link is set here. The value
					// side comes from reading the relationship element's own content.
					DomainRoleInfo.SetRolePlayer(instance, DomainEnumHasValues.DomainEnumDomainRoleId, (ModelElement)element);
					DomainClassXmlSerializer elementSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					elementSerializer.Read(serializationContext, instance, reader);
					continue;
				}

				
				// Elements matching neither form are skipped without any message, so unknown
				// children inside "values" are dropped silently.
				SerializationUtilities.Skip(reader);
			}
		}
		#endregion
		/// <summary>
		/// Tries to create a new instance of this element from the input stream
		/// </summary>
		/// <returns>The ModelElement - which caller must add to the appropriate partition of the target Store.</returns>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="reader">The XmlReader input stream</param>
		/// <param name="partition">The target Partition for this new element</param>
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
			ModelElement instance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (String.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// We need to create an instance of this type.
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Perhaps we need to create an instance of a derived type
					if (derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo instanceDomainClass;
					// A tag matching neither this class nor a concrete descendant yields null, and
					// the caller decides what to do with the element.
					if (derivedClasses.TryGetValue(tagName, out instanceDomainClass) && instanceDomainClass != null)
					{
						// Get an instance of a derived class which has the tag name we want.
						DomainEnumSerializer derivedSerializer = serializationContext.Directory.GetSerializer(instanceDomainClass.Id) as DomainEnumSerializer;
						// The derived serializer creates the instance, so the element gets the
						// derived domain class.
						instance = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Creates a new instance of this element from the input stream
		/// </summary>
		/// <returns>The ModelElement - which caller must add to the appropriate partition of the target Store.</returns>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="reader">The XmlReader input stream</param>
		/// <param name="partition">The target Partition for this new element</param>
		protected override ModelElement CreateInstance(
			SerializationContext serializationContext,
			XmlReader reader,
			Partition partition)
		{
			return new DomainEnum(partition);
		}

		/// <summary>
		/// Constructs the lookup table of derived class tag names to DomainClassInfo objects.
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="domainDataDirectory">The domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The comparer here must match the culture comparison used for this class's own tag.
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(DomainEnum.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = baseClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClass in allDescendants)
				{
					Type implementationClass = domainClass.ImplementationClass;
					// Abstract descendants cannot be instantiated, so they are left out of the
					// creation table.
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!String.IsNullOrEmpty(tagName))
							{
								// Add throws if two descendants share a tag name.
								this.derivedClasses.Add(tagName, domainClass);
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Try to create a moniker for this element
		/// </summary>
		/// <returns>A Term Reference - must be put into ReferenceStore or it will not be resolved</returns>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="reader">The XmlReader input stream</param>
		/// <param name="sourceRolePlayer">The parent ModelElement which is referring to this element</param>
		/// <param name="relDomainClassId">The DomainClassId for the relationship between sourceRolePlayer and this element</param>
		/// <param name="partition">The target Partition</param>
		/// <returns>Moniker</returns>
		public override Moniker TryCreateMonikerInstance(
			SerializationContext serializationContext,
			XmlReader reader,
			ModelElement sourceRolePlayer,
			Guid relDomainClassId,
			Partition partition)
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
			Moniker instance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// We need to create an instance of this type.
					instance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Perhaps we need to create an instance of a derived type
					if (derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo instanceDomainClass;
					if (derivedClassMonikers.TryGetValue(tagName, out instanceDomainClass) && instanceDomainClass != null)
					{
						// Get an instance of a derived class which has the tag name we want.
						DomainEnumSerializer derivedSerializer = serializationContext.Directory.GetSerializer(instanceDomainClass.Id) as DomainEnumSerializer;
						instance = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Creates a moniker for this element
		/// </summary>
		/// <returns>A Term Reference - must be put into ReferenceStore or it will not be resolved</returns>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="reader">The XmlReader input stream</param>
		/// <param name="sourceRolePlayer">The parent ModelElement which is referring to this element</param>
		/// <param name="relDomainClassId">The DomainClassId for the relationship between sourceRolePlayer and this element</param>
		/// <param name="partition">The target Partition for this new element</param>
		/// <returns>Moniker</returns>
		protected override Moniker CreateMonikerInstance(
			SerializationContext serializationContext,
			XmlReader reader,
			ModelElement sourceRolePlayer,
			Guid relDomainClassId,
			Partition partition)
		{
			string keyName = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// A reference without a name cannot be resolved, so it is reported and no moniker is
			// produced.
			if (String.IsNullOrEmpty(keyName))
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The moniker still has to be resolved later against the store. The location, line and
			// column set below let failures be reported at the source.
			Moniker instance = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, DomainEnum.DomainClassId, keyName, partition.Store);
			instance.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				instance.Line = lineInfo.LineNumber;
				instance.Column = lineInfo.LinePosition;
			}
			return instance;
		}
		/// <summary>
		/// Constructs the lookup table of derived class tag names to DomainClassInfo objects.
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="domainDataDirectory">The domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(DomainEnum.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = baseClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClass in allDescendants)
				{
					// Unlike the creation table, abstract descendants are kept here, because a
					// reference may name any class.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(tagName))
						{
							// Add throws if two descendants share a moniker tag name.
							this.derivedClassMonikers.Add(tagName, domainClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write an optimized moniker for this element
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The output stream</param>
		/// <param name="sourceRolePlayer">The parent ModelElement which is referring to this element</param>
		/// <param name="relSerializer">Serializer for the relationship we are optimizing the moniker for.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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

			// The relationship serializer decides how the reference text is written, for example
			// relative to the source role player.
			string result = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, result);

			writer.WriteEndElement();
		}
		/// <summary>
		/// Writes the content model of this class to an XmlWriter
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">ModelElement to be serialized</param>
		/// <param name="writer">XmlWriter output stream</param>
		/// <param name="rootElementSettings">Attributes of root serialized element. Not null only if this is a root element.</param>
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
			// We need to serialize the NS namespace
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The schema namespace is placed only on the root element. Nested elements inherit
				// it.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// We need to write the version attribute since this is the root element
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Child elements are skipped once writing attributes has failed, but the end tag is
			// still written so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write Attribute-Mapped Properties
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The output stream</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			DomainEnum targetElement = element as DomainEnum;
			
			if (!serializationContext.Result.Failed)
			{
				// UnderlyingType
				string underlyingType = targetElement.UnderlyingType;

				if (!serializationContext.Result.Failed && underlyingType != null)
				{
					// The default "string" is left out unless the context asks for defaults, so
					// the attribute is absent for most enumerations. Reading leaves UnderlyingType
					// unchanged when the attribute is missing, so the two sides must agree on this
					// default.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(underlyingType, "string") != 0) // Do not serialize default values.
					{
						writer.WriteAttributeString("underlyingType", underlyingType);
					}
				}
			}
		}

		/// <summary>
		/// Write Child XMl Elements
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The output stream</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			DomainEnum writeElement = element as DomainEnum;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, writeElement, writer);
			}
		}

		/// <summary>
		/// Write Child XMl Elements
		/// </summary>
		/// <param name="serializationContext">Serialization Error Reporting Context</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The output stream</param>
		private static void WriteChildElements(SerializationContext serializationContext, DomainEnum element, XmlWriter writer)
		{
			#region DomainEnumHasValues
			System.Collections.ObjectModel.ReadOnlyCollection<DomainEnumHasValues> links = DomainEnumHasValues.GetLinksToValues(element);
			// An enumeration with no values writes no "values" element at all. Reading treats a
			// missing or empty "values" element the same way.
			if (!serializationContext.Result.Failed && links.Count > 0)
			{
				writer.WriteStartElement("values");
				// We only need to write the short form if the relationship does not have any properties,
				// and if we are serializing only the base class.
				Type instanceType = typeof(DomainEnumHasValues);
				foreach (DomainEnumHasValues instance in links)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Derived relationship types may carry their own properties, so they must be
					// written in full form. Only the exact base type can use the short form, which
					// writes just the target value.
					if (instance.GetType() != instanceType)
					{
						// Write the full-form of the serialization
						DomainClassXmlSerializer instanceSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
						instanceSerializer.Write(serializationContext, instance, writer);
					}
					else
					{
						// Write the short-form serialization
						ModelElement targetElement = instance.EnumValue;
						DomainClassXmlSerializer targetElementSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
						targetElementSerializer.Write(serializationContext, targetElement, writer);
						
					}
				}
				writer.WriteEndElement();
			}
			#endregion
		}
		#region Serialization Methods

		/// <summary>
		/// Calculates a fully-qualified name for an element via its parent links.
		/// Relative in this case means that a child is providing its parent's name.
		/// If a domain model returns null for all relative calculations then no
		/// element of that domain will ever be monikerized.
		/// </summary>
		/// <param name="directory">The DomainModelXmlSerializerDirectory</param>
		/// <param name="element">The element needing qualification.</param>
		/// <returns>Returns null if any element above this has no value for its primary
		/// monikerizing property.</returns>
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

			DomainEnum instance = element as DomainEnum;
			string keyName = instance.Name;

			string qualifierMonikerResult = null;
			// The qualifier comes only from the embedding parent, so an enumeration's qualified
			// name depends on where it is embedded. Moving it to another parent changes every
			// reference written to it.
			ModelElement qualifierElement = DomainClassInfo.FindEmbeddingElement(instance);
			if (qualifierElement != null)
			{
				DomainClassXmlSerializer constructedDCSerializer = directory.GetSerializer(qualifierElement.GetDomainClass().Id);
				qualifierMonikerResult = constructedDCSerializer.CalculateQualifiedName(directory, qualifierElement);
			}
			// Builds the path from the embedding element's name down to this one. With no
			// qualifier, name "Color" gives "/Color". A qualifier that is already fully qualified,
			// such as "/Model", gives "/Model/Color". A relative qualifier "Model" gets a leading
			// slash, giving "/Model/Color". An empty qualifier is treated like a null one.
			return		(	String.IsNullOrEmpty(qualifierMonikerResult)		?		String.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", keyName)		:		(	SimpleMonikerResolver.IsFullyQualified(qualifierMonikerResult)		?		String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", qualifierMonikerResult, keyName)		:		String.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", qualifierMonikerResult, keyName)	)	);
		}

		/// <summary>
		/// Returns a moniker qualifier string for an element.
		/// Used when creating an optimized relative moniker.
		/// </summary>
		/// <param name="directory">The DomainModelXmlSerializerDirectory</param>
		/// <param name="element">The element needing qualification.</param>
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

			DomainEnum instance = element as DomainEnum;

			// Delegates to the embedding parent, so the qualifier is the parent's. An element with
			// no parent gets an empty qualifier.
			ModelElement qualifierElement = DomainClassInfo.FindEmbeddingElement(instance);
			if (qualifierElement != null)
			{
				DomainClassXmlSerializer constructedDCSerializer = directory.GetSerializer(qualifierElement.GetDomainClass().Id);
				return constructedDCSerializer.GetMonikerQualifier(directory, qualifierElement);
			}
			return String.Empty;
		}
		#endregion
	}
	#endregion
}
