using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	#region serializer NamedElementSerializer
	/// <summary>
	/// XmlSerializer for the instances of the NamedElement domain class
	/// </summary>
	public class NamedElementSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Maps XML element tags of concrete descendant classes to their class info. Built once, on
		/// first use, in ConstructDerivedClassesLookupTable.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tags of descendant classes to their class info. Built lazily on first
		/// moniker read and kept for the life of this serializer.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region state accessors
		/// <summary>
		/// XML tag corresponding to this DomainClass
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Empty because the class is abstract, so it never appears as a tag. Derived-class
				// tables skip empty tag names, so this class adds no entry.
				return string.Empty;
			}
		}

		/// <summary>
		/// Tag name for moniker tags for this class.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Empty, so the moniker lookup table never holds an entry for this abstract class.
				return string.Empty;
			}
		}

		/// <summary>
		/// Attribute for monikers for this class.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Empty, so CreateMonikerInstance reaches this class only through a derived
				// serializer that overrides this with a real attribute name.
				return string.Empty;
			}
		}
		#endregion

		#region Deserialization behavior
		/// <summary>
		/// Not supported on an abstract class
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// An abstract element is never read directly. Reading goes through the concrete
			// subtype found by TryCreateInstance.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Reads attributes and populates instance
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// Base attributes are read first. If they fail, the result is marked failed and the
			// name is skipped.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Assumes element is a NamedElement. Any other type gives null and fails at the
			// Name assignment.
			NamedElement instance = element as NamedElement;
			if (!serializationContext.Result.Failed)
			{
				string strName = reader.GetAttribute("name");
				// A missing attribute leaves Name unchanged. An empty attribute is still
				// read and assigned.
				if (strName != null)
				{
					string nameValue;
					// An unparsable value is reported as a warning and ignored, so loading
					// continues with the earlier value.
					if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(strName), out nameValue))
					{
						instance.Name = nameValue;
						// Success!, continue to next attribute
					}
					else
					{
						// This value cannot parse in the expected type, show a warning
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(string), strName);
						// Ignore the value
					}
				}
			}
		}

		/// <summary>
		/// Try to create an instance of a derived type from the child element
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			else if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			else if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			ModelElement instance = null;
			// A failed context or a reader at end of file yields null, so the caller treats the
			// node as unrecognised.
			if (!(serializationContext.Result.Failed /*Skip read if there was a read problem*/
				|| reader.EOF/*reader has read all the file*/))
			{
				// We only act if we actually have an element (this function is called on __identifier and various other
				// text that go into the XML)
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					string xmlTag = reader.LocalName;
					// The table is built lazily here because the partition, which gives the domain
					// data directory, is only known at read time.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo instanceClass = null;
					// Match the XML tag to the class fingerprint
					if (derivedClasses.TryGetValue(xmlTag, out instanceClass)
						&& (null != instanceClass))
					{
						// Every registered concrete descendant's serializer must derive from this
						// class. Otherwise the cast gives null and the next line throws.
						NamedElementSerializer derivedSerializer = serializationContext.Directory.GetSerializer(instanceClass.Id) as NamedElementSerializer;
						instance = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Not supported. Instance is created in <see cref="TryCreateInstance"/>.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			// Only concrete subclasses create instances. This abstract level only dispatches.
			throw new System.NotSupportedException();
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Only non-abstract descendants with a non-empty tag are added. Add throws if two
			// descendants share a tag.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(NamedElement.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = baseClass.AllDescendants;
			if (null != allDerivedClasses)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					System.Type implementationType = derivedClass.ImplementationClass;
					if (!implementationType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (null != serializer)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Serialization behavior
		/// <summary>
		/// Not supported. This is an abstract class, and the underlying call tries to avoid turning
		/// things into monikers for embedded classes.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			else if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			else if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			else if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			Moniker monikerInstance = null;
			// Same guards as TryCreateInstance: a prior failure or end of input returns a null
			// moniker.
			if (!(serializationContext.Result.Failed /*Skip read if there was a read problem*/
				|| reader.EOF/*reader has read all the file*/))
			{
				// We only act if we actually have an element (this function is called on __identifier and various other
				// text that go into the XML)
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					string xmlTag = reader.LocalName;
					// The moniker table is separate from the element table because moniker tags
					// differ from element tags and abstract classes are not skipped.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo instanceClass = null;
					// Match the XML tag to the class fingerprint
					if (derivedClassMonikers.TryGetValue(xmlTag, out instanceClass)
						&& (null != instanceClass))
					{
						// As with instances, the descendant's serializer must be a
						// NamedElementSerializer for this call to work.
						NamedElementSerializer derivedSerializer = serializationContext.Directory.GetSerializer(instanceClass.Id) as NamedElementSerializer;
						monikerInstance = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}

		/// <summary>
		/// Create a Moniker from the underlying XML
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Relies on a derived class supplying MonikerAttributeName. A missing or empty
			// attribute is reported, and null is returned.
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerString))
			{
				//Serialize a message indicating invalid moniker
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// The relationship serializer for relDomainClassId turns the string into a moniker
			// resolved later against NamedElement.
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker monikerInstance = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, NamedElement.DomainClassId, monikerString, partition.Store);
			// Track where this data came from, if we can
			monikerInstance.Location = serializationContext.Location;
			// Line and column are set only when the reader tracks positions. Otherwise the moniker
			// carries just the file location.
			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			if (lineInfo != null)
			{
				monikerInstance.Line = lineInfo.LineNumber;
				monikerInstance.Column = lineInfo.LinePosition;
			}
			return monikerInstance;
		}

		/// <summary>
		/// Unlike the element table, abstract descendants are kept here, since a reference may
		/// target any class with a moniker tag.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(NamedElement.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = baseClass.AllDescendants;
			if (null != allDerivedClasses)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (null != serializer)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}
		/// <summary>
		/// Not supported. This is an abstract class, so there is no implementation here.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writing a reference to this abstract class only records a message. Nothing is
			// written and nothing is thrown.
			ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "NamedElement");
		}

		/// <summary>
		/// Not supported on an abstract class
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Custom writing of the attributes that represent properties
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			NamedElement instance = element as NamedElement;
			// The check runs twice because the base write or reading Name may set the
			// failed flag.
			if (!(serializationContext.Result.Failed /*Skip this if there was a prior problem*/))
			{
				string propValName = instance.Name;
				if (!serializationContext.Result.Failed /*Protect against the case where the conversion of the value to a string threw a non-fatal exception*/
					&& null != propValName)
				{
					// An empty name is omitted unless the context asks for default values
					// to be written. Null is never written.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 != string.CompareOrdinal(propValName, string.Empty))
					{
						writer.WriteAttributeString("name", propValName);
					}
				}
			}
		}
		#endregion
		#region Interconnection functions

		/// <summary>
		/// Construct a fully qualified, monikerizable, name for the instance of <paramref name="element"/>
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			else if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			NamedElement instance = element as NamedElement;
			// The qualified name is built recursively from each embedding owner's serializer,
			// outermost first.
			string localName = instance.Name;
			string qualificationSegment = null;
			ModelElement unqualifiedOwner = DomainClassInfo.FindEmbeddingElement(instance);
			if (null != unqualifiedOwner)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(unqualifiedOwner.GetDomainClass().Id);
				qualificationSegment = serializer.CalculateQualifiedName(directory, unqualifiedOwner);
			}
			if (string.IsNullOrEmpty(qualificationSegment))
			{
				// With no owner, or an owner with an empty name, the name is rooted. Example: Name
				// "Order" gives "/Order".
				return string.Format(CultureInfo.CurrentCulture, "/{0}", localName);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(qualificationSegment))
			{
				// An already qualified owner path is joined directly. Example: "/Sales" and
				// "Order" give "/Sales/Order".
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualificationSegment, localName);
			}
			// Otherwise a leading slash is added. Example: "Sales" and "Order" give
			// "/Sales/Order".
			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualificationSegment, localName);
		}

		/// <summary>
		/// Calculate the moniker qualifier for this instance, if there is one.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			else if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			
			NamedElement instance = element as NamedElement;
			
			ModelElement unqualifiedOwner = DomainClassInfo.FindEmbeddingElement(instance);
			if (null != unqualifiedOwner)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(unqualifiedOwner.GetDomainClass().Id);
				// The qualifier is taken from the outermost embedding owner. An element with no
				// owner has an empty qualifier.
				return serializer.GetMonikerQualifier(directory, unqualifiedOwner);
			}
			return string.Empty;
		}
		#endregion
	}
	#endregion
	// NamedElement
}
