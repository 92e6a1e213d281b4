namespace Elremex.Sdml
{
	using System;
	using System.Globalization;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Xml;
	using System.ComponentModel.Design;
	using Microsoft.VisualStudio.Modeling;
	using DslDiagrams = Microsoft.VisualStudio.Modeling.Diagrams;
	using DslModeling = Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// EnumValue XML serializer.
	/// </summary>
	public class EnumValueSerializer : DomainModelElementSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		#region Protected methods

		/// <summary>
		/// Gets the XML tag name used for serialization.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "enumValue"; }
		}

		/// <summary>
		/// Gets the XML tag name used for serialization of monikers of relationships where this type is the source.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "enumValueMoniker"; }
		}
		
		/// <summary>
		/// Gets the moniker attribute name for serialization of monikers of relationships where this type is the source.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "name"; }
		}

		/// <summary>
		/// Read XML and populate existing element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory element associated with the XmlReader.</param>
		/// <param name="reader">XmlReader that provides the data.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <enumValue .../> has no children to read, so reading goes
			// straight to the final skip.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Each pass lets ReadElements consume the children it recognizes. Any element
				// still left is reported and skipped, so one unknown child cannot stall the loop.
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
			// This moves the reader past the end of this element, and runs even after a failure,
			// so the caller always resumes at the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Process the properties as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be populated.</param>
		/// <param name="reader">The XmlReader being used for deserialization.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			EnumValue instance = element as EnumValue;
			// The base class may already have recorded a failure. In that case this instance's
			// attributes are left untouched.
			if (serializationContext.Result.Failed) return;
			string valueOfUnderlyingValue = reader.GetAttribute("underlyingValue");
			// A missing attribute leaves UnderlyingValue at whatever value it already has.
			if (valueOfUnderlyingValue != null)
			{
				string resolvedValue;
				// The attribute is unescaped before conversion. A value that cannot be converted
				// is reported and ignored, and loading does not fail.
				if (SerializationUtilities.TryGetValue<String>(SerializationUtilities.UnescapeXmlString(valueOfUnderlyingValue), out resolvedValue))
				{
					instance.UnderlyingValue = resolvedValue;						
				}
				else
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "underlyingValue", typeof(String), valueOfUnderlyingValue);
				}
			}
		}
		
		/// <summary>
		/// Create a new ModelElement and populate element according to information available from reader.
		/// The calling method should verify that <paramref name="reader"/> corresponds to the xml serialization for the correct element type before calling this method.  Implementations should throw an exception if this is not the case.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader that provides the data.</param>
		/// <param name="partition">Partition in which the new instance will be placed.</param>
		/// <returns>New ModelElement instance if XML data provided is sufficiently complete, otherwise null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			if (partition == null) { throw new ArgumentNullException("partition"); }
			ModelElement modelElement = null;
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The exact tag "enumValue" is checked first, so the derived-class table is never
				// built while only plain values are read.
				if (String.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// The element represents an exact match for this class.
					modelElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Check to see if the element corresponds to a derived class.
					if (derivedClasses == null)
					{
						// The table is built once, on the first tag that does not match this class
						// exactly, and then reused for every later lookup by this serializer
						// instance.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					DomainClassInfo derivedClassInfo = null;
					// A null entry or an unknown tag leaves the result null, which tells the
					// caller the element is not an EnumValue of any known kind.
					if (derivedClasses.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The element represents an exact match for some derived class.
						EnumValueSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as EnumValueSerializer;
						// The derived serializer is found only through the directory and cast to
						// this type. A derived class whose serializer does not derive from
						// EnumValueSerializer would make this call fail.
						modelElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return modelElement;
		}
		
		/// <summary>
		/// Create a new instance.
		/// The calling method should verify that <paramref name="reader"/> corresponds to the xml serialization for the correct element type before calling this method.  Implementations should throw an exception if this is not the case.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader that provides the data.</param>
		/// <param name="partition">Partition in which the new instance will be placed.</param>
		/// <returns>New ModelElement instance.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new EnumValue(partition);
		}
		
		/// <summary>
		/// Creates the derived classes lookup in the follwoing format:
		/// Dictionary(Key, Value) == ElementLocalName, DomainClassInfo.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys are compared with the current culture, matching the comparison used on the
			// reader's local name in TryCreateInstance.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(EnumValue.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> descendants = domainClassInfo.AllDescendants;
			Debug.Assert(descendants != null);
			if (descendants != null)
			{
				foreach (DomainClassInfo derivedClass in descendants)
				{
					// For each of the derived classes, determine their XML serialization
					// and insert into the look-up table
					Type implementationClass = derivedClass.ImplementationClass;
					// Abstract classes are left out because no element of their type can be
					// created from XML.
					if (implementationClass.IsAbstract == false)
					{
						// Concrete instance may be created, retrieve serializer.
						DomainClassXmlSerializer serializerForDerivedClass = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializerForDerivedClass != null)
						{
							string xmlTagName = serializerForDerivedClass.XmlTagName;
							// Descendants whose serializer gives a null or empty tag cannot appear
							// in XML and are skipped.
							if (!String.IsNullOrEmpty(xmlTagName))
							{
								// Add throws if two concrete descendants share an XML tag name, so
								// each descendant's tag must be unique.
								this.derivedClasses.Add(xmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Create a new Moniker instance and populate element according to information available from reader.
		/// The calling method should verify that <paramref name="reader"/> corresponds to the xml serialization for the correct element type before calling this method.  Implementations should throw an exception if this is not the case.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader that provides the data.</param>
		/// <param name="sourceRolePlayer">Source role player for the relationship for which this element is a moniker.</param>
		/// <param name="relDomainClassId">Class ID of the relationship for which this element is a moniker.</param>
		/// <param name="partition">Partition in which the new instance will be placed.</param>
		/// <returns>New Moniker instance if XML data provided is sufficiently complete, otherwise null.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			if (sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if (partition == null) { throw new ArgumentNullException("partition"); }
			Moniker moniker = null;
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// The element represents an exact match for this class.
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check to see if the element corresponds to a derived class.
					if (derivedClassMonikers == null)
					{
						// The table is built once, on the first moniker tag that is not
						// "enumValueMoniker", and then reused.
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The element represents an exact match for some derived class.
						EnumValueSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as EnumValueSerializer;
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		
		/// <summary>
		/// Create a new Moniker instance.
		/// The calling method should verify that <paramref name="reader"/> corresponds to the xml serialization for the correct element type before calling this method.  Implementations should throw an exception if this is not the case.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader that provides the data.</param>
		/// <param name="sourceRolePlayer">Source role player for the relationship for which this element is a moniker.</param>
		/// <param name="relDomainClassId">Class ID of the relationship for which this element is a moniker.</param>
		/// <param name="partition">Partition in which the new instance will be placed.</param>
		/// <returns>New Moniker instance and <c>null</c> when this context is not suitable for Monikers.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string targetMoniker = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// A missing or empty "name" attribute is reported as a serialization message instead
			// of an exception. The caller receives null and reading continues.
			if (String.IsNullOrEmpty(targetMoniker))
			{
				// A Moniker was expected because we are at the root of a SubGraph.
				// This element has no attribute indicating a target element.
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// Create a Moniker which points to the element
			DomainRelationshipXmlSerializer relationshipXmlSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The reference is only recorded here and resolved later by qualified name. That is
			// why the moniker stores its position for later error messages.
			Moniker moniker = relationshipXmlSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, EnumValue.DomainClassId, targetMoniker, partition.Store);
			
			// Determine the Moniker's source line number and column position.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			// Line and column are available only when the reader reports them. Otherwise the
			// moniker keeps just the file location.
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}
		
		/// <summary>
		/// Creates the derived classes moniker lookup in the follwoing format:
		/// Dictionary(Key, Value) == ElementLocalName, DomainClassInfo.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// This table is kept separate from the element table because a descendant's moniker
			// tag differs from its element tag.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(EnumValue.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> descendants = domainClassInfo.AllDescendants;
			Debug.Assert(descendants != null);
			if (descendants != null)
			{
				// Unlike the element table, abstract descendants are kept here, because a moniker
				// only refers to an existing element and never creates one.
				foreach (DomainClassInfo derivedClass in descendants)
				{
					// For each of the derived classes, determine their XML serialization
					// and insert into the look-up table
					DomainClassXmlSerializer serializerForDerivedClass = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializerForDerivedClass != null)
					{
						string xmlTagName = serializerForDerivedClass.MonikerTagName;
						if (!String.IsNullOrEmpty(xmlTagName))
						{
							// Add throws if two descendants share a moniker tag name.
							this.derivedClassMonikers.Add(xmlTagName, derivedClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Write a Moniker.  This method is repeatedly invoked to write monikers where another element is the role player.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write as a Moniker.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="sourceRolePlayer">Source role player for the relationship for which this element is a moniker.</param>
		/// <param name="relSerializer">Relationship Serializer for which this element is a moniker.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (writer == null) { throw new ArgumentNullException("writer"); }
			if (sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if (relSerializer == null) { throw new ArgumentNullException("relSerializer"); }
			// The reference text comes from the relationship serializer, so the form of the "name"
			// value belongs to that relationship.
			string moniker = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, moniker);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write out a model element using the specified XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to serialize.</param>
		/// <param name="writer">XmlWriter for the output.</param>
		/// <param name="rootElementSettings">Context of serialization or null if not the root of a section.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (writer == null) { throw new ArgumentNullException("writer"); }
						
			// The schema namespace is written only on a root element that has a non-empty target
			// namespace. Nested values inherit the namespace from their ancestors.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Child elements are skipped after an attribute failure, but the end tag is still
			// written so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Write properties as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			EnumValue instance = element as EnumValue;
			if (serializationContext.Result.Failed) return;
			string valueOfUnderlyingValue = instance.UnderlyingValue;
			// A null value is never written, because no attribute can hold null.
			if (!serializationContext.Result.Failed && valueOfUnderlyingValue != null)
			{
				// An empty underlying value is treated as the default and omitted unless optional
				// defaults are requested. Reading then restores nothing, and the element keeps its
				// default.
				if (serializationContext.WriteOptionalPropertiesWithDefaultValue || !String.Equals(valueOfUnderlyingValue, string.Empty, StringComparison.Ordinal))
				{
					writer.WriteAttributeString("underlyingValue", valueOfUnderlyingValue);
				}
			}
		}
		
		/// <summary>
		/// Returns the element's qualified name for serialization.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element to serialize.</param>
		/// <returns>The element's qualified moniker.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) { throw new ArgumentNullException("directory"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			EnumValue instance = element as EnumValue;
			string enumValueName = instance.Name;
			string domainEnumQualifiedName = null;
			
			// Get the ElementGroup Qualified name now
			ModelElement elementGroup = instance.DomainEnum;
			if (elementGroup != null)
			{
				// The parent's own serializer computes its name, so the result follows however
				// that class qualifies itself.
				DomainClassXmlSerializer parentSerializer = directory.GetSerializer(elementGroup.GetDomainClass().Id);
				domainEnumQualifiedName = parentSerializer.CalculateQualifiedName(directory, elementGroup);
			}
							
			// A null or empty parent name is treated the same as having no parent at all.
			if (String.IsNullOrEmpty(domainEnumQualifiedName))
			{
				// With no parent enum, or a parent that yields no name, the value is addressed
				// from the root alone. For example, "Red" becomes "/Red".
				return String.Format(CultureInfo.CurrentCulture, "/{0}", enumValueName);
			}
			
			// A fully qualified parent name already carries its leading separator, so only the
			// value's name is appended. For example, a parent "/Model/Colors" and a value "Red"
			// give "/Model/Colors/Red".
			if (SimpleMonikerResolver.IsFullyQualified(domainEnumQualifiedName))
			{
				return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", domainEnumQualifiedName, enumValueName);
			}
			// Parent isn't qualified because it has a moniker of the form '/parent'.
			return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", domainEnumQualifiedName, enumValueName);
		}
		
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) { throw new ArgumentNullException("directory"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			EnumValue instance = element as EnumValue;
			// Get the ElementGroup Qualified name now
			ModelElement elementGroup = instance.DomainEnum;
			// Values without a parent enum have an empty qualifier; otherwise the parent's
			// qualifier is reused unchanged, so values share the qualifier of their enum.
			if (elementGroup != null)
			{
				DomainClassXmlSerializer parentSerializer = directory.GetSerializer(elementGroup.GetDomainClass().Id);
				return parentSerializer.GetMonikerQualifier(directory, elementGroup);
			}
			return String.Empty;
		}
		#endregion
	}
}
