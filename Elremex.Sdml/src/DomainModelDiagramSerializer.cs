/*
 * Reads and writes a DomainModelDiagram as the XML element "domainModelDiagram" for the modeling
 * store's serialization framework. Loading starts at ReadRootElement, which checks the dslVersion
 * attribute and, when a schema is found for the root's namespace, wraps the reader in a
 * schema-validating reader before handing it to Read, which consumes attributes, then child
 * elements, reporting anything unexpected. TryCreateInstance and TryCreateMonikerInstance pick a
 * serializer by tag name, using lookup tables of derived classes that each build once on first
 * need and keep for this instance. Saving goes from WriteRootElement to Write, which stamps the
 * version 1.0.0.0. The diagram cannot be referenced by moniker: creating one throws and writing
 * one only reports an error.
 */
namespace Elremex.Sdml
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Xml;
	using System.Xml.Schema;


	/// <summary>
	/// Serializer for DomainModelDiagram.
	/// </summary>	
	public class DomainModelDiagramSerializer : DiagramSerializer
	{	
		#region DomainClassXmlSerializer Implementation

		/// <summary>
		/// Maps the XML tag names of non-abstract descendants of DomainModelDiagram to their class
		/// info; stays null until TryCreateInstance first meets a tag other than this serializer's
		/// own, then is built once and reused.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of descendants of DomainModelDiagram to their class info; built
		/// lazily by TryCreateMonikerInstance and, unlike derivedClasses, includes abstract
		/// descendants.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
	
		/// <summary>
		/// XML tag name for the element handled by this serializer.
		/// </summary>
		public override string XmlTagName 
		{
			[DebuggerStepThrough]
			get { return "domainModelDiagram"; }
		}
	
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.MonikerTagName" />
		/// </summary>
		public override string MonikerTagName 
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}
		
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.MonikerAttributeName" />
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.Read" />
		/// </summary>
		public override void Read(
			SerializationContext serializationContext, 
			ModelElement element, 
			XmlReader reader)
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
		
			// Attributes must be read while the reader still sits on the start tag, before any
			// move to the children.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element has no children, so the child loop and SkipToFirstChild are
			// bypassed and only the final Skip runs.
			if (!serializationContext.Result.Failed	&& !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// ReadElements consumes the child elements it recognizes; if the reader is still
				// on an element afterwards, that child was not understood, so it is reported and
				// skipped to keep the loop moving forward.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed	&& !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves the reader past this element's end tag, so the caller continues after the
			// diagram even when reading failed partway.
			SerializationUtilities.Skip(reader);
		}
	
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.TryCreateInstance" />
		/// </summary>
		public override ModelElement TryCreateInstance(
			SerializationContext serializationContext, 
			XmlReader reader, 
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
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			ModelElement newModelElement = null;
			// With an earlier failure, or when the reader is not on an element, no instance is
			// created and null is returned so the caller can handle the node.
			if (!serializationContext.Result.Failed	&& !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{		
				string localName = reader.LocalName;
				// The comparison is case-sensitive; a tag of exactly "domainModelDiagram" creates
				// the diagram here, any other tag is looked up among derived classes.
				if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newModelElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo = null;
					// A tag not in the table, such as an unrelated sibling element, leaves the
					// result null.
					if (derivedClasses.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The derived class's registered serializer is used as a
						// DomainModelDiagramSerializer so its own CreateInstance builds the
						// derived element.
						DomainModelDiagramSerializer derivedClassSerializer = 
							serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DomainModelDiagramSerializer;						
						newModelElement = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newModelElement;
		}
	
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.CreateInstance" />
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The diagram is created in the given partition with no property assignments; its
			// property values come afterwards from Read.
			return new DomainModelDiagram(partition, new PropertyAssignment[0]);
		}

		/// <summary>
		/// Fills derivedClasses from every level of descendants of DomainModelDiagram, keyed by
		/// each descendant serializer's XmlTagName.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			StringComparer comparer = StringComparer.CurrentCulture;
			derivedClasses = new Dictionary<string, DomainClassInfo>(comparer);

			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(DomainModelDiagram.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> subClasses = baseClass.AllDescendants;
			if (subClasses != null)
			{
				foreach (DomainClassInfo derivedClass in subClasses)
				{
					Type implementationType = derivedClass.ImplementationClass;
					// Exclude derived classes that are abstract
					if (!implementationType.IsAbstract)
					{
						DomainClassXmlSerializer derivedClassSerializer = 
							serializationContext.Directory.GetSerializer(derivedClass.Id);
						// Descendants with no registered serializer or with an empty tag name
						// cannot be matched by tag and are left out.
						if (derivedClassSerializer != null)
						{
							string derivedClassTagName = derivedClassSerializer.XmlTagName;
							if (string.IsNullOrEmpty(derivedClassTagName) == false)
							{
								// Dictionary.Add throws ArgumentException if two descendants share
								// the same tag name.
								derivedClasses.Add(derivedClassTagName, derivedClass);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Class used to validate our XmlSchema.
		/// </summary>
		private sealed class ElremexDomainModelLanguageSerializationBehaviorSchemaValidationCallback
		{
			private SerializationContext serializationContext;
			private XmlReader reader;
			internal ElremexDomainModelLanguageSerializationBehaviorSchemaValidationCallback(SerializationContext serializationContext)
			{
				this.serializationContext = serializationContext;
			}

			/// <summary>
			/// Set only after the validating reader exists, because the reader must be created from
			/// settings that already hold the handler; until then the field is null.
			/// </summary>
			internal XmlReader Reader 
			{
				[DebuggerStepThrough]
				set
				{
					this.reader = value;
				}
			}

			internal void Handler(object sender, ValidationEventArgs e)
			{
				// Without a context the validation error is dropped rather than reported.
				if (this.serializationContext != null)
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.SchemaValidationError(this.serializationContext, this.reader, e.Message);
				}
			}
		}

		#endregion //DomainClassXmlSerializer implementation

		#region DomainRelationshipXmlSerializer Implementation

		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.TryCreateMonikerInstance" />
		/// </summary>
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

			Moniker moniker = null;
			// Same guard as TryCreateInstance: null is returned on earlier failure or when not
			// positioned on an element.
			if (!serializationContext.Result.Failed	&& !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// This serializer's MonikerTagName is empty and an element's local name is not, so
				// the result is decided by the derived moniker table.
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo = null;
					// An unknown moniker tag leaves the result null.
					if (derivedClassMonikers.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						DomainModelDiagramSerializer derivedClassSerializer = 
							serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DomainModelDiagramSerializer;						
						moniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}
	
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.CreateMonikerInstance" />
		/// </summary>
		protected override Moniker CreateMonikerInstance(
			SerializationContext serializationContext, 
			XmlReader reader, 
			ModelElement sourceRolePlayer, 
			Guid relDomainClassId, 
			Partition partition)
		{
			// DomainModelDiagram itself has no moniker form; any path that reaches this method
			// throws.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Fills derivedClassMonikers from all descendants, keyed by each serializer's
		/// MonikerTagName; an empty or missing name excludes the class, and a duplicate name makes
		/// Add throw.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			StringComparer comparer = StringComparer.CurrentCulture;
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(comparer);

			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(DomainModelDiagram.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> subClasses = baseClass.AllDescendants;
			if (subClasses != null)
			{
				foreach (DomainClassInfo derivedClass in subClasses)
				{
					DomainClassXmlSerializer derivedClassSerializer = 
						serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedClassSerializer != null)
					{
						string derivedClassTagName = derivedClassSerializer.MonikerTagName;
						if (string.IsNullOrEmpty(derivedClassTagName) == false)
						{
							derivedClassMonikers.Add(derivedClassTagName, derivedClass);
						}
					}
				}
			}
		}

		#endregion //DomainRelationshipXmlSerializer Implementation
		#region IDomainModelXmlSerializer Implementation

		/// <summary>
		/// Read the root element from an XML file.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext" /></param>
		/// <param name="element">Element reference</param>
		/// <param name="reader"><see cref="XmlReader"/></param>
		/// <param name="schemaResolver">ISchemaResolver for qualifying XML schema</param>
		public override void ReadRootElement(
			SerializationContext serializationContext, 
			ModelElement element,
			XmlReader reader, 
			ISchemaResolver schemaResolver)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{		
				throw new ArgumentNullException("reader");		
			}
		
			// Check the version of the DSL used to save this model
			CheckVersion(serializationContext, reader);
			// Don't bother if we failed, may as well not get dependent schemas either
			if (!serializationContext.Result.Failed)
			{
				// A null resolver skips validation entirely and goes straight to the plain Read
				// below, without any message.
				if (schemaResolver != null) // Might be null if we're just reloading an embedded file
				{
					// The root element's namespace selects which schema to validate against; an
					// empty namespace falls through to plain reading without a message.
					string ns = reader.NamespaceURI;
					if (!string.IsNullOrEmpty(ns))
					{
						IList<string> list = schemaResolver.ResolveSchema(ns);
						if (list != null && list.Count > 0)
						{
							// With several candidate schemas the first one is used and the
							// ambiguity is reported as a message rather than stopping the load.
							if (list.Count > 1)
							{
								ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.AmbiguousSchema(serializationContext, reader, ns, list[0]);
							}
		
							// Sharing the outer reader's NameTable keeps element and attribute
							// names atomized consistently between the two readers.
							XmlSchemaSet schemaSet = new XmlSchemaSet(reader.NameTable);
							schemaSet.Add(ns, list[0]);
		
							XmlReaderSettings readerSettings = new XmlReaderSettings();
							// Don't want it to be too strict though, as we may have hand-editted files
							readerSettings.ConformanceLevel = ConformanceLevel.Auto;
							readerSettings.ValidationType = ValidationType.Schema;
							readerSettings.Schemas = schemaSet;
							ElremexDomainModelLanguageSerializationBehaviorSchemaValidationCallback schemaCallback = 
								new ElremexDomainModelLanguageSerializationBehaviorSchemaValidationCallback(serializationContext);
		
							readerSettings.ValidationEventHandler += schemaCallback.Handler;

							// The validating reader wraps the existing one, so Read consumes the
							// document through it and each node is checked against the schema as
							// it passes.
							using (XmlReader schemaReader = XmlReader.Create(reader, readerSettings))
							{
								schemaCallback.Reader = schemaReader;
								this.Read(serializationContext, element, schemaReader);
							}
							// Returning here keeps the fallback Read below from reading the same
							// content a second time.
							return;  
						}
						// Reached only when the namespace resolved to no schema; reading then
						// continues without validation.
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.NoSchema(serializationContext, reader, ns);
					}
				}
				// No valid schema, fall back to standard serialization. Will potentially have schema errors.
				this.Read(serializationContext, element, reader);
			}
		}

		private static void CheckVersion(SerializationContext serializationContext, XmlReader reader)
		{
			// First get the version that we're expecting
			Version serializerVersion = new Version("1.0.0.0");
			// A missing attribute skips the check with no message at all.
			string fileVersionString = reader.GetAttribute("dslVersion");
			if (fileVersionString != null) // May not be there if it was created by an older DSL version
			{
				try
				{
					Version fileVersion = new Version(fileVersionString);
					if (fileVersion != serializerVersion)
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, serializerVersion, fileVersion);
					}
				}
				// Invalid version info
				catch(ArgumentException)
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), fileVersionString);
				}
				catch(FormatException)
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), fileVersionString);
				}
				catch(OverflowException)
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), fileVersionString);
				}
			}
		}
	
		/// <summary>
		/// Write the root element to an XML file.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext" /></param>
		/// <param name="element">Element reference</param>
		/// <param name="writer"><see cref="XmlWriter"/></param>
		public override void WriteRootElement(
			SerializationContext serializationContext,
			ModelElement element,
			XmlWriter writer)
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

			RootElementSettings settings = new RootElementSettings();
			// This version is written as the dslVersion attribute and is the same value
			// CheckVersion expects when the file is loaded again.
			settings.Version = new Version("1.0.0.0");

			// SchemaTargetNamespace is not set on these settings, so Write emits the root element
			// without a namespace.
			this.Write(serializationContext, element, writer, settings);
		}
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.Write" />.
		/// </summary>
		public override void Write(
			SerializationContext serializationContext,
			ModelElement element,
			XmlWriter writer, 
			RootElementSettings rootElementSettings)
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
	
			// A non-empty target namespace is put on the root element; without one the element is
			// written unqualified.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// If writing the attributes failed, the child elements are skipped, but the end
			// element below is still written so the XML stays well-formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.CalculateQualifiedName" />
		/// </summary>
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
			DomainModelDiagram e = element as DomainModelDiagram;
			// The qualified name comes from whatever element embeds the diagram, via that
			// element's own serializer.
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(e);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer embedderSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				return embedderSerializer.CalculateQualifiedName(directory, embeddingElement);
			}
			// A diagram with no embedding element has an empty qualified name.
			return string.Empty;
		}
		
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.GetMonikerQualifier" />
		/// </summary>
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
			DomainModelDiagram e = element as DomainModelDiagram;
			// As with CalculateQualifiedName, the qualifier is taken from the embedding element's
			// serializer, and is empty when nothing embeds the diagram.
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(e);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer embedderSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				return embedderSerializer.GetMonikerQualifier(directory, embeddingElement);
			}
			return string.Empty;
		}
		/// <summary>
		/// <see cref="DomainClassXmlSerializer.WriteMoniker" />
		/// </summary>
		/// <param name="serializationContext">Current serialization context for messages, encodings, directories, options</param>
		/// <param name="element">Element that is being serialized</param>
		/// <param name="writer">Writer to output to</param>
		/// <param name="sourceRolePlayer">The source role player for the relationship that is being serialized with a moniker.</param>
		/// <param name="relSerializer">The serializer for the relationship to which the element to be serialised belongs.</param>
		public override void WriteMoniker(
			SerializationContext serializationContext,
			ModelElement element,
			XmlWriter writer,
			ModelElement sourceRolePlayer,
			DomainRelationshipXmlSerializer relSerializer)
		{
			// Only a message is recorded; nothing is written to the writer, so a relationship that
			// references a diagram by moniker produces no moniker element.
			ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DomainModelDiagram");
		}


	#endregion
	}
}
