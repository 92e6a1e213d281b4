using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	#region EntityAttributeSerializer class
	/// <summary>
	/// Serializer for EntityAttribute. The serializer can operate in two modes, namely root serialization and regular serialization.
	/// 
	/// Root Serialization can create instances of the corresponding domain class and its descendents
	/// at the root element depending on the xml tag. It will throw
	/// an exception if the Xml is invalid. If you want to override reference serializer functions below
	/// you need to make sure that they can coexist with each other.
	///
	/// Regular Serialization can add extension properties at the element serialized using this instance of the
	/// serializer. Olny instance properties that are marked as not "notSerializable" are processed by the serializer.
	/// </summary>
	///	<conditioncompilation>CustomSerialization</conditioncompilation>
	public class EntityAttributeSerializer : DomainModelElementSerializer
	{
		#region Constructor, Xml tag, moniker tag, and moniker attribute properties

		/// <summary>
		/// The Xml tag for this element. The expected API behavior of the TryCreateInstance requires
		/// that child dervied class does not overwrite this declaration. 
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Caution: TryCreateInstance depends on this property being constant.
				return @"entityAttribute";
			}
		}

		/// <summary>
		/// The moniker attribute tag for this element. The expected API behavior of the TryCreateInstance requires
		/// that child dervied class does not overwrite this declaration. 
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Caution: TryCreateInstance depends on this property being constant.
				return @"entityAttributeMoniker";
			}
		}

		/// <summary>
		/// This is the default value for the MonikerAttributeName property. Overwriting this definition allows
		/// the user to override the name of the moniker container in the schema.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name";
			}
		}

		#endregion

		#region Read methods

		/// <summary>
		/// Add the serialization extensions needed for serializing this
		/// element down.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report
		/// errors.</param>
		/// <param name="element">The element to be loaded.</param>
		/// <param name="reader">The Xml reader that contains the xml description of the element.</param>
		/// <remarks>If this function needs to skip data, it must skip it all.</remarks>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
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

			// Attributes are read before any child element, and the reader stays on the start tag
			// while this runs. ReadPropertiesFromAttributes must therefore not move the reader.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Only read a body of the element if there were no errors in
			// reading the attributes (because if we could not read everything
			// correctly for a element, then we are far more likely to emit
			// errors while trying to interpret the body of the element).
			if (!serializationContext.Result.Failed)
			{
				// A Xml element can either be:
				//		<1>An empty element like: <xxx/>
				//		<2>A startelement followed by End element:  <xxx></xxx>
				//		<3>A start element follwed by child xml elements followed by an end element:
				//			<xxx>
				//				<child.../>
				//			</xxx>
				// If the Element is an EmptyElement then we do not need to read the contents of reader.
				// since attributes are already read above and empty element has no child xml element.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// Loops only while the reader is on an element node. Text, comments or the end
					// tag end the loop, and the final Skip then consumes whatever is left.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						//Read sub elements
						//Basic serializers, such as property serializers and state serializers, do not have to implement ReadElements function.
						//The basic XmlTag based dispatch should be done in the first override of ReadElements in the hierachy.
						//Therefore, the serializer for Element (class ModelElement) does not have child XmlTags.
						ReadElements(serializationContext, element, reader);

						// Check if the XmlTags are not recognized.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							// If we are not able to read to a valid element, skipping the curret Xml node
							// We got a element that we don't know how to recognize.
							ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// The unknown child is skipped so the loop can go on with its siblings
							// instead of stopping the whole load.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Always runs, even after a failure, so that the reader ends up past this element's
			// end tag and the parent serializer can carry on from a consistent position.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read properties from the reader into the element using the serialization context to report errors at the correct locations.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report errors and access resolvers
		/// and other useful parts.</param>
		/// <param name="element">The element to be read.</param>
		/// <param name="reader">The Xml reader from which to obtain data about the element.</param>
		/// <remarks>Do not consume any xml elements from the reader in this function.
		/// Reader is to be only used to read attributes corresponding to properties.</remarks>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// The base properties are read first. Because every block below checks Result.Failed,
			// an error in a base attribute stops all EntityAttribute attributes from being read.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The as-cast assumes the element is an EntityAttribute. Any other ModelElement gives
			// null and the first property assignment throws.
			global::Elremex.Sdml.EntityAttribute domainObject = element as global::Elremex.Sdml.EntityAttribute;
			#region Read Type property

			if (!serializationContext.Result.Failed)
			{
				// Get the property value including handling for the case when the attribute is missing
				string stringValue = reader.GetAttribute("type");
				// A missing attribute leaves the property at its current value, normally the
				// default from the domain class, instead of clearing it.
				if (stringValue != null)
				{
					// Convert the string value to an object value
					string propertyValue;
					if (SerializationUtilities.TryGetValue<global::System.String>(SerializationUtilities.UnescapeXmlString(stringValue), out propertyValue))
					{
						// Set the value on the property
						domainObject.Type = propertyValue;
					}
					else
					{
						// A value that cannot be converted is reported and ignored. It is not
						// fatal, so the remaining attributes are still read.
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"type", typeof(global::System.String), stringValue);
					}
				}
			}

			#endregion

			#region Read InitialValue property

			if (!serializationContext.Result.Failed)
			{
				// Get the property value including handling for the case when the attribute is missing
				string stringValue = reader.GetAttribute("initialValue");
				if (stringValue != null)
				{
					// Convert the string value to an object value
					string propertyValue;
					if (SerializationUtilities.TryGetValue<global::System.String>(SerializationUtilities.UnescapeXmlString(stringValue), out propertyValue))
					{
						// Set the value on the property
						domainObject.InitialValue = propertyValue;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"initialValue", typeof(global::System.String), stringValue);
					}
				}
			}

			#endregion

			#region Read AllowNull property

			if (!serializationContext.Result.Failed)
			{
				// Get the property value including handling for the case when the attribute is missing
				string stringValue = reader.GetAttribute("allowNull");
				if (stringValue != null)
				{
					// Convert the string value to an object value
					bool propertyValue;
					if (SerializationUtilities.TryGetValue<global::System.Boolean>(SerializationUtilities.UnescapeXmlString(stringValue), out propertyValue))
					{
						// Set the value on the property
						domainObject.AllowNull = propertyValue;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"allowNull", typeof(global::System.Boolean), stringValue);
					}
				}
			}

			#endregion

			#region Read MaxLength property

			if (!serializationContext.Result.Failed)
			{
				// Get the property value including handling for the case when the attribute is missing
				string stringValue = reader.GetAttribute("maxLength");
				if (stringValue != null)
				{
					// Convert the string value to an object value
					int propertyValue;
					// The value must parse as Int32, so out-of-range or non-numeric text is
					// reported as ignored and MaxLength keeps its previous value.
					if (SerializationUtilities.TryGetValue<global::System.Int32>(SerializationUtilities.UnescapeXmlString(stringValue), out propertyValue))
					{
						// Set the value on the property
						domainObject.MaxLength = propertyValue;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"maxLength", typeof(global::System.Int32), stringValue);
					}
				}
			}

			#endregion

			#region Read Unique property

			if (!serializationContext.Result.Failed)
			{
				// Get the property value including handling for the case when the attribute is missing
				string stringValue = reader.GetAttribute("unique");
				if (stringValue != null)
				{
					// Convert the string value to an object value
					bool propertyValue;
					if (SerializationUtilities.TryGetValue<global::System.Boolean>(SerializationUtilities.UnescapeXmlString(stringValue), out propertyValue))
					{
						// Set the value on the property
						domainObject.Unique = propertyValue;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"unique", typeof(global::System.Boolean), stringValue);
					}
				}
			}

			#endregion

		}

		#endregion

		#region Methods to create class instances

		/// <summary>
		/// Try creat an instance of either the document element or a derived element.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report errors.</param>
		/// <param name="reader">The Xml reader that contains the Xml description of the element.</param>
		/// <param name="partition">This is the data store repository that contains serializable
		/// domain data instances.</param>
		/// <returns>A new instance of the element.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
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

			global::Microsoft.VisualStudio.Modeling.ModelElement elementInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if (string.Compare(elementName, XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					elementInstance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					//Check if this serializer can be used to construct instance of derived element classes.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// An unknown tag leaves elementInstance null, and the null return tells the
					// caller that this serializer does not handle the element. The reader is not
					// advanced here.
					if (derivedClasses.TryGetValue(elementName, out derivedClass) && derivedClass != null)
					{
						// The cast assumes every derived class is registered with a serializer
						// that derives from EntityAttributeSerializer. If it is registered with
						// another serializer type, the cast gives null and the next call throws
						// NullReferenceException.
						global::Elremex.Sdml.EntityAttributeSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as global::Elremex.Sdml.EntityAttributeSerializer;
						elementInstance = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return elementInstance;
		}

		/// <summary>
		/// Create an instance of the element.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report
		/// errors.</param>
		/// <param name="reader">The Xml reader that contains Xml description of the element.</param>
		/// <param name="partition">This is the data store repository that contains serializable
		/// domain data instances.</param>
		/// <returns>A new instance of the element.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return new global::Elremex.Sdml.EntityAttribute(partition);
		}

		/// <summary>
		/// Construct a lookup table for the derived class of this element.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report
		/// errors.</param>
		/// <param name="domainDataDirectory">The domain data directory instance.</param>
		 private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		 {
		 	// Built lazily on the first unrecognised tag. The comparer matches the CurrentCulture
		 	// comparison that TryCreateInstance uses for its own tag, so lookups here behave the
		 	// same way as the direct tag check. Add throws if two derived serializers report the
		 	// same XmlTagName, so every concrete descendant needs a distinct tag.
		 	derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
 			global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(global::Elremex.Sdml.EntityAttribute.DomainClassId);
 			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassInfos = domainClassInfo.AllDescendants;
			{
	 			if (derivedClassInfos != null)
	 			{
	 				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in derivedClassInfos)
	 				{
						global::System.Type derivedClassImplementationType = derivedClass.ImplementationClass;
						// Abstract descendants are left out, because CreateInstance on their
						// serializer could not construct an element.
						if (!derivedClassImplementationType.IsAbstract)
						{
							global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
							if (derivedClassSerializer != null)
							{
								string derivedClassXmlTag = derivedClassSerializer.XmlTagName;
								if (!string.IsNullOrEmpty(derivedClassXmlTag))
				 				{
				 					derivedClasses.Add(derivedClassXmlTag, derivedClass);
				 				}
			 				}
			 			}
			 		}
			 	}
			}
		 }

		#endregion

		#region Methods to create class moniker instances

		/// <summary>
		/// Try creat an instance of either the document element or a derived element.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report errors.</param>
		/// <param name="reader">The Xml reader that contains the Xml description of the element.</param>
		/// <param name="sourceRolePlayer">Moniker reference serializer needs the source rolePlayer to serailize its target rolePlayer.
		/// Source rolePlayer of a moniker referene is the domain element that has the moniker reference as one of its regular properties.</param>
		/// <param name="relDomainClassId">The relationship domain class context that is used to resolve moniker.</param>
		/// <param name="partition">This is the data store repository that contains serializable
		/// domain data instances.</param>
		/// <returns>A new moniker instance of the element.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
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

			global::Microsoft.VisualStudio.Modeling.Moniker monikerInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if (string.Compare(elementName, MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					monikerInstance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					//Check if this serializer can be used to construct instance of derived element classes.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(elementName, out derivedClass) && derivedClass != null)
					{
						// As in TryCreateInstance, the derived serializer must be an
						// EntityAttributeSerializer, or this call fails with a null reference.
						global::Elremex.Sdml.EntityAttributeSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as global::Elremex.Sdml.EntityAttributeSerializer;
						monikerInstance = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}

		/// <summary>
		/// Create an moniker instance of this element.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report
		/// errors.</param>
		/// <param name="reader">The Xml reader that contains Xml description of the element.</param>
		/// <param name="sourceRolePlayer">Moniker reference serializer needs the source rolePlayer to serailize its target rolePlayer.
		/// Source rolePlayer of a moniker referene is the domain element that has the moniker reference as one of its regular properties.</param>
		/// <param name="relDomainClassId">The relationship domain class context that is used to resolve moniker.</param>
		/// <param name="partition">This is the data store repository that contains serializable
		/// domain data instances.</param>
		/// <returns>A new moniker instance of the element.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// A missing attribute gives null, so a missing name and an empty name both go down the
			// MissingMoniker path below.
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			//The element moniker is the key for this element instance.
			//If this value is null or empty, we will igore this entry.
			if (string.IsNullOrEmpty(monikerString))
			{
				//Raise error messages and return null;
			 	ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				// A missing name is reported as an error and the reference is dropped instead of
				// being monikerized.
				return null;
			}

			// relDomainClassId has to identify a relationship that is registered with a
			// DomainRelationshipXmlSerializer. Otherwise the as-cast gives null and
			// MonikerizeReference throws.
			global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
			global::Microsoft.VisualStudio.Modeling.Moniker monikerInstance = relationshipSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, global::Elremex.Sdml.EntityAttribute.DomainClassId, monikerString, partition.Store);
			// Location, line and column are kept on the moniker so that a later failure to resolve
			// it can be reported at the right place in the file.
			monikerInstance.Location = serializationContext.Location;
			global::System.Xml.IXmlLineInfo iXmlLineInfo = reader as global::System.Xml.IXmlLineInfo;
			if (iXmlLineInfo != null)
			{
				monikerInstance.Line = iXmlLineInfo.LineNumber;
				monikerInstance.Column = iXmlLineInfo.LinePosition;
			}
			return monikerInstance;
		}

		/// <summary>
		/// Construct a lookup table for the derived class of this element.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report
		/// errors.</param>
		/// <param name="domainDataDirectory">The domain data directory instance.</param>
		 private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		 {
		 	// Same as the instance table, but keyed by MonikerTagName. Abstract descendants are
		 	// not skipped here, because a reference may name an abstract class even though no
		 	// instance of it can be created. Duplicate moniker tags make Add throw.
		 	derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
 			global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(global::Elremex.Sdml.EntityAttribute.DomainClassId);
 			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassInfos = domainClassInfo.AllDescendants;
			{
	 			if (derivedClassInfos != null)
	 			{
	 				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in derivedClassInfos)
	 				{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedClassSerializer != null)
						{
							string derivedClassXmlTag = derivedClassSerializer.MonikerTagName;
							if (!string.IsNullOrEmpty(derivedClassXmlTag))
			 				{
			 					derivedClassMonikers.Add(derivedClassXmlTag, derivedClass);
			 				}
		 				}
			 		}
			 	}
			}
		 }

		#endregion

		#region Monikers in referece relationships

		/// <summary>
		/// Recursively save out a serializable domain element hierarchy
		/// as monikers.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report
		/// errors.</param>
		/// <param name="element">The element being written .</param>
		/// <param name="writer">The Xml writer in which to place the data.</param>
		/// <param name="sourceRolePlayer">Moniker reference serializer needs the source rolePlayer to serailize its target rolePlayer.
		/// Source rolePlayer of a moniker referene is the domain element that has the moniker reference as one of its regular properties.</param>
		/// <param name="relSerializer">The serializer that wants to resolve actual target RolePlayInfo from the referenced moniker.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new global::System.ArgumentNullException("relSerializer");
			}

			// The reference text comes from the relationship serializer and is the value that
			// MonikerizeReference later resolves when the file is read back.
			string monikerAttributeValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerAttributeValue);
			writer.WriteEndElement();
		}

		#endregion

		#region Write methods

		/// <summary>
		/// Write a element instance out.
		/// </summary>
		///	<param name="serializationContext">The serialization mechanism which can be used to report errors.</param>
		/// <param name="element">The element being written.</param>
		/// <param name="writer">The Xml writer in which to place the data.</param>
		/// <param name="rootElementSettings">The root element settings for this document.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null)
			{
				if (rootElementSettings.Version != null)
				{
					// ToString(4) writes all four version parts, for example 1.0.0.0.
					writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
				}
			}
			// Any properties on the element should be saved as attributes
			// rather than using a element child.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Child elements are written only when the attributes succeeded. The end element below
			// is still written so that the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				// Write out the all sub elements
				this.WriteElements(serializationContext, element, writer);
			}

			// End with the end element
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write all properties that should be serialized as attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization mechanism which can be used to report
		/// errors.</param>
		/// <param name="element">The element being written.</param>
		/// <param name="writer">The Xml writer in which to place the data.</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			// As when reading, the element must be an EntityAttribute, or the property access
			// throws.
			global::Elremex.Sdml.EntityAttribute domainObject = element as global::Elremex.Sdml.EntityAttribute;
			#region Write Type property

			if (!serializationContext.Result.Failed)
			{
				// retrieve the string representation of the value of the
				// attribute.
				string propertyValueString = domainObject.Type;
				if (!serializationContext.Result.Failed && propertyValueString != null)
				{
					// If the attribute contains the default value then don't write the attribute
					// unless specifically requested to do so.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, @"string") != 0)
					{
						writer.WriteAttributeString("type", propertyValueString);
					}
				}
			}

			#endregion

			#region Write InitialValue property

			if (!serializationContext.Result.Failed)
			{
				// retrieve the string representation of the value of the
				// attribute.
				string propertyValueString = domainObject.InitialValue;
				if (!serializationContext.Result.Failed && propertyValueString != null)
				{
					// If the attribute contains the default value then don't write the attribute
					// unless specifically requested to do so.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, global::System.String.Empty) != 0)
					{
						writer.WriteAttributeString("initialValue", propertyValueString);
					}
				}
			}

			#endregion

			#region Write AllowNull property

			if (!serializationContext.Result.Failed)
			{
				// retrieve the string representation of the value of the
				// attribute.
				bool propertyValue = domainObject.AllowNull;
				string propertyValueString = SerializationUtilities.GetString<bool>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// If the attribute contains the default value then don't write the attribute
					// unless specifically requested to do so.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "true") != 0)
					{
						writer.WriteAttributeString("allowNull", propertyValueString);
					}
				}
			}

			#endregion

			#region Write MaxLength property

			if (!serializationContext.Result.Failed)
			{
				// retrieve the string representation of the value of the
				// attribute.
				int propertyValue = domainObject.MaxLength;
				string propertyValueString = SerializationUtilities.GetString<int>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// If the attribute contains the default value then don't write the attribute
					// unless specifically requested to do so.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "-1") != 0)
					{
						writer.WriteAttributeString("maxLength", propertyValueString);
					}
				}
			}

			#endregion

			#region Write Unique property

			if (!serializationContext.Result.Failed)
			{
				// retrieve the string representation of the value of the
				// attribute.
				bool propertyValue = domainObject.Unique;
				string propertyValueString = SerializationUtilities.GetString<bool>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// If the attribute contains the default value then don't write the attribute
					// unless specifically requested to do so.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "false") != 0)
					{
						writer.WriteAttributeString("unique", propertyValueString);
					}
				}
			}

			#endregion

		}

		#endregion

		#region Qualified name handling

		/// <summary>
		/// Calculate the qualified name for this element.
		/// </summary>
		/// <param name="directory">The xml serializer directory instance.</param>
		/// <param name="element">The element for which to calculate the qualified name.</param>
		/// <returns>The qualified name for the element.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			global::Elremex.Sdml.EntityAttribute domainObject = element as global::Elremex.Sdml.EntityAttribute;
			// The Name property gives the last path segment, which matches MonikerAttributeName
			// "name" that is used for references.
			string monikerAttribValue = domainObject.Name;

			// Always check to see if this element is an embedded sub element, like property elements added by
			// custom extender proerties of actual elements. If so we need to have its qualified name
			// that reflects it (i.e. its qualfied name should be the qualified name of the element that actually
			// embeds this element) or the qualified name of our element will not uniquely reference it.
			string outerElementMoniker = null;
			// Qualification works up the embedding chain recursively. Each embedder's serializer
			// supplies its own qualified name.
			global::Microsoft.VisualStudio.Modeling.ModelElement embeddingElement = global::Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(element);
			if (embeddingElement != null)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embeddingElementSeerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				outerElementMoniker = embeddingElementSeerializer.CalculateQualifiedName(directory, embeddingElement);
			}

			if (string.IsNullOrEmpty(outerElementMoniker))
			{
				// With no qualified embedder the result is rooted, for example "/Id" for an
				// attribute named Id.
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, @"{0}{1}", new object[] { @"/", monikerAttribValue});
			}
			else if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(outerElementMoniker))
			{
				// check if embeddingElement is fully qualified ... if so concatnate the two otherwise make it fully qualified
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, @"{0}{1}{2}", new object[] { outerElementMoniker, @"/", monikerAttribValue});
			}
			else
			{
				// An outer name that is not fully qualified gets a leading slash, for example
				// "Customer" gives "/Customer/Id".
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, @"{0}{1}{2}{3}", new object[] { @"/", outerElementMoniker, @"/", monikerAttribValue});
			}
		}

		/// <summary>
		/// Get the monkier qualifier that causes the value to be within a qualifier. This handles embedding of elements. Override the value if values are not global or are at the schema level.
		/// </summary>
		/// <param name="directory">The xml serializer directory instance.</param>
		/// <param name="element">The element for which to calculate the moniker qualifier.</param>
		/// <returns>The moniker qualifier for the element.</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			global::Elremex.Sdml.EntityAttribute domainObject = element as global::Elremex.Sdml.EntityAttribute;
			// Qualify the embedded element with the name of the embedding element.
			// See CalculateQualifiedName for more details.
			global::Microsoft.VisualStudio.Modeling.ModelElement embeddingElement = global::Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(domainObject);
			if (embeddingElement != null)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embeddingElementSeerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				// The qualifier is the one inherited from the outermost embedder, so attributes in
				// the same embedding chain share one qualifier scope.
				return embeddingElementSeerializer.GetMonikerQualifier(directory, embeddingElement);
			}
			// A top-level element has an empty qualifier, so its names are resolved globally.
			return string.Empty;
		}

		#endregion

		#region Private data members
		/// <summary>
		/// These lookup tables are cached for each serializer instance and built on first use. They
		/// reflect the domain data directory that was passed the first time.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = null;
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers = null;
		#endregion
	}
	#endregion

}
