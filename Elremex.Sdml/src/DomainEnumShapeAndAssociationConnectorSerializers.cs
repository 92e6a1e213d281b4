namespace Elremex.Sdml
{
	#region DomainEnumShape Xml serializer

	/// <summary>
	/// Reads and writes DomainEnumShape elements as "domainEnumShape" XML elements carrying an Id
	/// attribute. Other elements refer to them through "domainEnumShapeMoniker" elements that hold
	/// that Id.
	/// </summary>
	[System.CLSCompliant(true)]
	public class DomainEnumShapeSerializer : Microsoft.VisualStudio.Modeling.Diagrams.CompartmentShapeSerializer
	{
		#region Fields

		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#endregion
		#region Constructor

		/// <summary>
		/// Initializes a new serializer for an element.
		/// </summary>
		public DomainEnumShapeSerializer()
		{
		}

		#endregion
		#region DomainClassXmlSerializer implementation

		/// <summary> 
		/// Obtains the name for the XML tag that will be used when elements of this type are serialized as root elements of an XML file. 
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "domainEnumShape";
			}
		}

		/// <summary> 
		/// Obtains the XML tag name that will be used when elements of this type are serialized as monikers.
		/// This returns string.Empty if the serializer doesn't support moniker serialization. 
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "domainEnumShapeMoniker";
			}
		}

		/// <summary> 
		/// Obtains the XML attribute name that will be used when elements of this type are serialized as monikers with a qualifier. 
		/// For monikers without qualifiers, the deserialization logic uses string.Empty as the attribute name.
		/// This returns string.Empty if the serializer doesn't support moniker serialization. 
		/// </summary>
		/// <remarks>The name of the Id attribute is baked in as a constant in the generated code.</remarks>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}

		/// <summary>
		/// Deserializes a model element of this type.
		/// </summary>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}


			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <domainEnumShape Id="..."/> has no children. Stepping to a
			// first child would move the reader into whatever follows it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					// ReadElements returns when it meets a child element it does not recognize.
					// That child is reported and skipped, because without the skip the reader
					// would not advance and the loop would never end.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			// This runs on every path, including empty elements and failed reads. It moves the
			// reader past the end of this element, so the caller's loop continues at the next
			// sibling instead of re-reading this one.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Tries to create an instance of the ModelElement by the xml tag name.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			Microsoft.VisualStudio.Modeling.ModelElement element = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Only an exact match on this class's own tag creates a DomainEnumShape here. Any
				// other tag is looked up among the derived classes, so one serializer can read a
				// whole type hierarchy.
				if (string.Compare(localName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built only once per serializer instance, the first time an
					// unmatched tag is seen. It is built from the domain data directory of the
					// partition passed on that first call.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = null;
					// A tag that matches neither this class nor a known derived class leaves the
					// result null. The caller can then treat the element as not handled by this
					// serializer.
					if (this.derivedClasses.TryGetValue(localName, out derivedInfo) && derivedInfo != null)
					{
						// The derived class's own serializer is asked to create the instance, so
						// the element gets its concrete derived type and its own id handling.
						DomainEnumShapeSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as DomainEnumShapeSerializer;
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary> 
		/// Creates an instance of a model element of type DomainEnumShape at the point in the file described by the reader. 
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idAttribute = reader.GetAttribute("Id");
			
			try
			{
				System.Guid id;
				
				// A missing or empty Id does not stop loading. A fresh Guid is generated and a
				// message is reported, so the element still exists but gets a new identity.
				// Moniker references to its old id will then not resolve to it.
				if (string.IsNullOrEmpty(idAttribute))
				{
					id = System.Guid.NewGuid();
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed Guid throws FormatException or OverflowException. These are
					// caught below, reported as an invalid Id value, and the method returns null,
					// so no element is created.
					id = new System.Guid(idAttribute);
				}
				
				return new DomainEnumShape(
					partition, 
					new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id)
				);
			}
			catch (System.ArgumentNullException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttribute);
			}
			catch (System.FormatException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttribute);
			}
			catch (System.OverflowException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttribute);
			}

			return null;
		}

		/// <summary> 
		/// Constructs the lookup table for derived classes by their xml tag names. 
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// The comparer matches the CurrentCulture comparison used for the root tag, so
			// derived-class tags are matched by the same rule.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = domainDataDirectory.GetDomainClass(global::Elremex.Sdml.DomainEnumShape.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = derivedInfo.AllDescendants;

			if (allDerivedClasses != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedClasses)
				{
					System.Type implementationType = derivedClass.ImplementationClass;

					// Abstract descendants are left out because no instance of them can be created
					// from a tag. The moniker table below keeps them, since a moniker only refers
					// to an element that already exists.
					if (!implementationType.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);

						if (serializer != null)
						{
							string localName = serializer.XmlTagName;
							
							// A descendant whose serializer has no tag name cannot appear as an
							// XML element, so it gets no entry.
							if (!string.IsNullOrEmpty(localName))
							{
								// Dictionary.Add throws on a duplicate key. Two non-abstract
								// descendants with the same tag name would make building the table
								// fail.
								this.derivedClasses.Add(localName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to create an instance of Moniker by the moniker xml tag name.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.Moniker moniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The same lookup pattern as for elements, but keyed on moniker tag names such as
				// "domainEnumShapeMoniker".
				if (string.Compare(localName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedInfo) && derivedInfo != null)
					{
						DomainEnumShapeSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as DomainEnumShapeSerializer;
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		
		/// <summary> 
		/// Create a moniker instance at the point in the file decribed by the reader for deserializing the instance. 
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			//Cast the model element pointed to by the current reader state to a DomainEnumShape element. 
			//Get the moniker xml attribute name for the DomainEnumShape element and get its value.
			string monikerString = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// A moniker without its Id attribute cannot be resolved. It is reported and null is
			// returned, and the reference is not created.
			if (string.IsNullOrEmpty(monikerString))
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				System.Guid id = new System.Guid(monikerString);
				// The parsed Guid is rewritten in "D" form (32 hex digits in five hyphenated
				// groups, no braces). A braced or otherwise formatted value in the file then
				// yields the same key text as the Id written for the target element.
				monikerString = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key pairs the id text with the relationship class and with DomainEnumShape
				// as the target class. The target element is looked up by this key when monikers
				// are resolved, not here.
				Microsoft.VisualStudio.Modeling.Moniker moniker = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(monikerString, relDomainClassId, global::Elremex.Sdml.DomainEnumShape.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// The file location and the line and column are kept on the moniker so that an
				// unresolved reference can be reported at its place in the file. Readers without
				// line info leave them unset.
				System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (System.FormatException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerString);
				return null;
			}
			catch (System.OverflowException)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerString);
				return null;
			}
		}

		/// <summary> 
		/// Constructs the lookup table for derived classes by their moniker xml tag names. 
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = domainDataDirectory.GetDomainClass(global::Elremex.Sdml.DomainEnumShape.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = derivedInfo.AllDescendants;

			if (allDerivedClasses != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedClasses)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);

					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;

						if (!string.IsNullOrEmpty(monikerTagName))
						{
							this.derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Serializes a ModelElement instance as a moniker to the contents of the XmlWriter passed in. 
		/// </summary>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new System.ArgumentNullException("relSerializer");
			}

			// For this class the qualifier is the element's own Id in "D" form, which is the same
			// text written as the Id attribute in Write. A moniker written here therefore reads
			// back to the same key.
			string monikerQualifier = this.CalculateQualifiedName(serializationContext.Directory, element);

			#region Serialization of the moniker - doesn't happen for moniker-less classes
			writer.WriteStartElement(this.MonikerTagName);

			//Since monikerQualifier will be string.Empty for classes without monikers, the datavalidity for the attribute will be true
			writer.WriteAttributeString(this.MonikerAttributeName, monikerQualifier);

			writer.WriteEndElement();
			#endregion Serialization of the moniker
		}

		/// <summary> 
		/// The main entry point used by the serialization component at the "top" level of a serialization
		/// operation. Calling this method will serialize contents of the supplied ModelElement object and
		/// all of its child elements.
		/// </summary>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			
			//Writing the start of the xml root tag
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			//Write out the dsl version
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) needs all four version components to be defined, for example
				// 1.0.0.0. A version with fewer components throws here.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			//Write out the Id of the class
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			// Attributes must all be written before any child element is started. Properties
			// therefore come first.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// After a failure, children are not written, but the end tag is still written so that
			// the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary> 
		/// The element is being serialized as a root XML element. Calculates a qualifier that
		/// will be stored alongside its Name to ensure uniqueness across compilation units. 
		/// </summary>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			global::Elremex.Sdml.DomainEnumShape instanceOfDomainEnumShape = element as global::Elremex.Sdml.DomainEnumShape;
			// This assumes the element is a DomainEnumShape. The result is the Guid text that the
			// Id attribute and monikers share.
			return instanceOfDomainEnumShape.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary> 
		/// Returns an optional qualifier that is prepended to the value of the MonikerAttributeName. 
		/// </summary>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			// Monikers for this class carry no prefix, and the Id alone identifies the target.
			return string.Empty;
		}
		#endregion
	}
	#endregion
	#region AssociationConnector Xml serializer

	/// <summary>
	/// Reads and writes association connectors as "associationConnector" elements. Connectors have
	/// no moniker form and are written without an Id attribute.
	/// </summary>
	[System.CLSCompliant(true)]
	public abstract class AssociationConnectorSerializerBase : Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShapeSerializer
	{
		#region Fields

		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#endregion
		#region Constructor

		/// <summary>
		/// Initializes a new serializer for an element.
		/// </summary>
		protected AssociationConnectorSerializerBase()
		{
		}

		#endregion
		#region DomainClassXmlSerializer implementation

		/// <summary> 
		/// Obtains the name for the XML tag that will be used when elements of this type are serialized as root elements of an XML file. 
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "associationConnector";
			}
		}

		/// <summary> 
		/// Obtains the XML tag name that will be used when elements of this type are serialized as monikers.
		/// This returns string.Empty if the serializer doesn't support moniker serialization. 
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// An empty moniker tag means connectors cannot be referred to by moniker. An XML
				// element's local name is never empty, so the direct branch in
				// TryCreateMonikerInstance is not taken for this class itself.
				return string.Empty;
			}
		}

		/// <summary> 
		/// Obtains the XML attribute name that will be used when elements of this type are serialized as monikers with a qualifier. 
		/// For monikers without qualifiers, the deserialization logic uses string.Empty as the attribute name.
		/// This returns string.Empty if the serializer doesn't support moniker serialization. 
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Deserializes a model element of this type.
		/// </summary>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}


			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Tries to create an instance of the ModelElement by the xml tag name.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			Microsoft.VisualStudio.Modeling.ModelElement element = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The tag is matched against the XmlTagName override, so a derived serializer with
				// its own tag is matched against that tag here.
				if (string.Compare(localName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = null;
					if (this.derivedClasses.TryGetValue(localName, out derivedInfo) && derivedInfo != null)
					{
						AssociationConnectorSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as AssociationConnectorSerializerBase;
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// No id is read from the file, so each connector loaded gets a new identity. That matches
		/// Write, which never writes one.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return new AssociationConnector(partition);
		}

		/// <summary> 
		/// Constructs the lookup table for derived classes by their xml tag names. 
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			// The lookup tables are rooted at the AssociationConnectorBase domain class, so every
			// concrete descendant of it can be created from its own tag.
			Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = domainDataDirectory.GetDomainClass(global::Elremex.Sdml.AssociationConnectorBase.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = derivedInfo.AllDescendants;

			if (allDerivedClasses != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedClasses)
				{
					System.Type implementationType = derivedClass.ImplementationClass;

					if (!implementationType.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);

						if (serializer != null)
						{
							string localName = serializer.XmlTagName;
							
							if (!string.IsNullOrEmpty(localName))
							{
								this.derivedClasses.Add(localName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to create an instance of Moniker by the moniker xml tag name.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.Moniker moniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = null;
					// Only descendants whose serializers define a moniker tag are entries here.
					// With the base class defining none, this table holds only such descendants.
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedInfo) && derivedInfo != null)
					{
						AssociationConnectorSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as AssociationConnectorSerializerBase;
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		
		/// <summary> 
		/// Create a moniker instance at the point in the file decribed by the reader for deserializing the instance. 
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Connectors have no moniker form. This is reached only if a derived serializer
			// without its own override is chosen.
			throw new System.NotSupportedException();
		}

		/// <summary> 
		/// Constructs the lookup table for derived classes by their moniker xml tag names. 
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			Microsoft.VisualStudio.Modeling.DomainClassInfo derivedInfo = domainDataDirectory.GetDomainClass(global::Elremex.Sdml.AssociationConnectorBase.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = derivedInfo.AllDescendants;

			if (allDerivedClasses != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedClasses)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);

					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;

						if (!string.IsNullOrEmpty(monikerTagName))
						{
							this.derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Serializes a ModelElement instance as a moniker to the contents of the XmlWriter passed in. 
		/// </summary>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// Asking for a connector moniker is reported as a serialization message rather than
			// thrown, and nothing is written to the writer.
			ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "AssociationConnector");
		}

		/// <summary> 
		/// The main entry point used by the serialization component at the "top" level of a serialization
		/// operation. Calling this method will serialize contents of the supplied ModelElement object and
		/// all of its child elements.
		/// </summary>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			
			//Writing the start of the xml root tag
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			//Write out the dsl version
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Unlike DomainEnumShape, no Id attribute is written, so the identity of a connector
			// does not survive a save and reload.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary> 
		/// The element is being serialized as a root XML element. Calculates a qualifier that
		/// will be stored alongside its Name to ensure uniqueness across compilation units. 
		/// </summary>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			AssociationConnector connector = element as AssociationConnector;
			// A connector takes its qualifier from the element that embeds it, by asking that
			// element's own serializer. A connector that is not embedded gets an empty qualifier.
			Microsoft.VisualStudio.Modeling.ModelElement embeddingElement = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(connector);
			if(embeddingElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embeddingInstanceSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				return embeddingInstanceSerializer.CalculateQualifiedName(directory, embeddingElement);
			}
			return string.Empty;
		}

		/// <summary> 
		/// Returns an optional qualifier that is prepended to the value of the MonikerAttributeName. 
		/// </summary>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			AssociationConnector connector = element as AssociationConnector;
			// The moniker qualifier follows the same delegation to the embedding element, and it
			// is empty when there is none.
			Microsoft.VisualStudio.Modeling.ModelElement embeddingElement = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(connector);
			if(embeddingElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embeddingInstanceSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				return embeddingInstanceSerializer.GetMonikerQualifier(directory, embeddingElement);
			}
			return string.Empty;
		}
		#endregion
	}
	#region AssociationConnector Serializer

	/// <summary>
	/// The concrete connector serializer adds nothing to AssociationConnectorSerializerBase. All
	/// reading and writing behaviour comes from the base class.
	/// </summary>
	[System.CLSCompliant(true)]
	public class AssociationConnectorSerializer : AssociationConnectorSerializerBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new serializer for an element.
		/// </summary>
		public AssociationConnectorSerializer()
		{
		}

		#endregion
	}
	#endregion
	#endregion
}
