using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
	/// <summary>
	/// DomainRelationshipXmlSerializer for relationship type Association, derived from DomainRelationship Association.
	/// </summary>
	[CLSCompliant(false)]
	public class AssociationSerializer : DomainRelationshipXmlSerializer
	{

		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Initializes a new instance of <see cref="AssociationSerializer"/>.
		/// </summary>
		public AssociationSerializer()
		{
		}

		#region Methods

#region Read-specific Methods

		/// <summary>
		/// Gets the XML tag name of the relationship being deserialized.
		/// </summary>
		public override string XmlTagName 
		{
			[DebuggerStepThrough]
			get
			{
				return "association";
			}
		}

		/// <summary>
		/// Gets the XML tag name of the target moniker to be deserialized.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "associationMoniker";
			}
		}

		/// <summary>
		/// Gets the name of the XML attribute whose value contains the moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}

		/// <summary>
		/// <para>Populates the relationship with the data contained in the specified XML.</para>
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="element"><see cref="ModelElement"/> that represents the domain model relationship being deserialized.</param>
		/// <param name="reader"><see cref="XmlReader"/> that contains XML with.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null"/>.</exception>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if ( serializationContext == null )
			{
				throw new ArgumentNullException("serializationContext");
			}
			if ( element == null )
			{
				throw new ArgumentNullException("element");
			}
			if ( reader == null )
			{
				throw new ArgumentNullException("reader");
			}


			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if ( !serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Moves the reader onto the first child. The target moniker is read next, so
					// it must come before any other child element of the association.
					SerializationUtilities.SkipToFirstChild(reader); // Get inside embedding element.

					// The target role player is read before ReadElements, so a subclass's extra
					// elements are only looked for after the moniker has been consumed.
					ReadTargetRolePlayer(serializationContext, element, reader);

					// Each pass gives ReadElements a chance to consume known children. Whatever it
					// leaves on an element is reported and skipped below, so the loop always
					// advances and cannot spin on one node.
					while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader); // Go to next element and analyze it.
						}
					}
				}
				else
				{
					// A self-closing association element has no child to carry the target moniker,
					// so the link is reported as dangling instead of being read.
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "Association");
				}
			}
			// This Skip runs on every path, including failure and an empty element, so the reader
			// always ends past this association element and the caller's loop can move on to the
			// next sibling.
			SerializationUtilities.Skip(reader); // Go to next element and analyze it.
		}

		/// <summary>
		/// Populates the required target role player of the relationship with the data contained in the specified XML.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="element"><see cref="ModelElement"/> that represents the domain model relationship being deserialized.</param>
		/// <param name="reader"><see cref="XmlReader"/> that contains XML with.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null"/>.</exception>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if ( serializationContext == null )
			{
				throw new ArgumentNullException("serializationContext");
			}
			if ( element == null )
			{
				throw new ArgumentNullException("element");
			}
			if ( reader == null )
			{
				throw new ArgumentNullException("reader");
			}


			Moniker targetMoniker = null;
			DomainClassXmlSerializer targetElementSerializer = serializationContext.Directory.GetSerializer(DomainEntity.DomainClassId);
			// Children that are not a recognised moniker are reported and skipped until one is
			// found. Only the first moniker found sets the target; any later moniker tag reaches
			// ReadElements as an ordinary element.
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// The link's Source is passed as the source role player, and
				// Association.DomainClassId as the relationship class, so the moniker key ties the
				// reference to this relationship type.
				targetMoniker = targetElementSerializer.TryCreateMonikerInstance(serializationContext, reader, ((Association)element).Source, Association.DomainClassId, element.Partition);

				if (targetMoniker != null)
				{
					// Only a moniker is stored here. The actual target element is looked up later,
					// when monikers are resolved, so the target may appear anywhere in the file.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, Association.TargetDomainRoleId, targetMoniker);
					// Skip before break, so the caller continues after the moniker element rather
					// than on it.
					SerializationUtilities.Skip(reader); // Go to next element and analyze it.
					break;
				}
				else
				{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader); // Go to next element and analyze it.
				}
			}

			// This is reached with no moniker when the loop stops on failure, end of file or a
			// non-element node such as the closing tag, for example when there are no children at
			// all.
			if (targetMoniker == null)
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "Association");
			}
		}

		/// <summary>
		/// Populates the properties of the relationship with the data contained in the specified XML attributes.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="element"><see cref="ModelElement"/> that represents the domain model relationship being deserialized.</param>
		/// <param name="reader"><see cref="XmlReader"/> that contains XML with.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			
			// Each attribute below is handled independently. An absent attribute leaves the
			// property at its current value, which is how defaults omitted on write come back on
			// read.
			Association association = element as Association;

			if ( !serializationContext.Result.Failed)
			{
				string sourceMultiplicityValue = reader.GetAttribute("sourceMultiplicity");
				if ( sourceMultiplicityValue != null)
				{
					Multiplicity sourceMultiplicityFromFile;
					// The text is unescaped before parsing, reversing the escaping applied when
					// the file was written.
					if ( SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(sourceMultiplicityValue), out sourceMultiplicityFromFile))
					{
						association.SourceMultiplicity =  sourceMultiplicityFromFile;
					}
					else
					{
						// A value that cannot be parsed is reported and ignored. The property
						// keeps its prior value and loading continues.
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "sourceMultiplicity", typeof(Multiplicity), sourceMultiplicityValue);
					}
				}
			}
			if ( !serializationContext.Result.Failed)
			{
				string sourceRoleNameValue = reader.GetAttribute("sourceRoleName");
				if ( sourceRoleNameValue != null)
				{
					string sourceRoleNameFromFile;
					if ( SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(sourceRoleNameValue), out sourceRoleNameFromFile))
					{
						association.SourceRoleName =  sourceRoleNameFromFile;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "sourceRoleName", typeof(string), sourceRoleNameValue);
					}
				}
			}
			if ( !serializationContext.Result.Failed)
			{
				string targetMultiplicityValue = reader.GetAttribute("targetMultiplicity");
				if ( targetMultiplicityValue != null)
				{
					Multiplicity targetMultiplicityFromFile;
					if ( SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(targetMultiplicityValue), out targetMultiplicityFromFile))
					{
						association.TargetMultiplicity =  targetMultiplicityFromFile;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "targetMultiplicity", typeof(Multiplicity), targetMultiplicityValue);
					}
				}
			}
			if ( !serializationContext.Result.Failed)
			{
				string targetRoleNameValue = reader.GetAttribute("targetRoleName");
				if ( targetRoleNameValue != null)
				{
					string targetRoleNameFromFile;
					if ( SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(targetRoleNameValue), out targetRoleNameFromFile))
					{
						association.TargetRoleName =  targetRoleNameFromFile;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "targetRoleName", typeof(string), targetRoleNameValue);
					}
				}
			}
			if ( !serializationContext.Result.Failed)
			{
				// form is parsed as an AssociationForm. When the attribute is absent the property
				// is left unchanged, which matches the write side omitting "BiDirectional".
				string formValue = reader.GetAttribute("form");
				if ( formValue != null)
				{
					AssociationForm formFromFile;
					if ( SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(formValue), out formFromFile))
					{
						association.Form =  formFromFile;
					}
					else
					{
						ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "form", typeof(AssociationForm), formValue);
					}
				}
			}
		}

		/// <summary>
		/// Populates the extra properties represented as embedded XML elements.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="element"><see cref="ModelElement"/> that represents the domain model relationship being deserialized.</param>
		/// <param name="reader"><see cref="XmlReader"/> that contains XML with.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

        /// <summary>
        /// Attempts to instantiate a <see cref="ModelElement"/> from the specified <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="serializationContext">
        /// <see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..
        /// </param>
        /// <param name="reader">
        /// <see cref="XmlReader"/> that contains a description of a valid <see cref="ModelElement"/> for this serializer.
        /// </param>
        /// <param name="partition">
        /// <see cref="Partition"/> to be associated with newly created <see cref="ModelElement"/>.
        /// </param>
        /// <returns>
        /// A <see cref="ModelElement"/> corresponding to <paramref name="reader"/> or <see langword="null"/> if <paramref name="reader"/> does not describe a valid <see cref="ModelElement"/> for this serializer.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="partition"/> is <see langword="null"/>.</exception>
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

            // false means this serializer's own tag is accepted as well as tags of derived
            // relationship classes.
            return InternalTryCreateInstance(serializationContext, reader, partition, false);
        }


        /// <summary>
        /// Attempts to instantiate a derived class model element for the specified <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="serializationContext">
        /// <see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..
        /// </param>
        /// <param name="reader">
        /// <see cref="XmlReader"/> that contains a description of a valid <see cref="ModelElement"/> for this serializer.
        /// </param>
        /// <param name="partition">
        /// <see cref="Partition"/> to be associated with newly created <see cref="ModelElement"/>.
        /// </param>
        /// <returns>
        /// A derived <see cref="ModelElement"/> corresponding to <paramref name="reader"/> or <see langword="null"/> if <paramref name="reader"/> does not describe a valid <see cref="ModelElement"/> for this serializer.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="partition"/> is <see langword="null"/>.</exception>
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


            // true restricts the match to derived classes' tags, so this serializer's own tag
            // yields null here.
            return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
        }

        private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
        {
            ModelElement element = null;

            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
                string tagName = reader.LocalName;

                // The tag comparison uses the current culture, matching the comparer used by the
                // derived-class lookup tables.
                if (!derivedTypesOnly && string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0 )
                {
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The lookup table is built lazily on first use and then kept for the life of
                    // this serializer instance, so domain classes added later are not seen.
                    if (this.derivedClasses == null)
                    {
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedElement = null;
                    // A tag that is unknown here yields a null element, and the caller decides how
                    // to report it.
                    if (this.derivedClasses.TryGetValue(tagName, out derivedElement) && derivedElement != null)
                    {
                        // The derived class's own serializer creates the instance, so the element
                        // gets that class's type rather than Association.
                        AssociationSerializer serializer = serializationContext.Directory.GetSerializer(derivedElement.Id) as AssociationSerializer;
                        element = serializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }

            return element;
        }

		/// <summary>
		/// Attempts to instantiate this serializer's target model element type from the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="reader"><see cref="XmlReader"/> that contains a description of a valid <see cref="ModelElement"/> for this serializer.</param>
		/// <param name="partition"><see cref="Partition"/> to be associated with newly created <see cref="ModelElement"/>.</param>
		/// <returns>A <see cref="ModelElement"/> corresponding to <paramref name="reader"/> or <see langword="null"/> if <paramref name="reader"/> does not describe a valid <see cref="ModelElement"/> for this serializer.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid idFromFile;
				// A missing or empty Id does not stop the load. A fresh Guid is assigned and
				// reported, so the link gets a new identity on the next save.
				if ( string.IsNullOrEmpty(id) )
				{
					idFromFile = Guid.NewGuid();
					ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idFromFile);
				}
				else
				{
					// The Guid constructor throws FormatException for text that is not a Guid. The
					// catches below turn that into a reported invalid value and a null result.
					idFromFile = new Guid(id);
				}
				// Both roles start as placeholders. The target is filled in later from its
				// moniker, so the link can exist before the elements it connects are resolved.
				return new Association(partition, new RoleAssignment[]{RoleAssignment.CreatePlaceholderRoleAssignment(Association.SourceDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(Association.TargetDomainRoleId)}, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idFromFile));
			}
			catch ( ArgumentNullException )
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch ( FormatException )
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch ( OverflowException )
			{
				ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			// Reached only after one of the catches above; null tells the caller that no element
			// was created.
			return null;
		}

        /// <summary>
        /// Constructs the lookup table for all the derived <see cref="ModelElement"/> classes deriving from the target domain class.
        /// </summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation.</param>
        /// <param name="domainDataDirectory">Directory of the domain classes for which this serializer will be handling xml serialization.</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // This must use the same culture-sensitive comparer as the tag comparison in
            // InternalTryCreateInstance.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            DomainClassInfo relClass = domainDataDirectory.GetDomainClass(Association.DomainClassId);
            ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = relClass.AllDescendants;

            if (derivedDomainClasses != null)
            {
                foreach (DomainClassInfo classInfo in derivedDomainClasses)
                {
                    Type type = classInfo.ImplementationClass;
                    // Abstract classes are left out because they cannot be instantiated, so their
                    // tags are never matched here.
                    if ( !type.IsAbstract )
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
                        if (serializer != null)
                        {
                            string tagName = serializer.XmlTagName;
                            // A serializer with no tag name cannot be matched against a reader
                            // tag, so it is left out of the table.
                            if (!string.IsNullOrEmpty(tagName))
                            {
                                // Dictionary.Add throws ArgumentException when two descendants
                                // share a tag name, so tag names must be unique across the
                                // hierarchy.
                                derivedClasses.Add(tagName, classInfo);
                            }
                        }
                    }
                }
            }
        }
        
		/// <summary>
        /// <para>
        /// Attempts to instantiate this serializer's target moniker element from the specified <see cref="XmlReader"/>.
        /// </para>
        /// <para>
        /// A target moniker element provides an indication of the target role element of this relationship.
        /// If no target moniker element can be deserialized, a placeholder is created that will be resolved later.
        /// </para>
        /// </summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
        /// <param name="reader"><see cref="XmlReader"/> that contains a description of a valid <see cref="ModelElement"/> for this serializer.</param>
        /// <param name="sourceRolePlayer"><see cref="ModelElement"/> whose domain role the target moniker element will play in the resulting relationship.</param>
        /// <param name="relDomainClassId">Relationship domain class id.</param>
        /// <param name="partition"><see cref="Partition"/> to be associated with newly created <see cref="Moniker"/>.</param>
        /// <returns>
        /// <para>
        /// A <see cref="Moniker"/> corresponding to <paramref name="reader"/> or <see langword="null"/> if <paramref name="reader"/> does not describe a valid <see cref="ModelElement"/> for this serializer.
        /// A derived <see cref="Moniker"/> corresponding to <paramref name="reader"/> or <see langword="null"/> if <paramref name="reader"/> does not describe a valid derived <see cref="ModelElement"/> for this serializer.
        /// </para>
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="sourceRolePlayer"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="partition"/> is <see langword="null"/>.</exception>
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


            Moniker moniker = null;

            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
                string tagName = reader.LocalName;

                // The moniker tag of this class is matched first. Only other tags go through the
                // derived-class table.
                if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Built once, the same way as derivedClasses, and then cached.
                    if (this.derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedTarget = null;
                    if (this.derivedClassMonikers.TryGetValue(tagName, out derivedTarget) && derivedTarget != null)
                    {
                        AssociationSerializer serializer = serializationContext.Directory.GetSerializer(derivedTarget.Id) as AssociationSerializer;
                        moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }

            return moniker;
        }

        /// <summary>
        /// Attempts to instantiate this serializer's target moniker element type from the specified <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
        /// <param name="reader"><see cref="XmlReader"/> that contains a description of a valid <see cref="ModelElement"/> for this serializer.</param>
        /// <param name="sourceRolePlayer"><see cref="ModelElement"/> whose domain role the target moniker element will play in the resulting relationship.</param>
        /// <param name="relDomainClassId">Relationship domain class id.</param>
        /// <param name="partition"><see cref="Partition"/> to be associated with newly created <see cref="Moniker"/>.</param>
        /// <returns>A <see cref="Moniker"/> corresponding to <paramref name="reader"/> or <see langword="null"/> if <paramref name="reader"/> does not describe a valid <see cref="ModelElement"/> for this serializer.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
            // The moniker attribute holds the target Id as written by CalculateQualifiedName.
            string id = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));

            if (string.IsNullOrEmpty(id))
            {
                // An absent or empty Id is reported and gives null, so ReadTargetRolePlayer keeps
                // looking at later children.
                ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }

            try
            {
                // Parsing and re-formatting normalise the text. For example, a Guid written in
                // braces comes back as the plain 36-character hyphenated "D" form, so the key
                // matches Ids written by CalculateQualifiedName.
                Guid elementId = new Guid(id);
                id = elementId.ToString("D", CultureInfo.CurrentCulture);

                // The key combines the Id with the relationship class and
                // Association.DomainClassId. Resolution uses that key, so all three must agree
                // with what was registered.
                Moniker moniker = new Moniker(new MonikerKey(id, relDomainClassId, Association.DomainClassId, partition.Store), partition.Store);
                // Location, line and column let a later resolution failure point at the place in
                // the file where the reference was made.
                moniker.Location = serializationContext.Location;
                // Line info is only available when the reader implements IXmlLineInfo. Otherwise
                // line and column are left unset.
                IXmlLineInfo lineInfo = reader as IXmlLineInfo;
                if (lineInfo != null)
                {
                    moniker.Line = lineInfo.LineNumber;
                    moniker.Column = lineInfo.LinePosition;
                }

                return moniker;
            }
            catch (FormatException)
            {
                ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), id);
                return null;
            }
            catch (OverflowException)
            {
                ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), id);
                return null;
            }
		}

        /// <summary>
        /// Constructs the lookup table for all the derived <see cref="ModelElement"/> classes deriving from the target moniker.
        /// </summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation.</param>
        /// <param name="domainDataDirectory">Directory of the domain classes for which this serializer will be handling xml serialization.</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            DomainClassInfo relClass = domainDataDirectory.GetDomainClass(Association.DomainClassId);
            ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = relClass.AllDescendants;

            if (derivedDomainClasses != null)
            {
                // Unlike derivedClasses, this table does not filter out abstract classes. Every
                // descendant whose serializer has a moniker tag is included.
                foreach (DomainClassInfo classInfo in derivedDomainClasses)
                {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
                    if (serializer != null)
                    {
                        string tagName = serializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(tagName))
                        {
                            // A duplicate moniker tag name makes Add throw, as in the element
                            // table.
                            derivedClassMonikers.Add(tagName, classInfo);
                        }
                    }
                }
            }
        }
#endregion

#region Write-specific Methods

		/// <summary>
		/// Serializes the specified <paramref name="element"/>, embedding (as a nested element) a moniker referring to the <paramref name="sourceRolePlayer"/> of the relationship.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="element"><see cref="ModelElement"/> that represents the relationship being serialized.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to serialize the instance to.</param>
		/// <param name="sourceRolePlayer">Moniker element to serialize.</param>
		/// <param name="relSerializer">Relationship serializer.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="sourceRolePlayer"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="relSerializer"/> is <see langword="null"/>.</exception>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if ( serializationContext == null )
			{
				throw new ArgumentNullException("serializationContext");
			}
			if ( element == null )
			{
				throw new ArgumentNullException("element");
			}
			if ( writer == null )
			{
				throw new ArgumentNullException("writer");
			}
			if ( sourceRolePlayer == null )
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if ( relSerializer == null )
			{
				throw new ArgumentNullException("relSerializer");
			}


			// The moniker carries the element's own Id, which CreateMonikerInstance parses back
			// into a key.
			string monikerQualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, monikerQualifiedName);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// <para>Serializes the specified <paramref name="element"/> to the specified <paramref name="writer"/> in XML format.</para>
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="element"><see cref="ModelElement"/> that represents the relationship being serialized.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to serialize the instance to.</param>
		/// <param name="rootElementSettings">Serialization settings.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is <see langword="null"/>.</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if ( serializationContext == null )
			{
				throw new ArgumentNullException("serializationContext");
			}
			if ( element == null )
			{
				throw new ArgumentNullException("element");
			}
			if ( writer == null )
			{
				throw new ArgumentNullException("writer");
			}

			// The namespace is written only when settings give a non-empty one. Otherwise the
			// element has no namespace.
			if ( rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) )
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if ( rootElementSettings != null && rootElementSettings.Version != null )
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The Id is always written, as SerializesId reports. On read, CreateInstance takes it
			// back as the link's identity.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// The attributes must be written before the moniker child, since XmlWriter cannot add
			// attributes once a child element has started.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			Association association = element as Association;

			ModelElement target = association.Target;
			// The serializer is chosen from the target's actual domain class, so a derived target
			// writes its own moniker tag and the reader can pick the matching derived class.
			DomainClassXmlSerializer serializerForTrolePlayer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
			serializerForTrolePlayer.WriteMoniker(serializationContext, target, writer, association.Source, (DomainRelationshipXmlSerializer)this);
			

			// Extra elements are skipped after a failure, but the end element is still written, so
			// the open tag is always closed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes properties embedded as XML attributes on the XmlElement being serialized.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="element"><see cref="ModelElement"/> that represents the relationship being serialized.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to serialize the instance to.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			
			Association association = element as Association;

			if (!serializationContext.Result.Failed)
			{
				Multiplicity valueToWrite = association.SourceMultiplicity;
				string valueString = SerializationUtilities.GetString(serializationContext, valueToWrite);
				if ( !serializationContext.Result.Failed)
				{
					// "ZeroMany" is omitted unless defaults are requested. On read an absent
					// attribute leaves the property at its default, so the value survives a round
					// trip.
					if ( serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueString, "ZeroMany") != 0)
					{
						writer.WriteAttributeString("sourceMultiplicity", valueString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string valueToWrite = association.SourceRoleName;
				// A null role name is never written. An empty one is written only when defaults
				// are requested.
				if ( !serializationContext.Result.Failed && valueToWrite != null)
				{
					if ( serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueToWrite, string.Empty) != 0)
					{
						writer.WriteAttributeString("sourceRoleName", valueToWrite);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				Multiplicity valueToWrite = association.TargetMultiplicity;
				string valueString = SerializationUtilities.GetString(serializationContext, valueToWrite);
				if ( !serializationContext.Result.Failed)
				{
					if ( serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueString, "ZeroMany") != 0)
					{
						writer.WriteAttributeString("targetMultiplicity", valueString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string valueToWrite = association.TargetRoleName;
				if ( !serializationContext.Result.Failed && valueToWrite != null)
				{
					if ( serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueToWrite, string.Empty) != 0)
					{
						writer.WriteAttributeString("targetRoleName", valueToWrite);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				AssociationForm valueToWrite = association.Form;
				string valueString = SerializationUtilities.GetString(serializationContext, valueToWrite);
				if ( !serializationContext.Result.Failed)
				{
					// "BiDirectional" is treated as the default and omitted in the same way.
					if ( serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueString, "BiDirectional") != 0)
					{
						writer.WriteAttributeString("form", valueString);
					}
				}
			}
		}

		/// <summary>
		/// Serializes extra properties represented as embedded XML elements on the XmlElement being serialized.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
		/// <param name="element"><see cref="ModelElement"/> that represents the relationship being serialized.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to serialize the instance to.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Returns a qualified name for the specific model element, relative to the directory given.
		/// </summary>
		/// <param name="directory"><see cref="DomainXmlSerializerDirectory"/> containing serializers for the relevant DomainModel.</param>
		/// <param name="element">AssociationMoniker.</param>
		/// <returns>Qualified name for the specific model element.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="directory"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null"/>.</exception>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if ( directory == null )
			{
				throw new ArgumentNullException("directory");
			}
			if ( element == null )
			{
				throw new ArgumentNullException("element");
			}

				
			Association association = element as Association;
			// The name is just the Id in "D" form, the same format CreateMonikerInstance
			// normalises to, so written and read keys compare equal.
			return association.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Returns a qualifier for the specified element, relative to the given directory.
		/// </summary>
		/// <param name="directory"><see cref="DomainXmlSerializerDirectory"/> containing serializers for the relevant DomainModel.</param>
		/// <param name="element">AssociationMoniker.</param>
		/// <returns>Qualifier for the specified element.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="directory"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null"/>.</exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if ( directory == null )
			{
				throw new ArgumentNullException("directory");
			}
			if ( element == null )
			{
				throw new ArgumentNullException("element");
			}

			// Associations have no qualifier, so references to them are the bare Id and are never
			// shortened by SerializeReference.
			return String.Empty;
		}
		#endregion

        /// <summary>
        /// Monikerize a qualified reference string.  The specified source element is
        /// used to figure out scope for fully qualified references.  The database
        /// provides the necessary context for resolving the reference.
        /// </summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
        /// <param name="sourceElement">Element being serialized.</param>
        /// <param name="domainClassId">DomainClassId for the reference being monikerized.</param>
        /// <param name="monikerString">String containing the qualified reference.</param>
        /// <param name="store">The <see cref="Store"/> being serialized.</param>
        /// <returns>A moniker that can be used for key lookup and reference resolution.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="sourceElement"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="monikerString"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="store"/> is <see langword="null"/>.</exception>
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

            // An empty string is rejected with the same exception as null.
            if (string.IsNullOrEmpty(monikerString))
            {
                throw new ArgumentNullException("monikerString");
            }

            if (store == null)
            {
                throw new ArgumentNullException("store");
            }

            MonikerKey monikerKey = null;
            
            // A fully qualified string is used as the key as it stands, with no scope from the
            // source element.
            if (SimpleMonikerResolver.IsFullyQualified(monikerString))
            {
                monikerKey = new MonikerKey(monikerString, Association.DomainClassId, domainClassId, store);
            }
            else
            {
                DomainClassXmlSerializer thisSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
                string qualifier = thisSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
                // A relative reference is prefixed with the source's qualifier and a slash. For
                // example, qualifier "A" and reference "B" give "A/B".
                monikerKey = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), Association.DomainClassId, domainClassId, store);
            }
            
            return new Moniker(monikerKey, store);
        }

        /// <summary>
        /// Serializes the specified <paramref name="targetElement"/> to <see cref="string"/> in XML format.
        /// </summary>
        /// <param name="serializationContext"><see cref="SerializationContext"/> that describes the context of the serialization operation, i.e., file being loaded, file being saved, text being copied etc..</param>
        /// <param name="sourceElement">Element being serialized.</param>
        /// <param name="targetElement">Element to be referenced.</param>
        /// <returns>A <see cref="string"/> representing the serialized reference.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="sourceElement"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="targetElement"/> is <see langword="null"/>.</exception>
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

            DomainClassXmlSerializer thisSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string monikerString = thisSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string commonQualifier = thisSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);

            // An empty qualifier means the full name is always returned.
            if (!string.IsNullOrEmpty(commonQualifier))
            {
                DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
                string qualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
                
                // The reference is shortened only when source and target share the same qualifier.
                if (string.Compare(commonQualifier, qualifier, StringComparison.CurrentCulture) == 0)
                {
                    // The +1 also removes the slash separator. For example, "A/B" with qualifier
                    // "A" gives "B".
                    string countedReference = monikerString.Substring(commonQualifier.Length + 1);
                    // The short form is used only if it does not itself look fully qualified, so
                    // that MonikerizeReference does not later treat it as an absolute name.
                    if (!SimpleMonikerResolver.IsFullyQualified(countedReference))
                    {
                        monikerString = countedReference;
                    }
                }
            }

            return monikerString;
        }
        #endregion
		#region Properties

		/// <summary>
		/// <para>Gets a value indicating whether this serializer writes the id of the relationship instances.</para>
		/// </summary>
		public override bool SerializesId
		{
			// True, matching Write, which always emits the Id attribute.
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this serializer writes the relationship in full form.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return true;
			}
		}
		#endregion
	}
}
