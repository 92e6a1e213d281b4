using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	#region serializer DomainElementSerializer
	/// <summary>
	/// XmlSerializer for the instances of the DomainElement domain class
	/// </summary>
	public class DomainElementSerializer : DomainModelElementSerializer
	{
		/// <summary>
		/// These hide the base class fields of the same name, so this serializer keeps its own
		/// lookup tables limited to DomainElement descendants.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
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
				// Empty for an abstract class, so neither lookup table ever maps a tag to
				// DomainElement itself.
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
				// Empty here, so reading a moniker through this class depends on a derived
				// serializer's attribute name.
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
			// DomainElement is abstract and is read only through a concrete subtype's serializer.
			throw new System.NotSupportedException();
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
			// Skipped after an earlier failure or at end of input, returning null.
			if (!(serializationContext.Result.Failed /*Skip read if there was a read problem*/
				|| reader.EOF/*reader has read all the file*/))
			{
				// We only act if we actually have an element (this function is called on __identifier and various other
				// text that go into the XML)
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					string xmlTag = reader.LocalName;
					if (derivedClasses == null)
					{
						// Built lazily on the first element, using the partition's domain data
						// directory.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo instanceClass = null;
					// Match the XML tag to the class fingerprint
					if (derivedClasses.TryGetValue(xmlTag, out instanceClass)
						&& (null != instanceClass))
					{
						// The concrete descendant's serializer must derive from
						// DomainElementSerializer. Otherwise the cast gives null and the call
						// throws.
						DomainElementSerializer derivedSerializer = serializationContext.Directory.GetSerializer(instanceClass.Id) as DomainElementSerializer;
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
			// Instances are created only by concrete subclass serializers that TryCreateInstance
			// dispatches to.
			throw new System.NotSupportedException();
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tags come only from non-abstract descendants of DomainElement. A duplicate tag makes
			// Add throw.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(DomainElement.DomainClassId);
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
			if (!(serializationContext.Result.Failed /*Skip read if there was a read problem*/
				|| reader.EOF/*reader has read all the file*/))
			{
				// We only act if we actually have an element (this function is called on __identifier and various other
				// text that go into the XML)
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					string xmlTag = reader.LocalName;
					if (derivedClassMonikers == null)
					{
						// Built on first use. Abstract descendants are included, unlike in the
						// element table.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo instanceClass = null;
					// Match the XML tag to the class fingerprint
					if (derivedClassMonikers.TryGetValue(xmlTag, out instanceClass)
						&& (null != instanceClass))
					{
						// The descendant's serializer must be a DomainElementSerializer for the
						// moniker to be created.
						DomainElementSerializer derivedSerializer = serializationContext.Directory.GetSerializer(instanceClass.Id) as DomainElementSerializer;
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
			// An empty or missing moniker attribute is reported as missing, and null is returned
			// instead of a moniker.
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerString))
			{
				//Serialize a message indicating invalid moniker
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The reference is resolved against DomainElement through the relationship's own
			// serializer.
			Moniker monikerInstance = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, DomainElement.DomainClassId, monikerString, partition.Store);
			// Track where this data came from, if we can
			monikerInstance.Location = serializationContext.Location;
			// Line and column come from the reader only when it exposes line information.
			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			if (lineInfo != null)
			{
				monikerInstance.Line = lineInfo.LineNumber;
				monikerInstance.Column = lineInfo.LinePosition;
			}
			return monikerInstance;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(DomainElement.DomainClassId);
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
							// Add throws if two descendants share a moniker tag.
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
			// Records that a DomainElement cannot be written as a reference. Nothing is written.
			ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DomainElement");
		}

		/// <summary>
		/// Not supported on an abstract class
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new System.NotSupportedException();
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
			// A non-DomainElement argument gives null here and fails on Name.
			DomainElement instance = element as DomainElement;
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
				// "/Name" when there is no owner or the owner's qualified name is empty. Example:
				// "Order" gives "/Order".
				return string.Format(CultureInfo.CurrentCulture, "/{0}", localName);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(qualificationSegment))
			{
				// A fully qualified owner path is joined as is. Example: "/Sales" gives
				// "/Sales/Order".
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualificationSegment, localName);
			}
			// A relative owner path gets a leading slash. Example: "Sales" gives "/Sales/Order".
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
			
			DomainElement instance = element as DomainElement;
			
			ModelElement unqualifiedOwner = DomainClassInfo.FindEmbeddingElement(instance);
			if (null != unqualifiedOwner)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(unqualifiedOwner.GetDomainClass().Id);
				// Delegates up the embedding chain, so the qualifier is the outermost owner's. An
				// element with no owner yields empty.
				return serializer.GetMonikerQualifier(directory, unqualifiedOwner);
			}
			return string.Empty;
		}
		#endregion
	}
	#endregion
	// DomainElement
}
