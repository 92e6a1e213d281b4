using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Elremex.Sdml
{
	/// <summary>
	/// Serializer for DomainEnumHasValues
	/// </summary>
	public class DomainEnumHasValuesSerializer : DomainRelationshipXmlSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// DomainEnumHasValuesSerializer Constructor
		/// </summary>
		public DomainEnumHasValuesSerializer () : base()
		{
		}
		#endregion // Constructor

		#region Overrides
		/// <summary>
		/// XmlTagName
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "domainEnumHasValues"; }
		}

		/// <summary>
		/// Moniker element tag name.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return String.Empty; }
		}

		/// <summary>
		/// Target role moniker attribute name.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return String.Empty; }
		}

		/// <summary>
		/// Read
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element instance to read into</param>
		/// <param name="reader">XmlReader that contains the serialize data</param>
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
		
			if(reader == null)
			{
			    throw new ArgumentNullException("reader");
			}
		
		
			// Process the attributes
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Child content is read only when the attributes were read without a failure; the
			// element is still skipped below.
			if(!serializationContext.Result.Failed) // Bail if we failed to process the attributes
			{
				// An empty element has no EnumValue child, so the link has no target and is
				// reported as dangling.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					
					// Role: EnumValue
					ReadTargetRolePlayer(serializationContext, element, reader);
					// DanglingRelationship message logged is implemented in ReadTargetRolePlayer.
		
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
						    ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
				    ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DomainEnumHasValues");
				}
			}
			// Runs on every path, including failure and empty elements, so the reader always ends
			// past this link's element and the caller can continue with its next sibling.
			SerializationUtilities.Skip( reader );
		}
		
		/// <summary>
		/// Read Role EnumValue.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The parent element</param>
		/// <param name="reader">XmlReader.</param>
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

			if(reader == null)
			{
			    throw new ArgumentNullException("reader");
			}
		
			ModelElement instance = null;
			// The target serializer is looked up once; each child element is offered to it until
			// one creates an EnumValue, and unrecognised siblings before it are reported and
			// skipped.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(EnumValue.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && 
					reader.NodeType == XmlNodeType.Element)
			{
				instance = serializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (instance != null)
				{
					// The link was created with placeholder role assignments, so the EnumValue
					// role is filled here before the value's own content is read.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, DomainEnumHasValues.EnumValueDomainRoleId, instance);
					// The serializer is chosen by the instance's actual domain class, which may be
					// a subclass of EnumValue with its own format.
					DomainClassXmlSerializer domainSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					domainSerializer.Read(serializationContext, instance, reader);
					// Only the first matching child becomes the role player; any later children
					// are left for the loop in Read, which reports them as unexpected.
					break;
				}
				else
				{
				    ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip( reader );
				}
			}
			// Reached with no instance when the content held no usable EnumValue element or
			// reading failed, so the link is reported as dangling.
			if(instance == null)
			{
			    ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DomainEnumHasValues");
			}
		}
		
		/// <summary>
		/// ReadPropertiesFromAttributes
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element instance to read into</param>
		/// <param name="reader">XmlReader that contains the serialize data</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		
		/// <summary>
		/// ReadElements
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element instance to read into</param>
		/// <param name="reader">XmlReader that contains the serialize data</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		
		
		/// <summary>
		/// TryCreateInstance
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader pointing at rel node</param>
		/// <param name="partition">Partition</param>
		/// <returns>New DomainEnumHasValues</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
		    {
		        throw new ArgumentNullException("serializationContext");
		    }
		    if(reader == null)
		    {
		        throw new ArgumentNullException("reader");
		    }
		    if(partition == null)
		    {
		        throw new ArgumentNullException("partition");
		    }
		
		    return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		
		/// <summary>
		/// TryCreateDerivedInstance
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader pointing at rel node</param>
		/// <param name="partition">Partition</param>
		/// <returns>New DomainEnumHasValues</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
		    {
		        throw new ArgumentNullException("serializationContext");
		    }
		    
		    if(reader == null)
		    {
		        throw new ArgumentNullException("reader");
		    }
		    
		    if(partition == null)
		    {
		        throw new ArgumentNullException("partition");
		    }
		
		    return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		
		
		/// <summary>
		/// InternalTryCreateInstance
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader pointing at rel node</param>
		/// <param name="partition">partition</param>
		/// <param name="derivedTypesOnly">Only consider types derived from this one</param>
		/// <returns></returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement instance = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)	
			{
				string name = reader.LocalName;
				// A tag equal to this link's own name creates the base link; any other tag, or any
				// tag when only derived types are wanted, is looked up among the descendants.
				if (!derivedTypesOnly && String.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily on first use and then kept for the life of this
					// serializer, so descendants registered afterwards are not seen.
					if(derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
						
					DomainClassInfo derivedClass = null;
					// A tag with no entry returns null rather than failing, leaving the caller to
					// report the element.
					if(derivedClasses.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						DomainEnumHasValuesSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DomainEnumHasValuesSerializer;
						instance = serializer.CreateInstance(serializationContext, reader, partition);			
					}					
				}				
			}
			
		  return instance;		
		}
		
		/// <summary>
		/// Create a new instance object. A new GUID is allocated for this instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>New instance object.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{	
			// Both roles start as placeholders; the EnumValue role is set in ReadTargetRolePlayer
			// and the DomainEnum role by the owner that reads this link.
			return new DomainEnumHasValues(partition,
				RoleAssignment.CreatePlaceholderRoleAssignment(DomainEnumHasValues.DomainEnumDomainRoleId),
				RoleAssignment.CreatePlaceholderRoleAssignment(DomainEnumHasValues.EnumValueDomainRoleId)
				);
		}

		#endregion //Overrides
		
		#region Private Helpers
		/// <summary>
		/// Builds a Dictionary containing all of the derived classes in this dsl file.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">domain data directory</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tags are compared with the current culture, matching the comparison used when a tag
			// is tested against XmlTagName.
			derivedClasses = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);

			DomainClassInfo info = domainDataDirectory.GetDomainClass(DomainEnumHasValues.DomainClassId);
			IEnumerable<DomainClassInfo> derivedInfos = info.AllDescendants;

			if (derivedInfos != null)
			{
				foreach (DomainClassInfo derivedInfo in derivedInfos)
				{
					Type implClass = derivedInfo.ImplementationClass;

					//Can't instantiate abstract type.
					if (implClass.IsAbstract)
						continue;

					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);

					if (serializer != null)
					{
						string tagName = serializer.XmlTagName;
						// A descendant without a tag name cannot be matched by an element and is
						// not added; two descendants sharing a tag make Add throw.
						if (!string.IsNullOrEmpty(tagName))
						{
							derivedClasses.Add(tagName, derivedInfo);
						}
					}
				}
			}
		}
		
		#endregion //Private Helpers

		#region Overrides

		/// <summary>
		/// Try To Create a Model Element Moniker
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader pointing at moniker</param>
		/// <param name="sourceRolePlayer">Role Player</param>
		/// <param name="relDomainClassId">Moniker relationship id</param>
		/// <param name="partition">The partition to create the object in.</param>
		/// <returns>New moniker or null on failure</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			
			if(reader == null)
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
			
			Moniker  moniker  = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)	
			{
				string name = reader.LocalName;
				// MonikerTagName is empty, so this branch is taken only for an element whose local
				// name is empty; in practice lookup falls through to derived classes.
				if (String.Compare(name, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if(derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
						
					DomainClassInfo derivedClass = null;
					if(derivedClassMonikers.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						DomainEnumHasValuesSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DomainEnumHasValuesSerializer;
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);				
					}					
				}	
			}
			else
			{
				moniker = null;
			}
			
			return moniker;
		}
		
		/// <summary>
		/// Create a new moniker instance object.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">Source Role Player</param> 
		/// <param name="relDomainClassId">Moniker relationship id</param>
		/// <param name="partition">Partition</param>
		/// <returns>New Moniker object.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// This link is never referenced through a moniker, so creating one from XML is not
			// supported.
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Maps each descendant's moniker tag name to its class; descendants with an empty moniker
		/// tag, as this class has, are left out.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
				
			DomainClassInfo info = domainDataDirectory.GetDomainClass(DomainEnumHasValues.DomainClassId);
			IEnumerable<DomainClassInfo> derivedInfos  = info.AllDescendants;
				
			if (derivedInfos != null)
			{
				foreach (DomainClassInfo derivedInfo in derivedInfos)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							this.derivedClassMonikers.Add(tagName, derivedInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// WriteMoniker
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element instance to write</param>
		/// <param name="writer">XmlWriter that contains the serialize data</param>
		/// <param name="sourceRolePlayer">Parent</param>
		/// <param name="relSerializer">Relationship Serializer</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writing a moniker only logs that the link cannot be referenced and writes nothing.
			ElremexDomainModelLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DomainEnumHasValues");
		}

		/// <summary>
		/// Write
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element instance to write</param>
		/// <param name="writer">XmlWriter that contains the serialize data</param>
		/// <param name="rootElementSettings">Contains the version information for the top level tag</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// The link is not written on its own; its content is produced through the owning
			// enumeration.
			throw new System.NotSupportedException();
		}
		
		/// <summary>
		/// Write Properties as attributes
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element instance to write</param>
		/// <param name="writer">XmlWriter that contains the serialize data</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		
		/// <summary>
		/// Write elements nested within the owner
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element instance to write</param>
		/// <param name="writer">XmlWriter that contains the serialize data</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}


		/// <summary>
		/// CalculateQualifiedName
		/// </summary>
		/// <param name="directory">directory that maintains the list of serializers</param>
		/// <param name="element">Element instance to write</param>
		/// <returns>Qualified name of the element</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
		
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			
			// The cast gives null for an element that is not a DomainEnumHasValues, and the next
			// line then throws.
			DomainEnumHasValues link = element as DomainEnumHasValues;
						
			// The link has no name of its own, so it takes the qualified name of its owning
			// enumeration; an empty string is returned while that role is unset.
			ModelElement partRolePlayer = link.DomainEnum;
			if(partRolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(partRolePlayer.GetDomainClass().Id);
				return serializer.CalculateQualifiedName(directory, partRolePlayer);
			}
			
			return String.Empty;
		}
		
		/// <summary>
		/// GetMonikerQualifier
		/// </summary>
		/// <param name="directory">directory that maintains the list of serializers</param>
		/// <param name="element">Element instance to write</param>
		/// <returns>Qualified name of the element for moniker xml file</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
		
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			
			DomainEnumHasValues link = element as DomainEnumHasValues;
						
			// The moniker qualifier likewise comes from the owning enumeration, empty when it is
			// unset.
			ModelElement partRolePlayer = link.DomainEnum;
			if(partRolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(partRolePlayer.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, partRolePlayer);
			}
			
			return String.Empty;
		}

		/// <summary>
		/// SerializesId
		/// </summary>
		public override bool SerializesId { get { return false; } }
		
		/// <summary>
		/// UsesFullForm
		/// </summary>
		public override bool UsesFullForm { get { return false; } }
		#endregion // Overrides
	}
}
