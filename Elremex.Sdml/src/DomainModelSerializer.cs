namespace Elremex.Sdml {
	/// <summary>
	/// DomainModel custom serializer.
	/// </summary>
	public class DomainModelSerializer : NamedElementSerializer {
		/// <summary>
		/// These map XML tag names to concrete derived classes. They are built lazily by
		/// TryCreateInstance and TryCreateMonikerInstance, and each is built only once.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		
		#region Read method for the DomainModel serializer

		/// <summary>
		/// Read the model file for "DomainModel" elements into the given serialization context.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="element">DomainModel element into which to read the XML data.</param>
		/// <param name="reader">XmlReader pointing to XML data to read.  At a minimum, the reader
		/// must be pointing at an element whose type can be serialized by this serializer.
		/// Upon completion, the reader will be positioned to just beyond the last child node
		/// of that element.</param>
		/// <param name="schemaResolver">IXmlSchemaResolver supplied by the root element's serializer to use
		/// for resolving XML Schemas, in case the XML data has schema validation enabled.
		/// If the XML data specifies a namespace, this can be used to lookup a unique XML Schema
		/// for that namespace, which may then be used to verify that data conforms to the
		/// schema and thus can safely be read without risking any parsing exceptions.</param>
		public override void ReadRootElement(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ISchemaResolver schemaResolver) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			
			// Ensure the version attribute on the root element being serialized
			// matches our current version, otherwise we'll not bother proceeding.
			DomainModelSerializer.CheckVersion(serializationContext, reader);
			// A version mismatch or an unparsable dslVersion is recorded in the context. If the
			// messages mark the result as failed, nothing else is read.
			if (serializationContext.Result.Failed) {
				return;
			}
			
			// Toggle XML Schema validation based upon flag in the DSL itself.		
			if (schemaResolver != null)
			{
				// Validation depends on the namespace of the root element. With no namespace, the
				// file is read without a schema.
				string namespaceName = reader.NamespaceURI;
				if (!string.IsNullOrEmpty(namespaceName))
				{
					System.Collections.Generic.IList<string> results = schemaResolver.ResolveSchema(namespaceName);
					if ((results != null) && (results.Count > 0))
					{
						// When several schemas match the namespace, the ambiguity is reported and
						// the first one is used anyway.
						if (results.Count > 1)
							Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.AmbiguousSchema(serializationContext, reader, namespaceName, results[0]);
						System.Xml.Schema.XmlSchemaSet schemas = new System.Xml.Schema.XmlSchemaSet(reader.NameTable);
						schemas.Add(namespaceName, results[0]);
						System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
						// Auto conformance lets the validating reader wrap a reader that is
						// already positioned on an element, instead of requiring a whole document.
						settings.ConformanceLevel = System.Xml.ConformanceLevel.Auto;
						settings.ValidationType = System.Xml.ValidationType.Schema;
						settings.Schemas = schemas;
						ElremexDomainModelLanguageSerializationBehaviorSchemaValidationCallback callback = new ElremexDomainModelLanguageSerializationBehaviorSchemaValidationCallback(serializationContext);
						settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(callback.Handler);
						// Reading goes through the validating wrapper, so schema errors are
						// reported through the callback while the model is read. Disposing the
						// wrapper at the end of the using block ends validation.
						using (System.Xml.XmlReader validatingReader = System.Xml.XmlReader.Create(reader, settings))
						{
						    // The callback needs the wrapper, not the underlying reader, so that
						    // error messages carry the position the wrapper reports.
						    callback.Reader = validatingReader;
							Read(serializationContext, element, validatingReader);
						}
						// Returning here skips the unvalidated read below. Without this return the
						// data would be read twice.
						return;
					}
					else
					{
						// The namespace is present but no schema is known for it. This is
						// reported, and the file is still read without validation.
						Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.NoSchema(serializationContext, reader, namespaceName);
					}
				}
			}
			// This line is reached when there is no resolver, the namespace is empty, or no schema
			// was found.
			Read(serializationContext, element, reader);
		}

		/// <summary>
		/// Check the version of the DomainModel being read.
		/// </summary>
		private static void CheckVersion(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader) {
			System.Version expectedVersion = new System.Version("1.0.0.0");
			// A missing dslVersion attribute is accepted silently, and only a present value is
			// checked.
			string versionAttributeValue = reader.GetAttribute("dslVersion");
			if (versionAttributeValue != null) {
				try {
					System.Version actualVersion = new System.Version(versionAttributeValue);
					if (actualVersion != expectedVersion) {
							Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, expectedVersion, actualVersion);
					}
				}
				catch (System.ArgumentException) {
					Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), versionAttributeValue);
				}
				catch (System.FormatException) {
					Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), versionAttributeValue);
				}
				catch (System.OverflowException) {
					Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), versionAttributeValue);
				}
			}
		}

		/// <summary>
		/// Schema validation callback class for "DomainModel" serializer.
		/// </summary>
		private sealed class ElremexDomainModelLanguageSerializationBehaviorSchemaValidationCallback
		{
			private Microsoft.VisualStudio.Modeling.SerializationContext serializationContext;
			private System.Xml.XmlReader reader;
			  
			/// <summary>
			/// Constructor for schema validation callback.
			/// </summary>
			internal ElremexDomainModelLanguageSerializationBehaviorSchemaValidationCallback(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext)
			{
				this.serializationContext = serializationContext;
			}

			/// <summary>
			/// Delegate for setting XML reader for schema validation callback. This allows line information from 
			/// the reader to be included in any error messages.
			/// </summary>
			internal System.Xml.XmlReader Reader
			{
				[System.Diagnostics.DebuggerStepThrough]
				set { reader = value; }
			}

			/// <summary>
			/// Event handler for XML schema validation errors.
			/// </summary>
			internal void Handler(object sender, System.Xml.Schema.ValidationEventArgs e) 
			{
				// With no context there is nowhere to record the error, so validation messages are
				// dropped.
				if (serializationContext != null) 
				{
					Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.SchemaValidationError(serializationContext, reader, e.Message);
				}
			}
		}
		#endregion

		#region Write method for the DomainModel root element

		/// <summary>
		/// Write the root "DomainModel" element with the model's schema namespace and version.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="element">The DomainModel element whose data is to be serialized.</param>
		/// <param name="writer">XmlWriter to write XML data to.</param>
		public override void WriteRootElement(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			if (writer == null) {
				throw new System.ArgumentNullException("writer");
			}
			Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings = new Microsoft.VisualStudio.Modeling.RootElementSettings();
			// This namespace becomes the root element's namespace on write. ReadRootElement then
			// uses it to look up the schema.
			rootElementSettings.SchemaTargetNamespace = "http://schemas.microsoft.com/dsltools/ElremexDomainModelLanguage";
			// The written version must stay equal to the expected version in CheckVersion.
			// Otherwise every saved file would be reported as a mismatch when read back.
			rootElementSettings.Version = new System.Version("1.0.0.0");
			Write(serializationContext, element, writer, rootElementSettings);
		}
		#endregion

		/// <summary>
		/// DomainModelSerializer constructor.
		/// </summary>
		public DomainModelSerializer() {
		}
		
		/// <summary>
		/// The local name of the XML element used to represent DomainModel elements.
		/// </summary>
		public override string XmlTagName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return "domainModel"; }
		}

		/// <summary>
		/// The local name of the XML element used for monikers of DomainModel elements.
		/// </summary>
		public override string MonikerTagName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return "domainModelMoniker"; }
		}
		
		/// <summary>
		/// The local name of the XML attribute used to represent monikers.
		/// </summary>
		public override string MonikerAttributeName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return "name"; }
		}

		/// <summary>
		/// Read serialized data into a DomainModel element.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="element">The DomainModel element into which to read the serialized data.</param>
		/// <param name="reader">An XmlReader which points to the serialized data for the DomainModel.
		/// At a minimum, the position of the reader must be on an element to be deserialized.</param>
		/// <remarks>After returning from this method, the XmlReader will be positioned just following the
		/// element which represents the root model element.</remarks>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty root element has no children, so reading them is skipped. A failure while
			// reading attributes also skips the children.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement) {
				// We expect to find child elements. Advance to the first child.
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				
				// Sniff out child elements until we may find no more child elements that belong
				// to this serializer.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
               	{
               		// ReadElements consumes every recognised child it can. Anything still
               		// positioned on an element afterwards is unknown to this serializer.
               		ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
						Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// An unexpected element is reported and skipped so that reading can go on
						// with its siblings, unless the report has failed the result.
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			// Always advance to the next element started by the root element.
			// Another serializer may want to read it.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read properties for the DomainModel element from atrributes in the serialized data.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="element">The DomainModel element into which to read serialized properties.</param>
		/// <param name="reader">An XmlReader which points to the serialized data for the DomainModel and
		/// its properties as XML attributes.  The reader's position should be unmodified when the
		/// method exits.</param>
		protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			// The base serializer reads the inherited attributes first. Its failure stops the
			// namespace from being read.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			Elremex.Sdml.DomainModel typedElement = element as Elremex.Sdml.DomainModel;
			if (serializationContext.Result.Failed) { return; };
				string attributeValue;
				attributeValue = reader.GetAttribute("namespace");
				// A missing namespace attribute leaves the property unchanged. It is not set to
				// empty.
				if (attributeValue != null) {
					// We have the attribute. . .
					string nsRaw = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(attributeValue);
					string ns;
					// A value that cannot be converted is reported as ignored, with the raw
					// attribute text, and the property keeps its current value.
					if(Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(nsRaw, out ns)) 
					{
						typedElement.Namespace = ns;
					}
					else 
					{
						Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "namespace", typeof(string), attributeValue);
					}				
				};
		}

		/// <summary>
		/// Read elements of child DomainModelHasComments instances
		///  in the serialized data, in order to create new instances or to locate existing instances.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="element">The DomainModel element into which to read serialized properties.</param>
		/// <param name="reader">An XmlReader which points to the serialized data for the DomainModel and
		/// its nested elements.  The reader's position should be unmodified when the
		///  method exits.</param>
		protected override void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			base.ReadElements(serializationContext, element, reader);
			Elremex.Sdml.DomainModel typedElement = element as Elremex.Sdml.DomainModel;
			// Process members that can be nested child elements
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				// Child collections are read only while the reader is still on an element, after
				// the base class has consumed its own children.
				ReadChildElements(serializationContext, typedElement, reader);
			}
		}
		
		private static void ReadChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Elremex.Sdml.DomainModel element, System.Xml.XmlReader reader) {
			// The comments and elements blocks may appear in either order and more than once. Each
			// pass adds to the same collections.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				switch (reader.LocalName) {
					case "comments":
						// An empty collection tag has no children to read, so it is skipped whole.
						// The loop then continues with the next sibling.
						if (reader.IsEmptyElement) {
							// Skip to next node.
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
							continue;
						}
						Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
						// Read list of DomainModelHasComments elements.
						ReadDomainModelHasCommentsInstances(serializationContext, element, reader);
						
						// Skip past remaining nodes, if any.
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						break;
					case "elements":
						if (reader.IsEmptyElement) {
							// Skip to next node.
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
							continue;
						}
						Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
						// Read list of DomainModelHasElements elements.
						ReadDomainModelHasElementsInstances(serializationContext, element, reader);
						
						// Skip past remaining nodes, if any.
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						break;
					default:
						// An unknown tag ends this method without consuming it. The caller then
						// reports it as unexpected.
						return; // stop reading child elements
				}
			}
		}
		
		private static void ReadDomainModelHasCommentsInstances(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Elremex.Sdml.DomainModel element, System.Xml.XmlReader reader) {
			// Each child is first tried as a role player, meaning the comment itself. If that
			// fails, it is tried as the full relationship form.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				// Read an instance of the effective domain class - the source/target role player of the DomainModelHasComments relationship
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer instanceSerializer = serializationContext.Directory.GetSerializer(Elremex.Sdml.Comment.DomainClassId);
				Elremex.Sdml.Comment roleInstance = instanceSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Elremex.Sdml.Comment;
				if (roleInstance != null) { // item among "Comments" role instances
					// The comment is attached to the model before its own data is read. Nested
					// references can then find it through its embedding parent.
					element.Comments.Add(roleInstance);
					// The serializer is looked up again for the actual class, so derived comment
					// types read their own properties.
					instanceSerializer = serializationContext.Directory.GetSerializer(roleInstance.GetDomainClass().Id);
					instanceSerializer.Read(serializationContext, roleInstance, reader);
					continue;
				}
				// Read an instance of the relationship
				System.Type relSourceType = typeof(Elremex.Sdml.DomainModelHasComments);
				Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(Elremex.Sdml.DomainModelHasComments.DomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
				Elremex.Sdml.DomainModelHasComments relInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Elremex.Sdml.DomainModelHasComments;
				if (relInstance != null) { // short-form (the relationship itself)...
					// the relationship of the exact type should have been written in short form
					if (relInstance.GetType() == relSourceType) {
						Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(Elremex.Sdml.DomainModelHasComments));
					}
					// Now as expecting, add the other, non-serialized, implicit/inferred role instance (the relationship target)
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(relInstance, Elremex.Sdml.DomainModelHasComments.DomainModelDomainRoleId, element);
					instanceSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
					instanceSerializer.Read(serializationContext, relInstance, reader);
					continue;
				}
				// A child that is neither a comment nor the relationship is skipped without a
				// message.
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}		
		private static void ReadDomainModelHasElementsInstances(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Elremex.Sdml.DomainModel element, System.Xml.XmlReader reader) {
			// The same two-step rule used for comments applies here: the role player is tried
			// first, then the relationship form.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				// Read an instance of the effective domain class - the source/target role player of the DomainModelHasElements relationship
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer instanceSerializer = serializationContext.Directory.GetSerializer(Elremex.Sdml.DomainElement.DomainClassId);
				Elremex.Sdml.DomainElement roleInstance = instanceSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Elremex.Sdml.DomainElement;
				if (roleInstance != null) { // item among "Elements" role instances
					// The element is attached before it is read, for the same reason as comments.
					element.Elements.Add(roleInstance);
					instanceSerializer = serializationContext.Directory.GetSerializer(roleInstance.GetDomainClass().Id);
					instanceSerializer.Read(serializationContext, roleInstance, reader);
					continue;
				}
				// Read an instance of the relationship
				System.Type relSourceType = typeof(Elremex.Sdml.DomainModelHasElements);
				Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(Elremex.Sdml.DomainModelHasElements.DomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
				Elremex.Sdml.DomainModelHasElements relInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Elremex.Sdml.DomainModelHasElements;
				if (relInstance != null) { // short-form (the relationship itself)...
					// the relationship of the exact type should have been written in short form
					if (relInstance.GetType() == relSourceType) {
						Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(Elremex.Sdml.DomainModelHasElements));
					}
					// Now as expecting, add the other, non-serialized, implicit/inferred role instance (the relationship target)
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(relInstance, Elremex.Sdml.DomainModelHasElements.DomainModelDomainRoleId, element);
					instanceSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
					instanceSerializer.Read(serializationContext, relInstance, reader);
					continue;
				}
				// Children that are not recognised are skipped silently so that their siblings can
				// still be read.
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}		
		/// <summary>
		/// Attempts to create an instance of the DomainModel element whose data the serializer is pointing to.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="reader">An XmlReader which points to the serialized data for the element of interest.
		/// At a minimum, the position of the reader must be on an element to be deserialized.</param>
		/// <param name="partition">The partition in which to create the element.</param>
		/// <returns>A DomainModel instance.</returns>
		/// <remarks>After returning from this method, the XmlReader will be positioned just following the
		/// element which represents the DomainModel element.</remarks>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null) {
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.ModelElement retVal = null;
			// A failed result, the end of the stream, or a non-element node all give null, without
			// touching the reader.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				string localName = reader.LocalName;
				// Only an exact match on this serializer's own tag creates the element directly.
				// Any other tag is looked up among the tags of concrete derived classes. A tag
				// found in neither place returns null, so the caller can try another serializer.
				if(System.String.Compare(localName, this.XmlTagName, System.StringComparison.CurrentCulture)==0) {
					retVal = this.CreateInstance(serializationContext, reader, partition);
				} else {
					// The lookup table is built once per serializer instance, on the first tag
					// that does not match. Later calls reuse it even if they pass a different
					// partition.
					if (derivedClasses == null) {
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo dci = null;
					// A tag that maps to a derived class is handed to that class's own serializer.
					// That way the created element has the derived type and not DomainModel.
					if (derivedClasses.TryGetValue(localName, out dci)) {
						if (dci != null) {
							Elremex.Sdml.DomainModelSerializer serializer = serializationContext.Directory.GetSerializer(dci.Id) as Elremex.Sdml.DomainModelSerializer;
							retVal = serializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Create an instance of the DomainModel element.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="reader">An XmlReader which points to the serialized data for the element of interest.
		/// At a minimum, the position of the reader must be on an element to be deserialized.</param>
		/// <param name="partition">The partition in which to create the element.</param>
		/// <returns>A DomainModel instance.</returns>
		/// <remarks>After returning from this method, the XmlReader will be positioned at the first 
		/// child node in the document which will be visted by the root element serializer.</remarks>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition) {
			// The element is created with no property assignments. Its properties are filled in
			// later by Read.
			return new DomainModel(partition, new Microsoft.VisualStudio.Modeling.PropertyAssignment[0]);
		
		}
		
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			// Create a table (one time only) of XmlTagName-to-DomainClassInfo lookups for this element type
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo self = domainDataDirectory.GetDomainClass(DomainModel.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> children = self.AllDescendants;
			if (children != null) {
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo current in children) {
					// Exclude "abstract" element types - they cannot have tags, since we can't every instantiate them
					if (current.ImplementationClass.IsAbstract)
						continue;
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(current.Id);
					if (serializer != null) {
						string xmlTagName = serializer.XmlTagName;
						// Classes whose serializer has no tag, or has an empty one, are not added.
						// So an empty local name can never resolve to a class.
						if (!string.IsNullOrEmpty(xmlTagName)) {
							// Dictionary.Add throws if two concrete descendants report the same
							// XmlTagName. Derived tags must therefore be unique.
							this.derivedClasses.Add(xmlTagName, current);
						}
					}
				}
			}
		}
		#region Read method for the Moniker serializer for the DomainModel serializer

		/// <summary>
		///  Read an instance of a moniker in the serialized data, in order to create new instances or to locate existing instances.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="reader">An XmlReader which points to the serialized data for the moniker data.
		/// At a minimum, the position of the reader must be on the element to be deserialized.
		///  method exits.</param>
		/// <param name="sourceRolePlayer">never use</param>
		/// <param name="relDomainClassId">never use</param>
		/// <param name="partition">The partition in which to create the moniker.</param>
		/// <returns>A DomainModel moniker instance.</returns>
		/// <remarks>After returning from this method, the XmlReader will be positioned just following the
		/// element which represents the end of the moniker.</remarks>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null) {
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null) {
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.Moniker retVal = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				string localName = reader.LocalName;
				// An exact match on this serializer's moniker tag is handled here. Other tags are
				// looked up among the derived classes' moniker tags.
				if(System.String.Compare(localName, MonikerTagName, System.StringComparison.CurrentCulture)==0) {
					retVal = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				} else {
					if (derivedClassMonikers == null) {
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo dci = null;
					if (derivedClassMonikers.TryGetValue(localName, out dci)) {
						if (dci != null) {
							Elremex.Sdml.DomainModelSerializer serializer = serializationContext.Directory.GetSerializer(dci.Id) as Elremex.Sdml.DomainModelSerializer;
							retVal = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
			return retVal;
		}

		
		/// <summary>
		/// Create an instance of the moniker for the DomainModel serializer.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="reader">An XmlReader which points to the serialized data for the element of interest.
		/// At a minimum, the position of the reader must be on an element to be deserialized.</param>
		/// <param name="sourceRolePlayer">never use</param>
		/// <param name="relDomainClassId">never use</param>
		/// <param name="partition">The partition in which to create the element.</param>
		/// <returns>A DomainModel moniker instance.</returns>
		/// <remarks>After returning from this method, the XmlReader will be positioned at the first 
		/// child node in the document which will be visted by the root element serializer.</remarks>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition) {
			// The name attribute is unescaped before use, so an escaped value and its plain form
			// resolve to the same reference. A missing or empty attribute is reported as a missing
			// moniker, and null is returned.
			System.String identifierString = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(identifierString)) {
				Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
			// The relationship serializer turns the name into a moniker that is resolved later.
			// The referenced element does not need to have been read yet.
			Microsoft.VisualStudio.Modeling.Moniker retVal = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, DomainModel.DomainClassId, identifierString, partition.Store);
			// Location, line and column are copied onto the moniker so that an unresolved
			// reference can be reported where it appears. Line and column are set only when the
			// reader supplies line information.
			retVal.Location = serializationContext.Location;
			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			if (lineInfo != null) {
				retVal.Line = lineInfo.LineNumber;
				retVal.Column = lineInfo.LinePosition;
			}
			return retVal;
		}
		
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			// Create a table (one time only) of MonikerXmlTagName-to-DomainClassInfo lookups for this element type
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo self = domainDataDirectory.GetDomainClass(DomainModel.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> children = self.AllDescendants;
			if (children != null) {
				// Unlike the element table, abstract classes are kept here. A moniker refers to an
				// existing element, so its tag may belong to any descendant.
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo current in children) {
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(current.Id);
					if (serializer != null) {
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName)) {
							// Add throws on a duplicate moniker tag, so derived moniker tag names
							// must be unique.
							this.derivedClassMonikers.Add(monikerTagName, current);
						}
					}
				}
			}
		}
		#endregion

		#region Write methods for the DomainModel serializer

		/// <summary>
		/// Write an instance of a moniker in the serialized data, which can include custom start tags for the element and requires to provide the end tag also
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="element">The DomainModel element whose data is to be serialized.</param>
		/// <param name="writer">An XmlWriter which points to the serialized data for the DomainModel.</param>
		/// <param name="sourceRolePlayer">The element that holds the reference.</param>
		/// <param name="relSerializer">The serializer of the relationship that creates the reference string.</param>
		/// <remarks>The XmlWriter is left in the state so that other serializers can write to the
		/// rest of the file.</remarks>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			if (writer == null) {
				throw new System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null) {
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null) {
				throw new System.ArgumentNullException("relSerializer");
			}
			
			// The reference string comes from the relationship serializer. This keeps writing
			// symmetric with MonikerizeReference on the read side.
			string monikerRefString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			// A moniker is written as a single empty element that carries only the reference
			// attribute.
			writer.WriteAttributeString(this.MonikerAttributeName, monikerRefString);
			writer.WriteEndElement();
		}
		/// <summary>
		/// Write a DomainModel instance all data ...
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="element">The DomainModel element whose data is to be serialized.  If this
		/// is not of the expected type as determined by the serializer's XmlTagName property,
		/// the serializer should return having neither written anything nor corrupted the writer.</param>
		/// <param name="writer">An XmlWriter which points to the serialized data for the DomainModel.</param>
		/// <param name="rootElementSettings">Settings to describe the required root element data for the document.</param>
		/// <remarks>The XmlWriter is left in the state so that other serializers can write to the
		/// rest of the file.</remarks>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			if (writer == null) {
				throw new System.ArgumentNullException("writer");
			}
			// Without settings, or with an empty namespace, the root element is written with no
			// namespace. Schema lookup on read is then skipped.
			if ((rootElementSettings != null) && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace)) {
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			} else {
				writer.WriteStartElement(this.XmlTagName);
			}
			if ((rootElementSettings != null) && (rootElementSettings.Version != null)) {
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Child elements are not written if writing the attributes failed. The end tag is
			// still written so the writer stays balanced.
			if (!serializationContext.Result.Failed) {
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Function used to write DomainModel properties as XML attributes.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="element">The element (DomainModel) to which the properties with
		/// serializationBehavior = IncorporateElement belong.</param>
		/// <param name="writer">XmlWriter to write XML data to.</param>
		protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer) {
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			Elremex.Sdml.DomainModel typedElement = element as Elremex.Sdml.DomainModel;
			if (!serializationContext.Result.Failed) {
				string propertyValue;
				propertyValue = typedElement.Namespace;
				// An empty or null namespace writes no attribute. On read, that leaves the
				// property unchanged.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue)) {
					writer.WriteAttributeString("namespace", propertyValue);
				}
			}
		}
		
		
		/// <summary>
		/// Function used to write DomainModel properties of this element type and of its base element types as XML
		/// elements.
		/// </summary>
		/// <param name="serializationContext">The context of this serialization operation.</param>
		/// <param name="element">The DomainModel element to which the properties with
		/// serializationBehavior = IncorporateElement belong.</param>
		/// <param name="writer">XmlWriter to write XML data to.</param>
		protected override void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer) {
			base.WriteElements(serializationContext, element, writer);
			Elremex.Sdml.DomainModel typedElement = element as Elremex.Sdml.DomainModel;
			if (!serializationContext.Result.Failed) {
				WriteChildElements(serializationContext, typedElement, writer);
			}
		}
		
		private static void WriteChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Elremex.Sdml.DomainModel element, System.Xml.XmlWriter writer) {
			// a link where the domain class matches the parent serializer's domain class
			// and where the target of the link matches the "effective" domain class
			System.Collections.ObjectModel.ReadOnlyCollection<Elremex.Sdml.DomainModelHasComments> linksDomainModelHasComments = Elremex.Sdml.DomainModelHasComments.GetLinksToComments(element);
			// The comments wrapper is written only when at least one link exists. An empty
			// collection produces no tag at all.
			if (!serializationContext.Result.Failed && linksDomainModelHasComments.Count > 0) {
				writer.WriteStartElement("comments");
				// Multiple same-time roles - we don't want a child node for each of the items, so serialize each in its special way...
				System.Type relSourceType = typeof(Elremex.Sdml.DomainModelHasComments);
				foreach (Elremex.Sdml.DomainModelHasComments role in linksDomainModelHasComments) {
					if (serializationContext.Result.Failed) {
						break;
					}
					// now the different ways for this role (for relationship itself AND target instance)...
					if (!(role.GetType() == relSourceType)) {
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(role.GetDomainClass().Id);
						serializer.Write(serializationContext, role, writer);
					} else {
						Elremex.Sdml.Comment instance = role.Comment;
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer instSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
						instSerializer.Write(serializationContext, instance, writer);
					}
				}
				writer.WriteEndElement();
			}
			// a link where the domain class matches the parent serializer's domain class
			// and where the target of the link matches the "effective" domain class
			System.Collections.ObjectModel.ReadOnlyCollection<Elremex.Sdml.DomainModelHasElements> linksDomainModelHasElements = Elremex.Sdml.DomainModelHasElements.GetLinksToElements(element);
			// The elements wrapper is likewise left out when there are no links.
			if (!serializationContext.Result.Failed && linksDomainModelHasElements.Count > 0) {
				writer.WriteStartElement("elements");
				// Multiple same-time roles - we don't want a child node for each of the items, so serialize each in its special way...
				System.Type relSourceType = typeof(Elremex.Sdml.DomainModelHasElements);
				foreach (Elremex.Sdml.DomainModelHasElements role in linksDomainModelHasElements) {
					if (serializationContext.Result.Failed) {
						break;
					}
					// now the different ways for this role (for relationship itself AND target instance)...
					if (!(role.GetType() == relSourceType)) {
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(role.GetDomainClass().Id);
						serializer.Write(serializationContext, role, writer);
					} else {
						Elremex.Sdml.DomainElement instance = role.Element;
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer instSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
						instSerializer.Write(serializationContext, instance, writer);
					}
				}
				writer.WriteEndElement();
			}
		}
		#endregion
		#region QualifiedName serialization for the DomainModel serializer

		/// <summary>
		/// Create the monikerized version of a (relative) qualified name for the DomainModel serializer.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory that contains all serializer information.</param>
		/// <param name="element">The ModelElement whose fully qualified name is to be calculated.</param>
		/// <returns>Qualified name of the object.</returns>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element) {
			if (directory == null) {
				throw new System.ArgumentNullException("directory");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			Elremex.Sdml.DomainModel domainModel = element as Elremex.Sdml.DomainModel;
			string nameValue = domainModel.Name;
			string parentQualifiedName = null;
			Microsoft.VisualStudio.Modeling.ModelElement parent = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(domainModel);
			if (parent != null) {
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(parent.GetDomainClass().Id);
				parentQualifiedName = serializer.CalculateQualifiedName(directory, parent);
			}
			// With no parent, or a parent with an empty qualified name, the result is rooted. For
			// example, a model named "Shop" gives "/Shop".
			if (string.IsNullOrEmpty(parentQualifiedName)) {
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", new object[] {
							nameValue});
			}
			// A fully qualified parent name is joined directly, for example "/Lib" and "Shop" give
			// "/Lib/Shop". A relative parent name gets a leading slash instead.
			if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(parentQualifiedName)) {
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", new object[] {
							parentQualifiedName,
							nameValue});
			}
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", new object[] {
						parentQualifiedName,
						nameValue});
		}

		/// <summary>
		/// Get the qualifier part of the monikerized version of a qualified name for the DomainModel serializer.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory that contains all serializer information.</param>
		/// <param name="element">The ModelElement whose fully qualified name is to be calculated.</param>
		/// <returns>String which can be used as the qualified name qualifier for monikers pointing to the object.</returns>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element) {
			if (directory == null) {
				throw new System.ArgumentNullException("directory");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			Elremex.Sdml.DomainModel domainModel = element as Elremex.Sdml.DomainModel;
			Microsoft.VisualStudio.Modeling.ModelElement parent = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(domainModel);
			// The qualifier is inherited from the embedding parent. A model with no parent has the
			// empty qualifier.
			if (parent != null) {
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(parent.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
		}
		#endregion
	}
}
