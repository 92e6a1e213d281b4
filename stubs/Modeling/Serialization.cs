// Stand-in for the Visual Studio modeling runtime: XML serialization. The generated serializers
// do the reading and writing; this gives them their bases, the directory that finds a class's
// serializer, the result that collects messages, and monikers: references read before their
// target exists, resolved by name when the serializing transaction commits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Microsoft.VisualStudio.Modeling
{
    #region Results

    /// <summary>
    /// SerializationResult collects the messages of a load or save and marks itself failed on the
    /// first error; the utilities add messages with the context's location and the reader's line
    /// info. The directory keeps one serializer per domain class id and finds a class's serializer
    /// by walking up the DomainClassId fields of its implementation types. Relationship serializers
    /// prefix a name that does not start with '/' with the source's qualifier, and write a
    /// reference in relative form when both elements share a qualifier. The resolver links to the
    /// first element of the class whose qualified name matches; with no match it reports, deletes
    /// the link, or throws when there is no result, and it deletes a duplicate link.
    /// </summary>
    public enum SerializationMessageKind { Info, Warning, Error }

    public class SerializationMessage
    {
        internal SerializationMessage(SerializationMessageKind kind, string message, string location, int line, int column)
        {
            Kind = kind;
            Message = message;
            Location = location;
            Line = line;
            Column = column;
        }

        public SerializationMessageKind Kind { get; private set; }
        public string Message { get; private set; }
        public string Location { get; private set; }
        public int Line { get; private set; }
        public int Column { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}({2},{3}): {4}", Kind, Location, Line, Column, Message);
        }
    }

    /// <summary>
    /// The messages of a load or save; it has failed once an error is added.
    /// </summary>
    public class SerializationResult : IEnumerable<SerializationMessage>
    {
        private List<SerializationMessage> _Messages = new List<SerializationMessage>();

        public bool Failed { get; set; }

        internal void Add(SerializationMessage message)
        {
            _Messages.Add(message);
            if (message.Kind == SerializationMessageKind.Error) Failed = true;
        }

        public IEnumerator<SerializationMessage> GetEnumerator() { return _Messages.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SerializationContext
    {
        public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult result)
        {
            Directory = directory;
            Location = location;
            Result = result;
        }

        public DomainXmlSerializerDirectory Directory { get; private set; }
        public string Location { get; private set; }
        public SerializationResult Result { get; private set; }
        public bool WriteOptionalPropertiesWithDefaultValue { get; set; }
    }

    public class SerializationException : Exception
    {
        public SerializationException(SerializationResult result) : base("The serialization failed.") { Result = result; }
        public SerializationResult Result { get; private set; }
    }

    public class RootElementSettings
    {
        public string SchemaTargetNamespace { get; set; }
        public Version Version { get; set; }
    }

    public interface ISchemaResolver
    {
        IList<string> ResolveSchema(string targetNamespace);
    }

    #endregion

    #region Utilities

    public static class SerializationUtilities
    {
        /// <summary>
        /// Moves past the current node, element or end tag, to the next content node.
        /// </summary>
        public static void Skip(XmlReader reader)
        {
            reader.Skip();
            reader.MoveToContent();
        }

        /// <summary>
        /// Moves into the current element, to its first content node.
        /// </summary>
        public static void SkipToFirstChild(XmlReader reader)
        {
            reader.Read();
            reader.MoveToContent();
        }

        public static string UnescapeXmlString(string value)
        {
            return value;
        }

        public static bool TryGetValue<T>(string value, out T result)
        {
            try
            {
                result = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is NotSupportedException || e is ArgumentException || e.InnerException is FormatException)
            {
                result = default(T);
                return false;
            }
        }

        public static string GetString<T>(SerializationContext serializationContext, T value)
        {
            return TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);
        }

        public static string GetElementName(ModelElement element)
        {
            if (element == null) return string.Empty;
            DomainPropertyInfo name = element.GetDomainClass().NameDomainProperty;
            return name != null ? (string)name.GetValue(element) : element.Id.ToString();
        }

        public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, string message, IXmlLineInfo lineInfo)
        {
            serializationContext.Result.Add(new SerializationMessage(kind, message, serializationContext.Location,
                lineInfo != null ? lineInfo.LineNumber : 0, lineInfo != null ? lineInfo.LinePosition : 0));
        }

        public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, Exception exception)
        {
            XmlException xml = exception as XmlException;
            serializationContext.Result.Add(new SerializationMessage(kind, exception.Message, serializationContext.Location,
                xml != null ? xml.LineNumber : 0, xml != null ? xml.LinePosition : 0));
        }

        public static void AddMessage(SerializationResult serializationResult, string location, SerializationMessageKind kind, string message, int line, int column)
        {
            serializationResult.Add(new SerializationMessage(kind, message, location, line, column));
        }

        public static void AddValidationMessage(SerializationResult serializationResult, ValidationMessage validationMessage)
        {
            SerializationMessageKind kind = validationMessage.Type == ViolationSeverity.Error ? SerializationMessageKind.Error
                : validationMessage.Type == ViolationSeverity.Warning ? SerializationMessageKind.Warning : SerializationMessageKind.Info;
            serializationResult.Add(new SerializationMessage(kind, validationMessage.Code + ": " + validationMessage.Description, null, 0, 0));
        }
    }

    #endregion

    #region Directory

    public class DomainXmlSerializerDirectoryEntry
    {
        public DomainXmlSerializerDirectoryEntry(Guid domainClassId, Type serializerType)
        {
            DomainClassId = domainClassId;
            SerializerType = serializerType;
        }

        public Guid DomainClassId { get; private set; }
        public Type SerializerType { get; private set; }
    }

    public abstract class DomainXmlSerializationBehavior
    {
        public abstract ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers { get; }
    }

    /// <summary>
    /// One serializer for each domain class that a behavior lists; a later behavior's entry
    /// replaces an earlier one.
    /// </summary>
    public class DomainXmlSerializerDirectory
    {
        private Dictionary<Guid, DomainClassXmlSerializer> _Serializers = new Dictionary<Guid, DomainClassXmlSerializer>();

        public void AddBehavior(DomainXmlSerializationBehavior behavior)
        {
            foreach (DomainXmlSerializerDirectoryEntry entry in behavior.AllSerializers)
            {
                _Serializers[entry.DomainClassId] = (DomainClassXmlSerializer)Activator.CreateInstance(entry.SerializerType);
            }
        }

        /// <summary>
        /// The serializer of the class, or of its nearest base type that has one, by the
        /// DomainClassId each type declares.
        /// </summary>
        internal DomainClassXmlSerializer FindSerializer(DomainClassInfo domainClass)
        {
            for (Type t = domainClass.ImplementationClass; t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo id = t.GetField("DomainClassId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
                DomainClassXmlSerializer serializer = id != null ? GetSerializer((Guid)id.GetValue(null)) : null;
                if (serializer != null) return serializer;
            }
            return null;
        }

        internal DomainClassXmlSerializer FindSerializerByTag(string xmlTagName)
        {
            foreach (DomainClassXmlSerializer serializer in _Serializers.Values) if (serializer.XmlTagName == xmlTagName) return serializer;
            return null;
        }

        internal DomainClassXmlSerializer FindSerializerByMonikerTag(string monikerTagName)
        {
            foreach (DomainClassXmlSerializer serializer in _Serializers.Values) if (serializer.MonikerTagName == monikerTagName) return serializer;
            return null;
        }

        public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
        {
            DomainClassXmlSerializer serializer;
            _Serializers.TryGetValue(domainClassId, out serializer);
            return serializer;
        }
    }

    #endregion

    #region Serializer bases

    /// <summary>
    /// The base of a domain class's serializer: every member does nothing or gives nothing until
    /// the generated serializer overrides it.
    /// </summary>
    public abstract class DomainClassXmlSerializer
    {
        public virtual string XmlTagName { get { return string.Empty; } }
        public virtual string MonikerTagName { get { return string.Empty; } }
        public virtual string MonikerAttributeName { get { return string.Empty; } }

        public virtual void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            ReadPropertiesFromAttributes(serializationContext, element, reader);
            SerializationUtilities.Skip(reader);
        }

        public virtual void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
        {
            Read(serializationContext, element, reader);
        }

        protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }
        protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }

        public virtual ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }
        protected virtual ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }

        public virtual Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) { return null; }
        protected virtual Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) { return null; }

        public virtual void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) { }

        public void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            Write(serializationContext, element, writer, null);
        }

        public virtual void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            Write(serializationContext, element, writer, null);
        }

        public virtual void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) { }
        protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }
        protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }

        public virtual string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) { return string.Empty; }
        public virtual string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) { return string.Empty; }
    }

    public abstract class DomainRelationshipXmlSerializer : DomainClassXmlSerializer
    {
        public virtual bool UsesFullForm { get { return false; } }
        public virtual bool SerializesId { get { return false; } }

        public virtual ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }

        /// <summary>
        /// A moniker for the reference: a name that does not start with '/' is qualified by the
        /// source's moniker qualifier.
        /// </summary>
        public virtual Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
        {
            if (!SimpleMonikerResolver.IsFullyQualified(monikerString))
            {
                string qualifier = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
                monikerString = qualifier + "/" + monikerString;
            }
            return new Moniker(new MonikerKey(monikerString, Guid.Empty, domainClassId, store), store);
        }

        /// <summary>
        /// The target's qualified name, relative when source and target share a qualifier.
        /// </summary>
        public virtual string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
        {
            DomainXmlSerializerDirectory directory = serializationContext.Directory;
            DomainClassXmlSerializer targetSerializer = directory.GetSerializer(targetElement.GetDomainClass().Id);
            string moniker = targetSerializer.CalculateQualifiedName(directory, targetElement);
            string qualifier = targetSerializer.GetMonikerQualifier(directory, targetElement);
            if (!string.IsNullOrEmpty(qualifier)
                && qualifier == directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(directory, sourceElement)
                && !SimpleMonikerResolver.IsFullyQualified(moniker.Substring(qualifier.Length + 1)))
            {
                moniker = moniker.Substring(qualifier.Length + 1);
            }
            return moniker;
        }
    }

    #endregion

    #region Monikers

    public class MonikerKey
    {
        public MonikerKey(string monikerName, Guid relationshipDomainClassId, Guid domainClassId, Store store)
        {
            MonikerName = monikerName;
            RelationshipDomainClassId = relationshipDomainClassId;
            DomainClassId = domainClassId;
        }

        public string MonikerName { get; private set; }
        public Guid RelationshipDomainClassId { get; private set; }
        public Guid DomainClassId { get; private set; }
    }

    /// <summary>
    /// A reference by name to an element of a class, standing in for a link's role player until
    /// it is resolved.
    /// </summary>
    public class Moniker
    {
        public Moniker(MonikerKey key, Store store)
        {
            MonikerKey = key;
        }

        public MonikerKey MonikerKey { get; private set; }
        public string MonikerName { get { return MonikerKey.MonikerName; } }
        public string Location { get; set; }
        public int Line { get; set; }
        public int Column { get; set; }
        public ElementLink Link { get; internal set; }
        public DomainRoleInfo DomainRole { get; internal set; }

        public override string ToString() { return MonikerName; }
    }

    public interface IMonikerResolver
    {
        /// <summary>
        /// Sets the moniker's link's role player to the element it names, or reports it.
        /// </summary>
        void ResolveMoniker(Moniker moniker);
    }

    /// <summary>
    /// Resolves a moniker to the element of its class whose qualified name it is.
    /// </summary>
    public class SimpleMonikerResolver : IMonikerResolver, IDisposable
    {
        private Store _Store;

        public SimpleMonikerResolver(Store store)
        {
            _Store = store;
        }

        public SerializationContext SerializationContext { get; set; }
        public bool IsDisposed { get; private set; }

        public static bool IsFullyQualified(string moniker)
        {
            return moniker != null && moniker.StartsWith("/", StringComparison.Ordinal);
        }

        protected virtual bool CanBeMonikerized(DomainClassInfo domainClassInfo) { return false; }
        protected virtual string CalculateQualifiedName(ModelElement mel) { return string.Empty; }
        protected virtual void OnUnresolvedMoniker(SerializationResult serializationResult, Moniker moniker) { }
        protected virtual void OnMonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker) { }
        protected virtual void OnAmbiguousMoniker(SerializationContext context, string moniker, ModelElement element1, ModelElement element2) { }
        protected virtual string UnresolvedMonikerExceptionMessage { get { return "A moniker cannot be resolved."; } }

        public void ResolveMoniker(Moniker moniker)
        {
            ElementLink link = moniker.Link;
            if (link.IsDeleted) return;

            List<ModelElement> found = new List<ModelElement>();
            DomainClassInfo domainClass = _Store.DomainDataDirectory.GetDomainClass(moniker.MonikerKey.DomainClassId);
            foreach (ModelElement element in _Store.ElementDirectory.FindElements(domainClass))
            {
                if (CanBeMonikerized(element.GetDomainClass()) && CalculateQualifiedName(element) == moniker.MonikerName) found.Add(element);
            }

            SerializationResult result = SerializationContext != null ? SerializationContext.Result : null;
            if (found.Count == 0)
            {
                OnUnresolvedMoniker(result, moniker);
                if (result == null) throw new InvalidOperationException(UnresolvedMonikerExceptionMessage);
                link.Delete();
                return;
            }
            if (found.Count > 1) OnAmbiguousMoniker(SerializationContext, moniker.MonikerName, found[0], found[1]);

            link.SetRolePlayer(moniker.DomainRole, found[0]);
            DomainRoleInfo other = moniker.DomainRole.OppositeDomainRole;
            foreach (ElementLink existing in DomainRoleInfo.GetElementLinks(found[0], moniker.DomainRole.Id))
            {
                if (existing != link && existing.GetType() == link.GetType() && existing.GetRolePlayer(other) == link.GetRolePlayer(other))
                {
                    OnMonikerResolvedToDuplicateLink(result, moniker);
                    link.Delete();
                    return;
                }
            }
        }

        public void Dispose() { IsDisposed = true; }
    }

    #endregion
}
