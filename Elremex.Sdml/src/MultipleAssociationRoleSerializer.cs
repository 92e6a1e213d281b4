/*
 * Reads and writes one MultipleAssociationRole link as an XML element, with multiplicity and
 * roleName as attributes and the link's Type role player as a nested moniker element. Read takes
 * the attributes first, then treats the first child it can turn into a moniker (through the
 * DomainEntity serializer) as the target, and reports any later children as unexpected. Write
 * mirrors that order: start element, attributes, the Type's moniker written by that element's own
 * serializer, then the end element. Tag names of derived link classes are resolved through two
 * lookup tables, built on first use and cached on the serializer instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using System.Globalization;
using System.Collections.Generic;

namespace Elremex.Sdml
{
	/// <summary>
	/// Both lookup tables below live on the instance, so one serializer object reuses them across
	/// every element it reads.
	/// </summary>
	public class MultipleAssociationRoleSerializer : DomainRelationshipXmlSerializer
	{
		public MultipleAssociationRoleSerializer()
		{
		}

		/// <summary>
		/// Used as the element name by Write, and matched against reader.LocalName with a
		/// culture-sensitive comparison to recognise the base class when reading.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "multipleAssociationRole";
			}
		}

		/// <summary>
		/// Empty, so the moniker lookup table never gets an entry for this class, and
		/// CreateMonikerInstance here only throws.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Expects the reader on the link's start element. It always ends with Skip, even after a
		/// failure, so the caller resumes at the next sibling. An empty element has no room for a
		/// target moniker and is reported as a dangling relationship.
		/// </summary>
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

			// Attributes are read before moving to the children, because GetAttribute reads from
			// the element the reader is currently on.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Moves into the children so that ReadTargetRolePlayer sees the first nested
					// element.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					this.ReadTargetRolePlayer(serializationContext, element, reader);

					// ReadElements consumes nothing here, so each child element left after the
					// target moniker is reported and skipped. The loop stops at the end tag, at
					// EOF, or on failure.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "MultipleAssociationRole");
				}
			}

			// Moves past this link's element, or past what remains of it.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Walks the child elements in order until one yields a moniker. Elements before that one
		/// are reported and skipped, and elements after it are left for Read's loop. For example,
		/// with children &lt;a/&gt;&lt;m/&gt; where only m forms a moniker, a is reported and m
		/// sets the Type role.
		/// </summary>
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

			Microsoft.VisualStudio.Modeling.Moniker monikerInstance = null;
			// Each candidate child is handed to the DomainEntity serializer, so the target role is
			// read as a DomainEntity moniker.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(DomainEntity.DomainClassId);

			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// The link's MultipleAssociation is passed as the source role player, which serves
				// as context when the moniker is formed.
				monikerInstance = serializer.TryCreateMonikerInstance(serializationContext, reader, ((MultipleAssociationRole)element).MultipleAssociation, MultipleAssociationRole.DomainClassId, element.Partition);

				if (monikerInstance != null)
				{
					// Only a moniker is stored here. The Type role player stays unresolved until
					// the moniker is resolved later.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, MultipleAssociationRole.TypeDomainRoleId, monikerInstance);
					// The moniker element is skipped before breaking out, so Read's loop starts at
					// the following sibling.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					break;
				}
				else
				{
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}

			}

			// Also reached when the children ran out, or reading failed, before any moniker was
			// formed.
			if (monikerInstance == null)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "MultipleAssociationRole");
			}
		}

		/// <summary>
		/// Each attribute is optional. A missing one leaves the value set when the link was
		/// created. A value that cannot be parsed is reported and ignored, without failing the
		/// context.
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			MultipleAssociationRole csharpElement = element as MultipleAssociationRole;
			string attributeValue;

			if (!serializationContext.Result.Failed)
			{
				attributeValue = reader.GetAttribute("multiplicity");
				if (attributeValue != null)
				{
					Multiplicity value;
					// The raw attribute text is unescaped before TryGetValue parses it into the
					// enum.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<Multiplicity>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(attributeValue), out value))
					{
						csharpElement.Multiplicity = value;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "multiplicity", typeof(Multiplicity), attributeValue);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				attributeValue = reader.GetAttribute("roleName");
				if (attributeValue != null)
				{
					string value;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(attributeValue), out value))
					{
						csharpElement.RoleName = value;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "roleName", typeof(string), attributeValue);
					}
				}
			}
		}

		/// <summary>
		/// An extension point that consumes nothing here. An override that consumes children stops
		/// them from being reported as unexpected.
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Can create the base class itself or any derived class whose tag matches. Returns null
		/// when the current node is not a recognised element.
		/// </summary>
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

			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Never creates the base class, even when the tag is "multipleAssociationRole"; only the
		/// derived-class table is consulted.
		/// </summary>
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

			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>
		/// Returns null when the context has failed, the reader is at EOF, or the current node is
		/// not an element. A tag absent from the derived table also yields null.
		/// </summary>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement instance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string attributeValue = reader.LocalName;

				if (!derivedTypesOnly && string.Compare(attributeValue, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once, from the domain data directory of the partition
					// passed on the first call, and then reused for later calls.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClassInfo = null;
					if (this.derivedClasses.TryGetValue(attributeValue, out domainClassInfo) && domainClassInfo != null)
					{
						// Creation is delegated to the derived class's own serializer, so its
						// CreateInstance override builds the right subclass.
						MultipleAssociationRoleSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as MultipleAssociationRoleSerializer;
						instance = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return instance;
		}

		/// <summary>
		/// Both role players start as placeholders. ReadTargetRolePlayer later supplies the Type
		/// role through a moniker.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new MultipleAssociationRole(
					partition,
					new RoleAssignment[]{RoleAssignment.CreatePlaceholderRoleAssignment(MultipleAssociationRole.MultipleAssociationDomainRoleId),             RoleAssignment.CreatePlaceholderRoleAssignment(MultipleAssociationRole.TypeDomainRoleId)});
		}

		/// <summary>
		/// Maps the XML tag of each concrete descendant class to its class info. Its
		/// culture-sensitive comparer matches the comparison InternalTryCreateInstance uses for the
		/// base tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Skips abstract classes, classes with no serializer, and serializers with an empty tag.
		/// Add throws if two descendants share one tag.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);

			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(MultipleAssociationRole.DomainClassId);

			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClassInfo.AllDescendants;

			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					Type derivedClassType = derivedClass.ImplementationClass;
					if (!derivedClassType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);

						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;

							if (!String.IsNullOrEmpty(xmlTagName))
							{
								this.derivedClasses.Add(xmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like InternalTryCreateInstance but matches moniker tags. Because this class's own
		/// CreateMonikerInstance throws, a useful moniker can only come from a derived serializer
		/// found in the table.
		/// </summary>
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

			Moniker instance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string attributeValue = reader.LocalName;

				if (string.Compare(attributeValue, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(attributeValue, out domainClassInfo) && domainClassInfo != null)
					{
						MultipleAssociationRoleSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as MultipleAssociationRoleSerializer;
						instance = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return instance;
		}

		/// <summary>
		/// Links of this class are not referenced by moniker, so this path is not supported.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Keyed by moniker tag. Unlike derivedClasses, its builder does not exclude abstract
		/// classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);

			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(MultipleAssociationRole.DomainClassId);

			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClassInfo.AllDescendants;

			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);

					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;

						if (!String.IsNullOrEmpty(monikerTagName))
						{
							this.derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reports through the serialization messages that the link cannot be written as a moniker,
		/// and writes nothing to the writer.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "MultipleAssociationRole");
		}

		/// <summary>
		/// Write and Read must agree on order: attributes on the start element, then the target
		/// moniker as the first child.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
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

			// The target namespace is applied only when the root settings give a non-empty one.
			if ((rootElementSettings != null) && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
			{
				// Writes all four version components, using ToString(4).
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			MultipleAssociationRole csharpElement = element as MultipleAssociationRole;

			// The Type role player is written by the serializer of its own domain class.
			// MultipleAssociation is passed as the source so that a reference can be written
			// relative to it.
			ModelElement targetRolePlayer = csharpElement.Type;

			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);

			serializer.WriteMoniker(serializationContext, targetRolePlayer, writer, csharpElement.MultipleAssociation, this);

			// Extra children are skipped after a failure, but the end element below is still
			// written so that the open element is closed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Values equal to their default are left out unless the context asks for them. A
		/// Multiplicity of ZeroMany writes no attribute, while OneMany, for example, writes
		/// multiplicity="OneMany". This relies on reading restoring the default when the attribute
		/// is missing.
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			MultipleAssociationRole csharpElement = element as MultipleAssociationRole;

			if (!serializationContext.Result.Failed)
			{
				Multiplicity value = csharpElement.Multiplicity;
				string valueAsString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<Multiplicity>(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || (String.CompareOrdinal(valueAsString, "ZeroMany") != 0))
					{
						writer.WriteAttributeString("multiplicity", valueAsString);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string value = csharpElement.RoleName;
				// A null RoleName is never written. An empty one is written only when
				// WriteOptionalPropertiesWithDefaultValue is set.
				if (!serializationContext.Result.Failed && value != null)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || (String.CompareOrdinal(value, string.Empty) != 0))
					{
						writer.WriteAttributeString("roleName", value);
					}
				}
			}
		}

		/// <summary>
		/// An extension point for extra child elements, placed after the target moniker. It writes
		/// nothing here.
		/// </summary>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// The link has no name of its own. It takes the qualified name of its MultipleAssociation
		/// source from that element's serializer, and returns an empty string when there is no
		/// source.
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

			MultipleAssociationRole relElement = element as MultipleAssociationRole;
			ModelElement sourceRolePlayer = relElement.MultipleAssociation;

			if (sourceRolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);

				return serializer.CalculateQualifiedName(directory, sourceRolePlayer);
			}

			return string.Empty;
		}

		/// <summary>
		/// Delegates to the source role player in the same way as CalculateQualifiedName, with an
		/// empty result when there is no source.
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

			MultipleAssociationRole relElement = element as MultipleAssociationRole;
			ModelElement sourceRolePlayer = relElement.MultipleAssociation;

			if (sourceRolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);

				return serializer.GetMonikerQualifier(directory, sourceRolePlayer);
			}

			return string.Empty;
		}

		/// <summary>
		/// A fully qualified moniker string is used as given. Otherwise it is prefixed with the
		/// source element's qualifier: a qualifier Pkg and a string Role1 give the key Pkg/Role1.
		/// An empty string is rejected with ArgumentNullException, just like null.
		/// </summary>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}

			if (String.IsNullOrEmpty(monikerString))
			{
				throw new ArgumentNullException("monikerString");
			}

			if (store == null)
			{
				throw new ArgumentNullException("store");
			}

			MonikerKey key = null;

			if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				key = new MonikerKey(monikerString, MultipleAssociationRole.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string monikerQualifier = serializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);

				key = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", monikerQualifier, monikerString), MultipleAssociationRole.DomainClassId, domainClassId, store);
			}

			return new Moniker(key, store);
		}

		/// <summary>
		/// Shortens the target's qualified name when both elements share a qualifier. For example,
		/// with qualifiedName Pkg/Entity1 and both qualifiers Pkg, Substring(4) gives Entity1,
		/// which replaces the full name if it is not itself fully qualified. With different
		/// qualifiers, the full name is kept.
		/// </summary>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}

			if (targetElement == null)
			{
				throw new ArgumentNullException("targetElement");
			}

			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);

			string qualifiedName = serializer.CalculateQualifiedName(serializationContext.Directory, targetElement);

			string monikerQualifier = serializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			if (!string.IsNullOrEmpty(monikerQualifier))
			{
				DomainClassXmlSerializer monikerSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string sourceQualifier = monikerSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (string.Compare(monikerQualifier, sourceQualifier, StringComparison.CurrentCulture) == 0)
				{
					// The +1 steps over the separator between the qualifier and the local part.
					string localPart = qualifiedName.Substring(monikerQualifier.Length + 1);
					if (!Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(localPart))
					{
						qualifiedName = localPart;
					}
				}
			}

			return qualifiedName;
		}

		/// <summary>
		/// No Id attribute is written for these links.
		/// </summary>
		public override bool SerializesId
		{
			get { return false; }
		}

		/// <summary>
		/// The link is written as its own element wrapping the target moniker.
		/// </summary>
		public override bool UsesFullForm
		{
			get { return true; }
		}
	}
}
