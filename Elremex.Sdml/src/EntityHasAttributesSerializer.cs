using System;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	/// <summary>
	/// Serializer for EntityHasAttributes.
	/// </summary>
	public class EntityHasAttributesSerializer : DomainRelationshipXmlSerializer
	{
		#region Fields
		/// <summary>
		/// Maps XML tag names to non-abstract descendant link classes; built on first lookup.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names to descendant link classes; built on first moniker lookup.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion // Fields
        #region Constructor

        /// <summary>
        /// EntityHasAttributesSerializer Constructor
        /// </summary>
        public EntityHasAttributesSerializer()
        {
        }
        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Gets the element's XML tag name.
        /// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "entityHasAttributes"; }
		}

		/// <summary>
		/// Gets the moniker's XML tag name.
		/// </summary>
		public override string MonikerTagName
		{
			// Empty, so this relationship has no moniker tag of its own.
			[System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the moniker's XML attribute name.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Reads an element from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The newly created element.</param>
		/// <param name="reader">An XmlReader pointing to the element's parent tag.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (reader == null)
                throw new ArgumentNullException("reader");

            ReadPropertiesFromAttributes(serializationContext, element, reader);

            // Child content is only read if reading the tag's XML attributes did not already fail
            // the load.
            if(!serializationContext.Result.Failed)
            {
            	if(!reader.IsEmptyElement)
                {
                    // The reader moves from the link tag to its first child, which is expected to
                    // be the attribute element this link owns.
                    SerializationUtilities.SkipToFirstChild(reader);
                    // The target role player is read before any other child, so the link already
                    // points at its attribute when further content is processed.
                    ReadTargetRolePlayer(serializationContext, element, reader);
					// After the attribute element has been read, any further child elements are
					// offered to ReadElements; one that still sits under the reader afterwards
					// matched nothing, so it is reported and skipped to keep the loop from
					// spinning on the same node.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						// ReadElements reads nothing here, so any element left at this point is
						// unexpected; the check repeats the loop condition so a failure or end of
						// input is not reported as a bad element.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) // try again if we didn't match the current xml
						{
							ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// A link tag with no children cannot name its attribute, so it is reported as
					// dangling rather than creating a link without a target.
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "EntityHasAttributes");
				}
			}

            // Runs on every path, including after a failure or a dangling link, so the reader
            // always ends past this link's end tag and the caller's loop over sibling links can
            // continue.
            SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Reads the element's target role player.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The ElementLink.</param>
		/// <param name="reader">The XmlReader.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			// Stays null unless an attribute element is created, which is how a dangling link is
			// detected afterwards.
			ModelElement targetRolePlayer = null;
			DomainClassXmlSerializer roleSerializer = serializationContext.Directory.GetSerializer(EntityAttribute.DomainClassId);
			// Scans child elements until one can be created as an attribute. Each element that
			// cannot is reported and skipped, so stray elements before the attribute do not stop
			// the search.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Returns null when the current tag is not one the attribute serializer
				// recognises; in that case the reader has not moved, which is why it is skipped
				// below.
				targetRolePlayer = roleSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (targetRolePlayer != null)
				{
					// The link was created with placeholder role players; this replaces the target
					// placeholder with the new attribute before the attribute's own content is
					// read.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, EntityHasAttributes.AttributeDomainRoleId, targetRolePlayer);
					// The serializer is looked up from the created element's actual domain class,
					// so a derived attribute type is read by its own serializer rather than the
					// base one.
					DomainClassXmlSerializer targetRolePlayerSerializer = serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id
						);
					targetRolePlayerSerializer.Read(serializationContext, targetRolePlayer, reader);
					// Only the first matching element becomes the target; any later children are
					// handled by the caller's loop.
					break;
				}
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			// Also reached when the load failed or input ended before any attribute element was
			// found.
			if (targetRolePlayer == null)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "EntityHasAttributes");
			}
		}
		/// <summary>
		/// Reads the element's properties from its XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The newly created element.</param>
		/// <param name="reader">An XmlReader pointing to the element's parent tag.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		/// <summary>
		/// Reads the element's children's element from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The newly created element.</param>
		/// <param name="reader">An XmlReader pointing to the element's parent tag.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Tries the create a new instance of element from XML, given a reader pointing to the beginning of the element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An XmlReader pointing to the beginning of an element.</param>
		/// <param name="partition">The partition that will contain the new element.</param>
		/// <returns>The new element or <c>null</c>.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			// Passing false lets the base tag be matched as well as derived tags.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Tries to create a new instance of the relationship from XML.  This method is used to create links for derived relationships that were serialized with this relationship's
		/// element tag name, along with an xsi:type providing the type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An XmlReader pointing to an element's opening tag.</param>
		/// <param name="partition">The partition that will contain the new element.</param>
		/// <returns>The new ElementLink or <c>null</c>.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			// Passing true restricts creation to derived link types selected by their own tags.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement linkObject = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tag = reader.LocalName;
				// With derivedTypesOnly set, the base tag is never matched directly, so only
				// subclasses registered under their own tags are created.
				if (!derivedTypesOnly && string.Compare(tag, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					linkObject = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built lazily on first use and then reused for the
					// lifetime of this serializer instance.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					DomainClassInfo linkType = null;
					// A tag that is not in the table yields no link, leaving the reader where it
					// was for the caller to handle.
					if (derivedClasses.TryGetValue(tag, out linkType) && linkType != null)
					{
						// The derived class's serializer is expected to derive from this one;
						// CreateInstance is then called on it so the derived link type is
						// constructed.
						EntityHasAttributesSerializer ser = serializationContext.Directory.GetSerializer(linkType.Id) as EntityHasAttributesSerializer;
						linkObject = ser.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return linkObject;
		}

		/// <summary>
		/// Creates a new instance of the relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An XmlReader pointing to the beginning of an element.</param>
		/// <param name="partition">The partition that will contain the new element.</param>
		/// <returns>The new ElementLink.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Create the link with placeholder role players.
            return new EntityHasAttributes(partition,
				RoleAssignment.CreatePlaceholderRoleAssignment(EntityHasAttributes.DomainEntityDomainRoleId),
				RoleAssignment.CreatePlaceholderRoleAssignment(EntityHasAttributes.AttributeDomainRoleId));
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys are tag names compared with the current culture, matching the comparison used
			// for the base tag above.
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo owningType = domainDataDirectory.GetDomainClass(EntityHasAttributes.DomainClassId);
			// Covers every descendant of this relationship, not only direct subclasses.
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedTypes = owningType.AllDescendants;
			if (derivedTypes != null)
			{
				foreach (DomainClassInfo derived in derivedTypes)
				{
					// Abstract classes cannot be instantiated, so their tags are not registered.
					System.Type instanceType = derived.ImplementationClass;
					// Ignore abstract classes
					if (instanceType.IsAbstract)
						continue;
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derived.Id);
					if (serializer != null)
					{
						string elementTagName = serializer.XmlTagName;
						// Descendants with no tag name are left out, since no XML element could
						// select them.
						if (!string.IsNullOrEmpty(elementTagName))
							derivedClasses.Add(elementTagName, derived);
					}
				}
			}
		}

		/// <summary>
		/// Tries to create a new instance of the moniker from XML.  This method is called when the serializer is created via directly addressing its xml tag name.
		/// Integrators should never need to implement this method--the generated method from the DSL definition is always sufficient and is only exposed here
		/// so that integrators may override it if needed for some reason.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An XmlReader pointing to the beginning of the moniker.</param>
		/// <param name="sourceRolePlayer">The moniker's source role player.</param>
		/// <param name="relDomainClassId">The ID of the relationship type.</param>
		/// <param name="partition">The partition that will contain the new element.</param>
		/// <returns>The new moniker or <c>null</c>.</returns>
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

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tag = reader.LocalName;
				// MonikerTagName is empty for this relationship, so a real element tag does not
				// match here and the lookup falls through to derived types only.
				if (string.Compare(tag, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					DomainClassInfo linkType = null;
					if (derivedClassMonikers.TryGetValue(tag, out linkType) && linkType != null)
					{
						EntityHasAttributesSerializer ser = serializationContext.Directory.GetSerializer(linkType.Id) as EntityHasAttributesSerializer;
						// The relationship itself cannot be read as a moniker, so only a derived
						// type with its own moniker tag can produce one here.
						moniker = ser.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Creates a new instance of the moniker from XML.  Integrators should never need to implement this method--the generated method from
		/// the DSL definition is always sufficient and is only exposed here so that integrators may override it if needed for some reason.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An XmlReader pointing to the beginning of the moniker.</param>
		/// <param name="sourceRolePlayer">The moniker's source role player.</param>
		/// <param name="relDomainClassId">The ID of the relationship type.</param>
		/// <param name="partition">The partition that will contain the new element.</param>
		/// <returns>The new moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// This relationship is only stored in full form inside its entity, so it has no
			// moniker form to read.
			throw new NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are not filtered out here; only an
			// empty moniker tag name excludes a type.
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo owningType = domainDataDirectory.GetDomainClass(EntityHasAttributes.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedTypes = owningType.AllDescendants;
			if (derivedTypes != null)
			{
				foreach (DomainClassInfo derived in derivedTypes)
				{
					DomainClassXmlSerializer ser = serializationContext.Directory.GetSerializer(derived.Id);
					if (ser != null)
					{
						string elementTagName = ser.MonikerTagName;
						if (!string.IsNullOrEmpty(elementTagName))
							derivedClassMonikers.Add(elementTagName, derived);
					}
				}
			}
		}

		/// <summary>
		/// Serialize the element as a moniker instead of as an element.  Integrators should never need to implement this method--the generated
		/// method from the DSL definition is always sufficient and is only exposed here so that integrators may override it if needed for some reason.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized as a moniker.</param>
		/// <param name="writer">An XmlWriter pointing to where the moniker should be written.</param>
		/// <param name="sourceRolePlayer">The source role player.</param>
		/// <param name="relSerializer">The relationship serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// The link is reported as impossible to write as a reference instead of writing
			// anything, so the writer is left untouched.
			ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "EntityHasAttributes");
		}

		/// <summary>
		/// Serialize the element as an XML element, including the relationship's XmlTagName start element tag.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">An XmlWriter pointing to where the element should be written.</param>
		/// <param name="rootElementSettings">Specifies namespace and resource storage when the first XML
		/// element tag is written.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Writing is not provided by this serializer; any attempt to save this link through it
			// throws.
			throw new NotSupportedException();
		}
		/// <summary>
		/// Writes the entire element's properties as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">An XmlWriter pointing to where the element should be written.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Writes the entire element's elements including from directly owned properties and properties referencing child classes, but does not write
		/// the links themselves as they are handled by the generic serialization infrastructure.  Also does not write the target
		/// rolepayer as required for serialization of relationship and target direction.
		///
		/// Note that the links for reference properties will be written at a later
		/// time by the serialization infrastructure and should not be written here.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">An XmlWriter pointing to where the element should be written.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Calculates a moniker for the given object.
		/// </summary>
		/// <param name="directory">The set of available serializers indexed by DomainClassId</param>
		/// <param name="element">The object to create a moniker for.  This object's serializer will be responsible for generating the moniker string</param>
		/// <returns>The resulting moniker as a string</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// The element is expected to be an EntityHasAttributes; any other type makes
			// relInstance null and the next line throws.
			EntityHasAttributes relInstance = element as EntityHasAttributes;
			// The qualified name of the link is that of its owning entity, so the link and its
			// entity resolve to the same name.
			ModelElement sourceRolePlayer = relInstance.DomainEntity;
			if(sourceRolePlayer != null)
			{
				DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);
				return rolePlayerSerializer.CalculateQualifiedName(directory, sourceRolePlayer);
			}
			// A link with no owning entity yet has no name to inherit and yields an empty string.
			return string.Empty;
		}

		/// <summary>
		/// Calculates a xmlns qualifier given the available namespaces and elements in the DomainRoles
		/// </summary>
		/// <param name="directory">The set of available serializers indexed by DomainClassId</param>
		/// <param name="element">The object to create a xmlns qualifier for.  This object's serializer will be responsible for generating the qualifier</param>
		/// <returns>The resulting xmlns qualifier as a string</returns>
		/// <remarks>The qualifier is taken from the source role player.</remarks>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			EntityHasAttributes relInstance = element as EntityHasAttributes;
			// The xmlns qualifier is taken from the owning entity in the same way as the qualified
			// name.
			ModelElement sourceRolePlayer = relInstance.DomainEntity;
			if (sourceRolePlayer != null)
			{
				DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);
				return rolePlayerSerializer.GetMonikerQualifier(directory, sourceRolePlayer);
			}
			// Without an owning entity there is no qualifier, so an empty string is returned.
			return string.Empty;
		}

		/// <summary>
		/// Gets a value indicating whether this serializer serializes the element's Id.
		/// This override returns <see langword="false" />.
		/// </summary>
		public override bool SerializesId { get { return false; } }
		/// <summary>
		/// Gets a value indicating whether the full XML form of the relationship should be used.
		/// This override returns <see langword="false" />.
		/// </summary> 
		public override bool UsesFullForm { get { return false; } }
		#endregion // Methods
	}
}
