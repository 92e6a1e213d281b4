namespace Elremex.Sdml
{
	#region DomainModelHasElementsSerializer
	/// <summary>
	/// Serializer DomainModelHasElementsSerializer for DomainRelationship DomainModelHasElements.
	/// </summary>
	public class DomainModelHasElementsSerializer : Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Lookup table: xml tag name -> derived domain class.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table: moniker tag name -> derived domain class.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// DomainModelHasElementsSerializer Constructor
		/// </summary>
		public DomainModelHasElementsSerializer()
		{
		}
		#endregion

		#region XmlTagName property
		/// <summary>
		/// Gets the XmlTagName.
		/// </summary>
		public override string XmlTagName
		{
			// This tag is compared against the reader's LocalName, so a namespace prefix does not
			// affect the match.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return @"domainModelHasElements"; }
		}
		#endregion

		#region MonikerTagName property
		/// <summary>
		/// Gets the MonikerTagName.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}
		#endregion

		#region MonikerAttributeName property
		/// <summary>
		/// Gets the MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}
		#endregion

		#region Read method
		/// <summary>
		/// This method is invoked whenever the serializer should read an element
		/// for its domain class and populate the specified instance with the data.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">
		/// The element into which the data from the current xml element will be
		/// loaded.</param>
		/// <param name="reader">
		/// The reader can be consulted to get the Xml data for this current element.
		/// [In] Reader.IsStartElement() = true and reader is positioned on element to
		/// be read.
		/// [Out] Reader.IsStartElement = true and reader should be positioned on the element that
		/// follows the current element (or the EndElement if there are no more elements).
		/// </param>
		/// <remarks>
		/// The consumer of this method should ensure that
		/// reader.IsStartElement() = true is true before calling this method. The callee
		/// must ensure that reader.IsStartElement() = true is true when it returns.
		/// </remarks>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			
			// Read any data attached as attributes.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Attributes are read before any child content. If that fails, no children are read,
			// but the trailing Skip still moves the reader past this element, as the postcondition
			// requires.
			if (!serializationContext.Result.Failed)
			{
				// A self-closing link element cannot hold a target role player.
				if (!reader.IsEmptyElement)
				{
					// Skip past 'domainModelHasElements' element.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					
					// Read the 'targetRolePlayer' intermediate element if there is one.
					ReadTargetRolePlayer(serializationContext, element, reader);

					// The loop keeps going while the reader is on an element and the context has
					// not failed. ReadElements reads nothing by default, so every remaining
					// element is reported as unexpected and skipped. That skip is what moves the
					// reader forward on each pass.
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
					{
						ReadElements(serializationContext, element, reader);
						// The check repeats after ReadElements because an override may consume
						// elements or fail the context. Only an element still current afterwards
						// is treated as unexpected.
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
						{
							global::Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty link element has no target, so the link is reported as dangling
					// instead of being left half-built.
					global::Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, @"DomainModelHasElements");
				}
			}
			
			// If there is anything left inside the current element,
			// skip it and move to the next element.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read the target role player from the intermediate element.
		/// </summary>
		/// <remarks>The name of the Xml intermediate element tag depends on
		/// the type/subclass of the role player to be deserialized.</remarks>
		protected virtual void ReadTargetRolePlayer(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}

			// This stays null unless a child produces a role player. The check after the loop
			// depends on that.
			Microsoft.VisualStudio.Modeling.ModelElement elementRolePlayer = null;

			// Creation goes through the DomainElement serializer. The matching class is therefore
			// decided by that serializer's tag handling, not by this one.
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer rolePlayerserializer = serializationContext.Directory.GetSerializer(global::Elremex.Sdml.DomainElement.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
			{
				elementRolePlayer = rolePlayerserializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (elementRolePlayer != null) 
				{
					// Only the element role is set here. The domain model role keeps the
					// placeholder that CreateInstance put in place.
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(element as Microsoft.VisualStudio.Modeling.ElementLink, Elremex.Sdml.DomainModelHasElements.ElementDomainRoleId, elementRolePlayer);
					// The actual class of the created role player can be a subclass. So it is read
					// by the serializer registered for that class, not by the DomainElement
					// serializer.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(((Microsoft.VisualStudio.Modeling.DomainObjectInfo)elementRolePlayer.GetDomainClass()).Id);
					serializer.Read(serializationContext, elementRolePlayer, reader);
					// Only the first child that yields a role player is bound, because a link has
					// exactly one target. Any later children are left to the loop in Read.
					break;
				}
				// A child that the DomainElement serializer does not recognise is reported and
				// skipped, and the search moves on to the next sibling. Skipping keeps the loop
				// advancing, so it cannot spin on the same node.
				global::Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}

			// This is reached with no role player when the link element held no recognisable
			// child, or when the context had already failed. Either case is reported as a dangling
			// relationship.
			if (elementRolePlayer == null)
			{
				global::Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, @"DomainModelHasElements");
			}
		}

		/// <summary>
		/// Read data attached as attributes.
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
		}

		/// <summary>
		/// Read elements nested as children of this element.
		/// </summary>
		protected virtual void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
		}
		#endregion // Read method

		#region TryCreateInstance methods
		/// <summary>
		/// TryCreateInstance is invoked if an element is being deserialized
		/// and the serializer cannot determine what type of element
		/// should be created to bind to the data it is reading from the
		/// xml element. The serializer should create the element instance, but
		/// not read any data from the xml element.
		/// </summary>
		/// <param name="serializationContext">Encapsulates the xml reading context.</param>
		/// <param name="reader">
		/// The reader is positioned at the first element to read.
		/// [In]: reader.IsStartElement() = true, target xml element is the current node.
		/// [Out]: reader.IsStartElement() = true, reader stays positioned at the start element.
		/// </param>
		/// <param name="partition">
		/// Partition the created element should be placed in. Null for non-root
		/// elements.
		/// </param>
		/// <returns>null if the serializer's domain class does not match the element being deserialized.</returns>
		/// <remarks>
		/// Use XmlNode.LocalName instead of XmlNode.Name. XmlSerializer uses
		/// Xml Textual String Tables. LocalName is cached in the table
		/// and can be compared by reference without an actual string comparison.
		/// </remarks>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			// Base tags and derived tags are both accepted here.
			return InternalTryCreateInstance(serializationContext, reader, partition, false /* derivedTypesOnly*/);
		}

		/// <summary>
		/// TryCreateDerivedInstance is invoked if an element is being deserialized and the 
		/// serializer cannot determine what type of element should be created to bind 
		/// to the data it is reading from the xml element (TryCreateInstance returns null).
		/// 
		/// This method examines the XML element and returns an instance ONLY if the element 
		/// denotes a derived DomainRelationship.
		/// </summary>
		/// <param name="serializationContext">Encapsulates the xml reading context.</param>
		/// <param name="reader">The reader is positioned at the first element to read.
		/// [In]: reader.IsStartElement() = true, target xml element is the current node.
		/// [Out]: reader.IsStartElement() = true, reader stays positioned at the start element.
		/// </param>
		/// <param name="partition">
		/// Partition the created element should be placed in. Null for non-root
		/// elements.
		/// </param>
		/// <returns>null if the serializer's domain class does not match the element being deserialized.</returns>
		/// <remarks>
		/// Use XmlNode.LocalName instead of XmlNode.Name. XmlSerializer uses
		/// Xml Textual String Tables. LocalName is cached in the table
		/// and can be compared by reference without an actual string comparison.
		/// </remarks>
		public override Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			// The cast returns null if the created instance is not an ElementLink. Because the
			// base tag is bypassed, only derived relationship instances can come back.
			return InternalTryCreateInstance(serializationContext, reader, partition, true /* derivedTypesOnly*/) as Microsoft.VisualStudio.Modeling.ElementLink;
		}

		/// <summary>
		/// Helper method that creates an element instance.
		/// </summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="reader">
		/// xml reader positioned on node to be deserialized.
		/// Pre-condition: reader.IsStartElement() = true.
		/// Post-condition: reader.IsStartElement() = true, and reader is left in position.
		/// </param>
		/// <param name="partition">Partition the new element will be added to (null for non-root elements).</param>
		/// <param name="derivedTypesOnly">
		/// When this flag is true, only the derived implementation dsl types will be tested.
		/// </param>
		/// <returns>null if the serializer's domain class does not match the element being deserialized.</returns>
		private Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition, bool derivedTypesOnly)
		{
			Microsoft.VisualStudio.Modeling.ModelElement elementCreated = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				// An exact match on this serializer's own tag creates the base link. When
				// derivedTypesOnly is true that match is bypassed. This lets
				// TryCreateDerivedInstance return only subclass instances and null for the base
				// tag.
				if (!derivedTypesOnly && (string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0))
				{				
					// Creation only. No XML is consumed here, so the reader stays on the start
					// element for the following Read call.
					elementCreated = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// the reader is pointing to generic backslot element; attempt to find a 
					// dsl subclass serializer which might be registered in this directory.
					if (this.derivedClasses == null)
					{
						// construct once-only lookup table: element -> derived class
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
					// The table is built once per serializer instance, from the domain data
					// directory of the first partition seen. A tag that is not in the table gives
					// null, so the caller can try other serializers.
					if (this.derivedClasses.TryGetValue(localName, out domainClassInfo) && (domainClassInfo != null))
					{
						// The lookup finds the serializer registered for the derived class.
						// Creation is then delegated to it, so the instance gets the subclass's
						// own type.
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						global::Elremex.Sdml.DomainModelHasElementsSerializer domainModelHasElementsSerializer = derivedSerializer as global::Elremex.Sdml.DomainModelHasElementsSerializer;
						
						// use [inherited] protected overload of CreateInstance method
						elementCreated = domainModelHasElementsSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return elementCreated;
		}

		/// <summary>Creates an element instance.</summary>
		/// <param name="serializationContext">serialization context.</param>
		/// <param name="reader">
		/// xml reader positioned on node to be deserialized.
		/// Pre-condition: reader.IsStartElement() = true.
		/// Post-condition: reader.IsStartElement() = true, and reader is left in position.
		/// </param>
		/// <param name="partition">Partition the new element will be added to (null for non-root elements).</param>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Both roles start as placeholders. Reading the nested content is what later fills the
			// element role.
			return new global::Elremex.Sdml.DomainModelHasElements(partition,
				Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::Elremex.Sdml.DomainModelHasElements.DomainModelDomainRoleId),
				Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::Elremex.Sdml.DomainModelHasElements.ElementDomainRoleId));
		}
		
		/// <summary>
		/// Construct class lookup table including any class derived from the class this serializer
		/// handles.
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="domainDataDirectory"></param>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Keys are compared under current-culture rules, the same rule the direct tag
			// comparison uses. Add throws if two descendants report the same tag name.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(global::Elremex.Sdml.DomainModelHasElements.DomainClassId);
			// AllDescendants covers every level of subclassing, not only direct subclasses.
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivations = domainClass.AllDescendants;
			if (derivations != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo in derivations)
				{
					// only consider dsl concrete types
					System.Type dtype = derivedClassInfo.ImplementationClass;
					// Abstract implementation classes cannot be instantiated, so they get no
					// entry.
					if (!dtype.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (derivedSerializer != null)
						{
							string localName = derivedSerializer.XmlTagName;
							// A derived serializer with a null or empty tag name gets no entry, so
							// it can never be found by tag.
							if (!string.IsNullOrEmpty(localName))
							{
								// Two concrete descendants with the same XmlTagName make Add throw
								// ArgumentException while the table is being built.
								this.derivedClasses.Add(localName, derivedClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion
	
		#region TryCreateMonikerInstance methods
		/// <summary>TryCreateMonikerInstance method creates a moniker if the serializer target
		/// matches the Xml node being serialized. If successful, return a non-null moniker.
		/// </summary>
		/// <param name="serializationContext">serialization context</param>
		/// <param name="reader">reader is positioned at the first element to read.
		/// [In]: reader.IsStartElement() = true, target xml element is the current node.
		/// [Out]: reader.IsStartElement() = true, reader stays positioned at the start element.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// Moniker source element (aka sourceRolePlayer).
		/// </param>
		/// <param name="relDomainClassId">
		/// The relationship that nests the target type element (i.e.
		///	Role.SourceElementDomainRoleId for InnerElementCollection).
		/// </param>
		/// <param name="partition">
		/// Partition the created element should be placed in. Null for non-root
		/// elements.
		/// </param>
		/// <returns>null if the serializer's domain class does not match the element being deserialized.</returns>
		/// <remarks>
		/// Use XmlNode.LocalName instead of XmlNode.Name. XmlSerializer uses Xml Textual String Tables.
		/// LocalName is cached in the table and can be compared by reference without actual string
		/// comparison.
		/// </remarks>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			Microsoft.VisualStudio.Modeling.Moniker monikerCreated = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				// MonikerTagName is empty here. For any element with a name, the decision
				// therefore falls to the derived moniker table below.
				if (string.Compare(localName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// CreateMonikerInstance in this class always throws NotSupportedException.
					// Only a derived serializer that overrides it can return a moniker.
					monikerCreated = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// the reader is pointing to generic backslot element; attempt to find a 
					// dsl subclass serializer which might be registered in this directory.
					if (this.derivedClassMonikers == null)
					{
						// construct once-only lookup table: element -> derived class
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
					// Only a registered derived moniker tag produces a moniker. Any other tag
					// returns null and leaves the reader where it was.
					if (this.derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && (domainClassInfo != null))
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						global::Elremex.Sdml.DomainModelHasElementsSerializer domainModelHasElementsSerializer = derivedSerializer as global::Elremex.Sdml.DomainModelHasElementsSerializer;
						
						// use [inherited] protected overload of CreateMonikerInstance method
						monikerCreated = domainModelHasElementsSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return monikerCreated;
		}

		/// <summary>
		/// Create a moniker instance.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// no moniker support
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// Construct class moniker lookup table including any class derived from the class this serializer
		/// handles.
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="domainDataDirectory"></param>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Unlike the instance table, abstract descendants are not excluded. Any descendant
			// with a non-empty moniker tag is listed.
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivations = domainDataDirectory.GetDomainClass(global::Elremex.Sdml.DomainModelHasElements.DomainClassId).AllDescendants;
			if (derivations != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo in derivations)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (derivedSerializer != null)
					{
						string localName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(localName))
						{
							// A repeated MonikerTagName among descendants makes Add throw
							// ArgumentException.
							this.derivedClassMonikers.Add(localName, derivedClassInfo);
						}
					}
				}
			}
		}
		#endregion // TryCreateMonikerInstance methods

		#region WriteMoniker method
		/// <summary>
		/// This method is invoked whenever the serializer should produce
		/// a moniker for the domain class.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">
		/// The element for which a moniker is being requested.
		/// </param>
		/// <param name="writer">The writer that should receive data.
		/// [In]: Writer.WriteState = WriteState.Element, the serializer should write
		/// the moniker content only - don't write the start element.
		/// [Out]: Writer.WriteState = WriteState.Element, the serializer should not write
		/// the end element.</param>
		/// <param name="sourceRolePlayer">The role player of the target relationship in
		/// which the element being referenced exists.</param>
		/// <param name="relSerializer">
		/// The relationship serializer which nests the target element serializer.
		/// </param>
		/// <devdoc>
		/// The object should only write data that pertains to the moniker itself. If the
		/// serializer needs to write data that pertains to the object being referenced, it
		/// should only do so if the parent serializer is a moniker serializer as well
		/// (silently do nothing otherwise).
		///	The relSerializer param is intended to provide the name of the relationship that
		/// nests the target serializer and other context.
		/// </devdoc>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// no moniker support
			global::Elremex.Sdml.ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, @"DomainModelHasElements");
		}
		#endregion // WriteMoniker method

		#region Write method
		/// <summary>
		/// This method is invoked whenever the serializer should
		/// serialize an element for its domain class.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">
		/// The element from which data should be read. You should only
		/// serialize data that your domain class expects.
		/// </param>
		/// <param name="writer">
		/// The writer that should receive data.
		/// [In]: Writer.WriteState = WriteState.Start.
		/// [Out]: Writer.WriteState = WriteState.End.
		/// </param>
		/// <param name="rootElementSettings">The root element info as provided
		/// by the serializer context.</param>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			// This link is never written as a standalone element, so calling Write always throws.
			throw new global::System.NotSupportedException();
		}

		/// <summary>Write properties as attributes.</summary>
		protected virtual void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
		}

		/// <summary>Write elements as nested child elements.</summary>
		protected virtual void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
		}
		#endregion

		#region CalculateQualifiedName
		/// <summary>Composes the qualified name of the ModelElement to write.</summary>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			// Routed to LHS element...
			global::Elremex.Sdml.DomainModelHasElements elementLink = element as global::Elremex.Sdml.DomainModelHasElements;
			// The qualified name comes from the domain model end of the link. A link with no
			// domain model gives an empty string.
			Microsoft.VisualStudio.Modeling.ModelElement modelElement = elementLink.DomainModel;
			if (modelElement != null)
			{
				// The serializer for the model element's actual class is used, so its own naming
				// rule applies.
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(modelElement.GetDomainClass().Id);
				return serializer.CalculateQualifiedName(directory, modelElement);
			}
			return string.Empty;
		}
		#endregion

		#region GetMonikerQualifier
		/// <summary>Gets the name of the ModelElement to use in the moniker metadata, 
		/// such as the name of a referenced project.</summary>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			// Routed to LHS element...
			global::Elremex.Sdml.DomainModelHasElements elementLink = element as global::Elremex.Sdml.DomainModelHasElements;
			// The moniker qualifier is routed to the domain model end in the same way as the
			// qualified name. A link with no domain model gives an empty string.
			Microsoft.VisualStudio.Modeling.ModelElement modelElement = elementLink.DomainModel;
			if (modelElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(modelElement.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, modelElement);
			}
			return string.Empty;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Never serializes element identifiers.
		/// Note that this property has no meaning for instances created using the XSEN framework.
		/// The XSEN framework decides and calls appropriate methods on ModelElement accordingly outside
		/// of the serializer's control.
		/// </summary>
		public override bool SerializesId
		{
			// No identifier is read or written for this link, so it cannot be found again by id
			// after loading.
			get { return false; }
		}

		/// <summary>
		/// Gets whether this DomainRelationshipXmlSerializer always writes the full form of relationships.
		/// </summary>
		/// <value>Returns <c>true</c> if the relationship serializer always writes the full form.</value>
		/// <remarks>
		/// This method has no effect on TryCreateInstance or TryCreateMoniker methods; 
		/// serializers that return true will still participate in creation - deserialization.
		/// </remarks>
		public override bool UsesFullForm
		{
			get
			{
				// Returning false lets the short form of the relationship be used. Creation during
				// deserialization still goes through this serializer.
				return false;
			}
		}
		#endregion
	}
	#endregion
}
