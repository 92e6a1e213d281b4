namespace Elremex.Sdml
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// Serializer for the DomainModelHasComments relationship.
	/// </summary>
	public class DomainModelHasCommentsSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Maps XML tag names of non-abstract descendant relationships to their class info; null
		/// until first needed.
		/// </summary>
		Dictionary<String, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of descendant relationships to their class info; null until first
		/// needed.
		/// </summary>
		Dictionary<String, DomainClassInfo> derivedClassMonikers;

		#region Construction		
		/// <summary>
		/// Initializes a new instance of DomainModelHasCommentsSerializer.
		/// </summary>
		public DomainModelHasCommentsSerializer()
			: base()
		{
		}
		#endregion
		
		#region Xml tags and attributes

		/// <summary>
		/// XML tag used when serializing an element of this class.
		/// </summary>
		/// <seealso cref="DomainClassXmlSerializer.CalculateQualifiedName(DomainXmlSerializerDirectory,ModelElement)"/>
		/// <seealso cref="DomainClassXmlSerializer.WriteQualifier"/>
		/// <seealso cref="Read(SerializationContext,ModelElement,XmlReader)"/>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "domainModelHasComments"; }
		}

		/// <summary>
		/// XML tag used when serializing a Moniker referencing an element of this class.
		/// </summary>
		/// <seealso cref="TryCreateMonikerInstance(SerializationContext,XmlReader,ModelElement,Guid,Partition)"/>
		/// <seealso cref="WriteMoniker(SerializationContext,ModelElement,XmlWriter,ModelElement,DomainRelationshipXmlSerializer)"/>
		public override string MonikerTagName
		{
			// Empty, because this relationship has no moniker form.
			[DebuggerStepThrough]
			get { return String.Empty; }
		}

		/// <summary>
		/// XML attribute used when storing the Moniker for element references in Moniker in place serialization formats.
		/// </summary>
		/// <seealso cref="GetMonikerInPlaceReferenceAttributeName(DomainRoleInfo)"/>
		/// <seealso cref="ReadMonikerInPlaceReference(SerializationContext,ModelElement,DomainRoleInfo,XmlReader)"/>
		/// <seealso cref="WriteMonikerInPlaceReference(SerializationContext,ModelElement,DomainRoleInfo,ModelElement,XmlWriter,DomainRelationshipXmlSerializer)"/>
		public override string MonikerAttributeName
		{
			// Empty, because links of this relationship are not stored as in-place moniker
			// references.
			[DebuggerStepThrough]
			get { return String.Empty; }
		}
		#endregion // Xml tags and attributes

		#region Serialization and Deserialization Methods
		/// <summary>
		/// Reads this relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Parent of the relationship being read.</param>
		/// <param name="reader">Xml reader being read from.</param>
		/// <seealso cref="ReadPropertiesFromAttributes"/>
		/// <seealso cref="ReadTargetRolePlayer"/>
		/// <seealso cref="ReadElements"/>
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
			
			// Child content is read only if reading the attributes did not fail; the reader is
			// still skipped at the end either way.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Moves the reader onto the first child element, where ReadTargetRolePlayer
					// expects to find the Comment.
					SerializationUtilities.SkipToFirstChild(reader);
					
					ReadTargetRolePlayer(serializationContext, element, reader);
	
					// After the target role player, any further child elements are handed to
					// ReadElements; the loop stops as soon as the context fails, the input ends or
					// the reader is no longer on an element, such as at the closing tag.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						
						// ReadElements reads nothing here, so an element still waiting after it is
						// reported as unexpected and skipped; without the skip the loop would
						// revisit the same element forever.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);		
						}
					}
				}
				else
				{
					// An empty element has no child to supply the Comment role player, so the link
					// cannot be completed and is reported as dangling.
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DomainModelHasComments");
				}
			}

			// Skips past the relationship element in every case, including after a failure or a
			// dangling report, so the caller's reader always resumes at the next sibling rather
			// than inside this element.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the Target role.
		/// </summary>
		/// <remarks>
		/// This is called after reading the link properties, i.e. just before reading the GetChildElements.
		/// </remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Parent of the relationship being read.</param>
		/// <param name="reader">Xml reader being read from.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
			
			// read target child elements until something that resolves to a child of the right type is found
			ModelElement subTarget = null;
			DomainClassXmlSerializer subTargetSerializer = serializationContext.Directory.GetSerializer(Comment.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Only a tag that the Comment serializer can turn into an instance counts as the
				// target; every other element is reported and skipped until one matches or the
				// input runs out.
				subTarget = subTargetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (subTarget != null)
				{
					// The link was created with placeholder role assignments, so the Comment role
					// is filled here as soon as a matching child is found; only the first match is
					// used, because the loop breaks after it.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, DomainModelHasComments.CommentDomainRoleId, subTarget);

					// Now read the target element
					DomainClassXmlSerializer typeSpecificTargetSerializer = serializationContext.Directory.GetSerializer(subTarget.GetDomainClass().Id);
					typeSpecificTargetSerializer.Read(serializationContext, subTarget, reader);
					break;
				}
				else
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			// Reached with a null target when the input ended, the context failed or no child
			// matched; the link is then reported as dangling, and its Comment role stays a
			// placeholder.
			if (subTarget == null)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DomainModelHasComments");
			}
		}

		/// <summary>
		/// Reads the properties of this relationship as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Parent of the relationship being read.</param>
		/// <param name="reader">Xml reader being read from.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Reads the child elements for this relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Parent of the relationship being read.</param>
		/// <param name="reader">Xml reader being read from.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Constructs an instance of this type from the passed <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml Reader being deserialized.</param>
		/// <param name="partition">Partition to store the newly instantiated object into.</param>
		/// <returns>Instantiated instance of object.</returns>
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
			// False lets this class's own tag match as well as the tags of its descendants.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Constructs an instance of a type derived from this type from the passed <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml Reader being deserialized.</param>
		/// <param name="partition">Partition to store the newly instantiated object into.</param>
		/// <returns>Instantiated instance of object.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			// True restricts the match to descendant tags; the result is cast to ElementLink, so a
			// non-link result comes back as null.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		
		// Common code shared by TryCreateInstance and TryCreateDerivedInstance
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement newElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// An exact match with this class's own tag creates a base link, unless only
				// derived types were asked for, in which case the tag is looked up among the
				// descendants instead.
				if (!derivedTypesOnly && String.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The descendant table is built lazily on first use and then kept for the life
					// of this serializer, so descendants registered after that first call are not
					// seen.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A tag that matches neither this class nor any descendant leaves the result
					// null, which callers read as "not this kind of element".
					if (derivedClasses.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						// The tag table holds only descendants that have a serializer, so the
						// lookup here finds one; the cast takes a serializer of this type or a
						// derived one.
						DomainModelHasCommentsSerializer serializer = (serializationContext.Directory.GetSerializer(derivedClass.Id)) as DomainModelHasCommentsSerializer;
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}
		
		/// <summary>
		/// Creates an instance of the specified type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader being deserialized.</param>
		/// <param name="partition">Partition to store the newly instantiated relationship into.</param>
		/// <returns>Instantiated instance of relationship.</returns>
		/// <seealso cref="DomainClassXmlSerializer.TryCreateInstance(SerializationContext,XmlReader,Partition)"/>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both roles start as placeholders, because the DomainModel parent and the Comment
			// child are attached afterwards while reading.
			return new DomainModelHasComments(partition, new RoleAssignment[] { RoleAssignment.CreatePlaceholderRoleAssignment(DomainModelHasComments.DomainModelDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(DomainModelHasComments.CommentDomainRoleId) });
		}

		// Construct look-up table containing of derived DomainClasses with a non-empty XmlTagName
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tags are compared with current-culture rules, matching the comparison used against
			// this class's own tag in InternalTryCreateInstance.
			derivedClasses = new Dictionary<String, DomainClassInfo>( StringComparer.CurrentCulture );
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass( DomainModelHasComments.DomainClassId );
			var allDescendants = thisClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDescendants)
				{
					Type implementationClass = derivedClassInfo.ImplementationClass;
					// Abstract classes are left out because no instance of them can be created
					// from a tag.
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							String xmlTag = serializer.XmlTagName;
							// Classes with an empty tag cannot be named in the file, so they are
							// left out of the table.
							if (!String.IsNullOrEmpty(xmlTag))
							{
								// Add throws if two descendants share the same tag, so each tag
								// must map to one class.
								derivedClasses.Add(xmlTag, derivedClassInfo);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Try to create an instance of a Moniker class appropriate for referencing an element of this relationship as the target
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader being deserialized.</param>
		/// <param name="sourceRolePlayer">The source of the relationship referenced by the Moniker being read.</param>
		/// <param name="relDomainClassId">Actual domain relationship id selector used by moniker references to specify the source of the relationship referenced by the moniker being read.</param>
		/// <param name="partition">Partition to store the newly instantiated object into.</param>
		/// <returns>Instantiated instance of Moniker.</returns>
		/// <seealso cref="MonikerTagName"/>
		/// <seealso cref="DomainRelationshipXmlSerializer.ReadMoniker"/>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			Moniker newMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// With an empty MonikerTagName, a real element name is never equal to it, so the
				// derived moniker table decides the result.
				if (String.Compare(name, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built lazily and kept like the element tag table, but abstract descendants
					// are not excluded here.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						DomainModelHasCommentsSerializer serializer = (serializationContext.Directory.GetSerializer(derivedClass.Id)) as DomainModelHasCommentsSerializer;
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}
		
		/// <summary>
		/// Creates an instance of a Moniker class appropriate for referencing an element of this relationship as the target.
		/// </summary>
		/// <remarks>
		/// Monikers are not supported for this relationship.
		/// </remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader being deserialized.</param>
		/// <param name="sourceRolePlayer">The source of the relationship referenced by the Moniker being read.</param>
		/// <param name="relDomainClassId">Actual domain relationship id selector used by moniker references to specify the source of the relationship referenced by the moniker being read.</param>
		/// <param name="partition">Partition to store the newly instantiated object into.</param>
		/// <returns>Instantiated instance of Moniker.</returns>
		/// <seealso cref="MonikerTagName"/>
		/// <seealso cref="DomainRelationshipXmlSerializer.ReadMoniker"/>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Any request to build a moniker for this link ends here, since links of this
			// relationship are never referred to by reference.
			throw new System.NotSupportedException();
		}
		
		// Construct look-up table containing of derived DomainClasses with a non-empty MonikerTag
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<String, DomainClassInfo>( StringComparer.CurrentCulture );
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass( DomainModelHasComments.DomainClassId );
			var allDescendants = thisClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						String monikerTag = serializer.MonikerTagName;
						// Only descendants with a non-empty moniker tag can be found this way;
						// this class's own moniker tag is empty.
						if (!String.IsNullOrEmpty(monikerTag))
						{
							derivedClassMonikers.Add(monikerTag, derivedClassInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Serialize this link as a Moniker.
		/// </summary>
		/// <param name="serializationContext">Context to report errors for.</param>
		/// <param name="element">Element being monikerized.</param>
		/// <param name="writer">Xml writer being written to.</param>
		/// <param name="sourceRolePlayer">The source of the relationship for which a moniker should be written.</param>
		/// <param name="relSerializer">The relationship serializer that need to be used when monikerizing relationships.
		/// For example, if there are multiple derived relationships with the same moniker, then relSerializer refers
		/// to the most-derived relationship serializer that was used to serialize this relationship.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Reports an error through the context instead of throwing, so writing a reference to
			// this link fails softly and the caller can go on.
			ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DomainModelHasComments");
		}

		/// <summary>
		/// Serialize this instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance being serialized.</param>
		/// <param name="writer">Xml writer being written to.</param>
		/// <param name="rootElementSettings">Settings to pass to the element when serializing the element as the root element</param>
		/// <seealso cref="WriteProperties(SerializationContext,ModelElement,XmlWriter)"/>
		/// <seealso cref="WritePropertiesAsAttributes"/>
		/// <seealso cref="WriteElements(SerializationContext,ModelElement,XmlWriter)"/>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Writing this relationship is not supported, so saving a model that contains such a
			// link through this serializer throws.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Serializes the properties in this class as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance being serialized.</param>
		/// <param name="writer">Xml writer being written to.</param>
		/// <seealso cref="WriteProperties(SerializationContext,ModelElement,XmlWriter)"/>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		///	Serializes the Xml element children for this relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element being serialized.</param>
		/// <param name="writer">Xml writer being written to.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Return the calculated qualified name for the supplied element when base Xml name is overridden.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Instance to be serialized.</param>
		/// <returns>Calculated qualified name to be serialized in the Xml for specified element.</returns>
		/// <seealso cref="WriteQualifier"/>
		/// <seealso cref="ShouldQualifyNameAndReference"/>
		/// <seealso cref="XmlTagName"/>
		/// <seealso cref="Write(SerializationContext,ModelElement,XmlWriter,RootElementSettings)"/>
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
			DomainModelHasComments castElement = element as DomainModelHasComments;
			// The qualified name is taken from the DomainModel end of the link; a link whose
			// DomainModel is not set yields an empty name.
			ModelElement serializedParent = castElement.DomainModel;
			if (serializedParent != null)
			{
				DomainClassXmlSerializer domainClassXmlSerializer = directory.GetSerializer(serializedParent.GetDomainClass().Id);
				return domainClassXmlSerializer.CalculateQualifiedName(directory, serializedParent);
			}
			return String.Empty;
		}

		/// <summary>
		/// Return the qualifier that needs to be written for the Moniker when serializing elements that need to be qualified. Default behavior is to return an empty string.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Instance to be serialized.</param>
		/// <returns>Name qualifier to be serialized in the Xml for specified element.</returns>
		/// <seealso cref="CalculateQualifiedName"/>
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
			DomainModelHasComments castElement = element as DomainModelHasComments;
			// The moniker qualifier also comes from the DomainModel end, with an empty string when
			// that end is not set.
			ModelElement serializedParent = castElement.DomainModel;
			if (serializedParent != null)
			{
				DomainClassXmlSerializer domainClassXmlSerializer = directory.GetSerializer(serializedParent.GetDomainClass().Id);
				return domainClassXmlSerializer.GetMonikerQualifier(directory, serializedParent);
			}
			return String.Empty;
		}

		#endregion // Serialization and Deserialization Methods

		#region Misc.
		/// <summary>
		/// Does this serializer serialize the Id attribute for elements of this type?
		/// </summary>
		/// <remarks>
		/// If false is returned, then the IdAttributeName DomainQualifiedProperty should return the invalid Guid.
		/// </remarks>
		public override bool SerializesId
		{
			// No Id attribute is read or written for links of this relationship.
			get { return false; }
		}

		/// <summary>
		/// Does this serializer serialize relationships in full form?
		/// </summary>
		/// <value>Returns false for all DSL generated serializers.</value>
		public override bool UsesFullForm
		{
			// Links are read in the short form, nested under their DomainModel parent, not as
			// stand-alone link elements.
			get { return false; }
		}

		#endregion // Misc.
	}
}
