// Stand-in for the Visual Studio modeling runtime: serialization of diagrams. A shape is written
// with its bounds, a moniker of the element it shows and its nested child shapes; connectors are
// connected again and compartments filled when the diagram is configured after a load.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public abstract class ShapeElementSerializer : DomainClassXmlSerializer
    {
        public override string MonikerAttributeName { get { return "Id"; } }

        /// <summary>
        /// The id a shape element is written with, as a property assignment for its constructor.
        /// </summary>
        protected static PropertyAssignment IdAssignment(XmlReader reader)
        {
            string id = reader.GetAttribute("Id");
            return new PropertyAssignment(ElementFactory.IdPropertyAssignment, id != null ? new Guid(id) : Guid.NewGuid());
        }

        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return reader.NodeType == XmlNodeType.Element && reader.LocalName == XmlTagName ? CreateInstance(serializationContext, reader, partition) : null;
        }

        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            ReadPropertiesFromAttributes(serializationContext, element, reader);
            if (!reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    ReadElements(serializationContext, element, reader);
                    if (!reader.EOF && reader.NodeType == XmlNodeType.Element) SerializationUtilities.Skip(reader);
                }
            }
            SerializationUtilities.Skip(reader);
        }

        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            writer.WriteStartElement(XmlTagName);
            writer.WriteAttributeString("Id", element.Id.ToString("D"));
            WritePropertiesAsAttributes(serializationContext, element, writer);
            WriteElements(serializationContext, element, writer);
            writer.WriteEndElement();
        }

        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            writer.WriteStartElement(MonikerTagName);
            writer.WriteAttributeString(MonikerAttributeName, CalculateQualifiedName(serializationContext.Directory, element));
            writer.WriteEndElement();
        }

        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return element.Id.ToString("D");
        }

        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            ShapeElement shape = (ShapeElement)element;
            string bounds = reader.GetAttribute("absoluteBounds");
            if (bounds != null)
            {
                string[] parts = bounds.Split(',');
                double[] values = new double[4];
                for (int i = 0; i < 4 && i < parts.Length; i++) values[i] = double.Parse(parts[i], CultureInfo.InvariantCulture);
                shape.AbsoluteBounds = new RectangleD(values[0], values[1], values[2], values[3]);
            }
            string expanded = reader.GetAttribute("isExpanded");
            if (expanded != null) shape.IsExpanded = bool.Parse(expanded);
        }

        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            ShapeElement shape = (ShapeElement)element;
            writer.WriteAttributeString("absoluteBounds", shape.AbsoluteBounds.ToString());
            if (!shape.IsExpanded) writer.WriteAttributeString("isExpanded", "false");
        }

        /// <summary>
        /// Reads the subject moniker and the nested child shapes; other elements are left to the
        /// derived serializer.
        /// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            ShapeElement shape = (ShapeElement)element;
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                if (reader.LocalName == "subject" && !reader.IsEmptyElement)
                {
                    SerializationUtilities.SkipToFirstChild(reader);
                    ReadSubject(serializationContext, shape, reader);
                    SerializationUtilities.Skip(reader);
                }
                else if (reader.LocalName == "nestedChildShapes" && !reader.IsEmptyElement)
                {
                    SerializationUtilities.SkipToFirstChild(reader);
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.FindSerializerByTag(reader.LocalName);
                        ShapeElement child = serializer != null ? serializer.TryCreateInstance(serializationContext, reader, shape.Partition) as ShapeElement : null;
                        if (child == null)
                        {
                            SerializationUtilities.Skip(reader);
                            continue;
                        }
                        shape.NestedChildShapes.Add(child);
                        serializer.Read(serializationContext, child, reader);
                    }
                    SerializationUtilities.Skip(reader);
                }
                else
                {
                    return;
                }
            }
        }

        private static void ReadSubject(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
        {
            while (!reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                DomainClassXmlSerializer serializer = serializationContext.Directory.FindSerializerByMonikerTag(reader.LocalName);
                Moniker moniker = serializer != null
                    ? serializer.TryCreateMonikerInstance(serializationContext, reader, shape, PresentationViewsSubject.DomainClassId, shape.Partition)
                    : null;
                if (moniker != null)
                {
                    ElementLink link = new PresentationViewsSubject(shape.Partition, new[]
                    {
                        RoleAssignment.CreatePlaceholderRoleAssignment(PresentationViewsSubject.SubjectDomainRoleId),
                        new RoleAssignment(PresentationViewsSubject.PresentationDomainRoleId, shape)
                    }, null);
                    DomainRoleInfo.SetRolePlayerMoniker(link, PresentationViewsSubject.SubjectDomainRoleId, moniker);
                }
                SerializationUtilities.Skip(reader);
            }
        }

        /// <summary>
        /// Writes the subject moniker and the nested child shapes that have serializers.
        /// </summary>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            ShapeElement shape = (ShapeElement)element;
            ModelElement subject = shape.ModelElement;
            if (subject != null && !(shape is Diagram))
            {
                DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(subject.GetDomainClass().Id);
                if (serializer != null && !string.IsNullOrEmpty(serializer.MonikerTagName))
                {
                    writer.WriteStartElement("subject");
                    serializer.WriteMoniker(serializationContext, subject, writer, shape,
                        (DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(PresentationViewsSubject.DomainClassId));
                    writer.WriteEndElement();
                }
            }

            // A connector whose link has no moniker is left out: the diagram makes it again from
            // the model when it is loaded.
            List<ShapeElement> children = new List<ShapeElement>();
            foreach (ShapeElement child in shape.NestedChildShapes)
            {
                ModelElement childSubject = child.ModelElement;
                DomainClassXmlSerializer subjectSerializer = childSubject != null ? serializationContext.Directory.GetSerializer(childSubject.GetDomainClass().Id) : null;
                bool named = subjectSerializer != null && !string.IsNullOrEmpty(subjectSerializer.MonikerTagName);
                if (serializationContext.Directory.FindSerializer(child.GetDomainClass()) != null && (named || !(child is LinkShape))) children.Add(child);
            }
            if (children.Count > 0)
            {
                writer.WriteStartElement("nestedChildShapes");
                foreach (ShapeElement child in children)
                {
                    serializationContext.Directory.FindSerializer(child.GetDomainClass()).Write(serializationContext, child, writer, null);
                }
                writer.WriteEndElement();
            }
        }
    }

    public abstract class NodeShapeSerializer : ShapeElementSerializer { }

    public abstract class CompartmentShapeSerializer : NodeShapeSerializer { }

    public abstract class LinkShapeSerializer : ShapeElementSerializer { }

    public abstract class BinaryLinkShapeSerializer : LinkShapeSerializer { }

    public abstract class DiagramSerializer : NodeShapeSerializer { }

    /// <summary>
    /// The link between a shape and its element, whose monikers the shapes write.
    /// </summary>
    public class PresentationViewsSubjectSerializer : DomainRelationshipXmlSerializer { }

    public sealed class CoreDesignSurfaceSerializationBehavior : DomainXmlSerializationBehavior
    {
        public static readonly CoreDesignSurfaceSerializationBehavior Instance = new CoreDesignSurfaceSerializationBehavior();

        private CoreDesignSurfaceSerializationBehavior() { }

        public override ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers
        {
            get
            {
                return new List<DomainXmlSerializerDirectoryEntry>
                {
                    new DomainXmlSerializerDirectoryEntry(PresentationViewsSubject.DomainClassId, typeof(PresentationViewsSubjectSerializer))
                }.AsReadOnly();
            }
        }
    }

    /// <summary>
    /// Resolves monikers of shapes by the qualified name their serializer gives.
    /// </summary>
    public class CoreDesignSurfaceSerializationBehaviorMonikerResolver : SimpleMonikerResolver
    {
        private DomainXmlSerializerDirectory _Directory;

        public CoreDesignSurfaceSerializationBehaviorMonikerResolver(Store store, DomainXmlSerializerDirectory directory)
            : base(store)
        {
            _Directory = directory;
        }

        protected override bool CanBeMonikerized(DomainClassInfo domainClassInfo)
        {
            DomainClassXmlSerializer serializer = _Directory.GetSerializer(domainClassInfo.Id);
            return serializer != null && !string.IsNullOrEmpty(serializer.MonikerTagName);
        }

        protected override string CalculateQualifiedName(ModelElement mel)
        {
            return _Directory.GetSerializer(mel.GetDomainClass().Id).CalculateQualifiedName(_Directory, mel);
        }
    }
}
