// Stand-in for the Visual Studio modeling runtime: the diagram part. Shapes and connectors are
// presentation elements in the store, linked to the elements they show and nested in their parent
// shape; the diagram makes the shape of each new element, and a compartment shape lists the
// elements its mappings give. Nothing is painted: styles, fields, decorators and geometry are inert.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    #region Geometry

    public struct PointD
    {
        public static readonly PointD Empty = new PointD();
        public PointD(double x, double y) { X = x; Y = y; }
        public double X;
        public double Y;
    }

    public struct SizeD
    {
        public static readonly SizeD Empty = new SizeD();
        public SizeD(double width, double height) { Width = width; Height = height; }
        public double Width;
        public double Height;
    }

    public struct RectangleD
    {
        public static readonly RectangleD Empty = new RectangleD();
        public RectangleD(PointD location, SizeD size) { X = location.X; Y = location.Y; Width = size.Width; Height = size.Height; }
        public RectangleD(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X, Y, Width, Height;
        public PointD Location { get { return new PointD(X, Y); } }
        public SizeD Size { get { return new SizeD(Width, Height); } }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", X, Y, Width, Height);
        }
    }

    public class ShapeGeometry { }

    public static class ShapeGeometries
    {
        public static readonly ShapeGeometry Rectangle = new ShapeGeometry();
        public static readonly ShapeGeometry RoundedRectangle = new ShapeGeometry();
        public static readonly ShapeGeometry Circle = new ShapeGeometry();
    }

    public enum BoundsFixupState { ViewFixup, Invalid, NeedsFixup }

    #endregion

    #region Styles

    public class PenSettings
    {
        public Color Color { get; set; }
        public float Width { get; set; }
        public DashStyle DashStyle { get; set; }
    }

    public class BrushSettings
    {
        public Color Color { get; set; }
    }

    public class FontSettings
    {
        public FontStyle Style { get; set; }
        public float Size { get; set; }
        public string Name { get; set; }
    }

    public class StyleSetResourceId
    {
        public StyleSetResourceId(string prefix, string name) { Prefix = prefix; Name = name; }
        public string Prefix { get; private set; }
        public string Name { get; private set; }
    }

    public static class DiagramPens
    {
        public static readonly StyleSetResourceId ShapeOutline = new StyleSetResourceId(string.Empty, "ShapeOutline");
        public static readonly StyleSetResourceId ConnectionLine = new StyleSetResourceId(string.Empty, "ConnectionLine");
        public static readonly StyleSetResourceId ConnectionLineDecorator = new StyleSetResourceId(string.Empty, "ConnectionLineDecorator");
    }

    public static class DiagramBrushes
    {
        public static readonly StyleSetResourceId ShapeBackground = new StyleSetResourceId(string.Empty, "ShapeBackground");
        public static readonly StyleSetResourceId ConnectionLineDecorator = new StyleSetResourceId(string.Empty, "ConnectionLineDecorator");
        public static readonly StyleSetResourceId DiagramBackground = new StyleSetResourceId(string.Empty, "DiagramBackground");
    }

    public static class DiagramFonts
    {
        public static readonly StyleSetResourceId ShapeText = new StyleSetResourceId(string.Empty, "ShapeText");
    }

    /// <summary>
    /// Keeps the pens, brushes and fonts a shape class overrides; nothing draws with them.
    /// </summary>
    public class StyleSet
    {
        private Dictionary<string, object> _Settings = new Dictionary<string, object>();

        public void OverridePen(StyleSetResourceId id, PenSettings settings) { _Settings[id.Name] = settings; }
        public void OverrideBrush(StyleSetResourceId id, BrushSettings settings) { _Settings[id.Name] = settings; }
        /// <summary>
        /// The baseId argument is ignored in this stub, so the new font is stored exactly as given;
        /// the library's StyleSet builds the new font from the settings of the base font it names.
        /// </summary>
        public void AddFont(StyleSetResourceId id, StyleSetResourceId baseId, FontSettings settings) { _Settings[id.Name] = settings; }
    }

    #endregion

    #region Fields and decorators

    public class AnchoringBehavior
    {
        public double MinimumHeightInLines { get; set; }
        public double MinimumWidthInCharacters { get; set; }
    }

    public abstract class ShapeField
    {
        protected ShapeField(string name) { Name = name; AnchoringBehavior = new AnchoringBehavior(); }
        public string Name { get; private set; }
        public bool DefaultFocusable { get; set; }
        public bool DefaultSelectable { get; set; }
        public bool DefaultAutoSize { get; set; }
        public AccessibleStates DefaultAccessibleState { get; set; }
        public AnchoringBehavior AnchoringBehavior { get; private set; }
    }

    public class TextField : ShapeField
    {
        public TextField(string name) : base(name) { }
        public string DefaultText { get; set; }
        public StyleSetResourceId DefaultFontId { get; set; }
    }

    public class ImageField : ShapeField
    {
        public ImageField(string name) : base(name) { }
        public ImageField(string name, Image image) : base(name) { DefaultImage = image; }
        public Image DefaultImage { get; set; }
    }

    public class ToggleButtonField : ShapeField
    {
        public ToggleButtonField(string name) : base(name) { }
    }

    public class ChevronButtonField : ToggleButtonField
    {
        public ChevronButtonField(string name) : base(name) { }
    }

    public enum ShapeDecoratorPosition { InnerTopLeft, InnerTopCenter, InnerTopRight, Center, InnerBottomLeft, InnerBottomRight, OuterTopLeft, OuterTopRight }

    public enum ConnectorDecoratorPosition { SourceTop, SourceBottom, TargetTop, TargetBottom, CenterTop, CenterBottom, SourceFloating, TargetFloating }

    public enum LinkDecorator { DecoratorEmptyArrow, DecoratorFilledArrow, DecoratorHollowArrow, DecoratorEmptyDiamond, DecoratorFilledDiamond, DecoratorHollowDiamond, DecoratorEmptyCircle }

    /// <summary>
    /// The element property a decorator shows, and for visibility the values that show it.
    /// </summary>
    public class AssociatedPropertyInfo
    {
        public AssociatedPropertyInfo(Guid propertyId) { PropertyId = propertyId; FilteringValues = new List<object>(); }
        public Guid PropertyId { get; private set; }
        public IList<object> FilteringValues { get; private set; }
    }

    public abstract class Decorator
    {
        protected Decorator(ShapeField field) { Field = field; }
        public ShapeField Field { get; private set; }
        public string Name { get { return Field.Name; } }
        public AssociatedPropertyInfo ValueProperty { get; private set; }
        public AssociatedPropertyInfo VisibilityProperty { get; private set; }
        public virtual bool RequiresHost { get { return false; } }

        /// <summary>
        /// This stub only records the property info and ignores the store; in the library,
        /// associating a decorator's value with a domain property makes the shape field show that
        /// property's current value and follow its changes.
        /// </summary>
        public void AssociateValueWith(Store store, AssociatedPropertyInfo propertyInfo) { ValueProperty = propertyInfo; }
        public void AssociateVisibilityWith(Store store, AssociatedPropertyInfo propertyInfo) { VisibilityProperty = propertyInfo; }
        public virtual void ConfigureHostShape(ShapeElement parentShape) { }
        public virtual ShapeElement GetHostShape(ShapeElement parentShape) { return null; }
        public virtual void RepositionHostShape(ShapeElement hostShape) { }
        /// <summary>
        /// This stub does nothing here; the library updates the host shapes that carry decorators
        /// for the element of the given domain class.
        /// </summary>
        public void UpdateDecoratorHostShapes(ModelElement element, Guid domainClassId) { }
    }

    public class ShapeDecorator : Decorator
    {
        /// <summary>
        /// Position and offset are dropped in this stub, so the decorator has no placement; the
        /// library places the field at that position on the shape, moved by the offset.
        /// </summary>
        public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset) : base(field) { }
    }

    public class ExpandCollapseDecorator : ShapeDecorator
    {
        public ExpandCollapseDecorator(Store store, ToggleButtonField field, ShapeDecoratorPosition position, PointD offset) : base(field, position, offset) { }
    }

    public class ConnectorDecorator : Decorator
    {
        /// <summary>
        /// As with shape decorators, this stub drops position and offset; the library places the
        /// decorator at that point along the connector, moved by the offset.
        /// </summary>
        public ConnectorDecorator(ShapeField field, ConnectorDecoratorPosition position, PointD offset) : base(field) { }
    }

    #endregion

    #region Presentation elements

    [DomainObjectId("61c4e7b2-1c8f-4a7e-9b3d-2f6a8c0e4d51")]
    public abstract class PresentationElement : ModelElement
    {
        public static new readonly Guid DomainClassId = new Guid("61c4e7b2-1c8f-4a7e-9b3d-2f6a8c0e4d51");

        protected PresentationElement(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

        /// <summary>
        /// The element this one shows, through PresentationViewsSubject.
        /// </summary>
        public virtual ModelElement Subject
        {
            get { return DomainRoleInfo.GetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId); }
            set { DomainRoleInfo.SetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId, value); }
        }

        public ModelElement ModelElement
        {
            get { return Subject; }
            set { Subject = value; }
        }
    }

    [DomainRelationship]
    [DomainObjectId("0b8e4f16-5a2d-4c93-8e71-3d9f6b2a8c04")]
    public sealed class PresentationViewsSubject : ElementLink
    {
        public static new readonly Guid DomainClassId = new Guid("0b8e4f16-5a2d-4c93-8e71-3d9f6b2a8c04");
        public static readonly Guid SubjectDomainRoleId = new Guid("4d2a8f61-7c3e-4b95-a1d8-6e0f2c4b9a37");
        public static readonly Guid PresentationDomainRoleId = new Guid("8f6c2a94-1e7d-4a58-b3c0-9d5e1f7a2b63");

        public PresentationViewsSubject(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments) { }

        [DomainRole(DomainRoleOrder.Source, PropertyName = "Presentation", Multiplicity = Multiplicity.ZeroMany)]
        [DomainObjectId("4d2a8f61-7c3e-4b95-a1d8-6e0f2c4b9a37")]
        public ModelElement Subject
        {
            get { return DomainRoleInfo.GetRolePlayer(this, SubjectDomainRoleId); }
        }

        [DomainRole(DomainRoleOrder.Target, PropertyName = "Subject", Multiplicity = Multiplicity.ZeroOne, PropagatesDelete = true)]
        [DomainObjectId("8f6c2a94-1e7d-4a58-b3c0-9d5e1f7a2b63")]
        public PresentationElement Presentation
        {
            get { return (PresentationElement)DomainRoleInfo.GetRolePlayer(this, PresentationDomainRoleId); }
        }

        public static System.Collections.ObjectModel.ReadOnlyCollection<PresentationViewsSubject> GetLinksToPresentation(ModelElement subject)
        {
            return DomainRoleInfo.GetElementLinks<PresentationViewsSubject>(subject, SubjectDomainRoleId);
        }

        public static LinkedElementCollection<PresentationElement> GetPresentation(ModelElement element)
        {
            return new LinkedElementCollection<PresentationElement>(element, SubjectDomainRoleId);
        }
    }

    [DomainRelationship(IsEmbedding = true)]
    [DomainObjectId("2e7a9c13-8b4f-4d61-a5e2-7c1d3f9b0a48")]
    public sealed class ParentShapeContainsNestedChildShapes : ElementLink
    {
        public static new readonly Guid DomainClassId = new Guid("2e7a9c13-8b4f-4d61-a5e2-7c1d3f9b0a48");
        public static readonly Guid ParentShapeDomainRoleId = new Guid("6a1d4e82-3f9c-4b27-8d05-1e8b6c3f7a92");
        public static readonly Guid NestedChildShapesDomainRoleId = new Guid("9c3f7b25-6d1a-4e84-b2f9-5a7e0d3c8b16");

        public ParentShapeContainsNestedChildShapes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments) { }

        [DomainRole(DomainRoleOrder.Source, PropertyName = "NestedChildShapes", Multiplicity = Multiplicity.ZeroMany)]
        [DomainObjectId("6a1d4e82-3f9c-4b27-8d05-1e8b6c3f7a92")]
        public ShapeElement ParentShape
        {
            get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, ParentShapeDomainRoleId); }
        }

        [DomainRole(DomainRoleOrder.Target, PropertyName = "ParentShape", Multiplicity = Multiplicity.ZeroOne, PropagatesDelete = true)]
        [DomainObjectId("9c3f7b25-6d1a-4e84-b2f9-5a7e0d3c8b16")]
        public ShapeElement NestedChildShapes
        {
            get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, NestedChildShapesDomainRoleId); }
        }
    }

    [DomainObjectId("3b9d1f47-2a6c-4e58-9f13-8c4a0e6d2b75")]
    public abstract class ShapeElement : PresentationElement, IDisposable
    {
        public static new readonly Guid DomainClassId = new Guid("3b9d1f47-2a6c-4e58-9f13-8c4a0e6d2b75");
        public static readonly Guid AbsoluteBoundsDomainPropertyId = new Guid("5f2c8a16-9d4e-4b73-a0e1-6c3b9f7d2e48");
        public static readonly Guid IsExpandedDomainPropertyId = new Guid("7e4a1c93-5b8f-4d26-b9c0-2f6d8a3e1c57");

        private RectangleD _AbsoluteBounds;
        private bool _IsExpanded = true;

        protected ShapeElement(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

        #region Tree

        public ShapeElement ParentShape
        {
            get { return DomainRoleInfo.GetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId) as ShapeElement; }
            set { DomainRoleInfo.SetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId, value); }
        }

        public LinkedElementCollection<ShapeElement> NestedChildShapes
        {
            get { return new LinkedElementCollection<ShapeElement>(this, ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId); }
        }

        public virtual Diagram Diagram
        {
            get
            {
                ShapeElement shape = this;
                while (shape != null && !(shape is Diagram)) shape = shape.ParentShape;
                return (Diagram)shape;
            }
        }

        #endregion

        #region Bounds

        [DomainObjectId("5f2c8a16-9d4e-4b73-a0e1-6c3b9f7d2e48")]
        public RectangleD AbsoluteBounds
        {
            get { return _AbsoluteBounds; }
            set { AbsoluteBoundsPropertyHandler.Instance.SetValue(this, value); }
        }

        [DomainObjectId("7e4a1c93-5b8f-4d26-b9c0-2f6d8a3e1c57")]
        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set { IsExpandedPropertyHandler.Instance.SetValue(this, value); }
        }

        public SizeD Size
        {
            get { return _AbsoluteBounds.Size; }
            set { AbsoluteBounds = new RectangleD(_AbsoluteBounds.Location, value); }
        }

        public PointD Location
        {
            get { return _AbsoluteBounds.Location; }
            set { AbsoluteBounds = new RectangleD(value, _AbsoluteBounds.Size); }
        }

        public virtual SizeD DefaultSize { get { return new SizeD(1, 0.5); } }

        internal sealed class AbsoluteBoundsPropertyHandler : DomainPropertyValueHandler<ShapeElement, RectangleD>
        {
            public static readonly AbsoluteBoundsPropertyHandler Instance = new AbsoluteBoundsPropertyHandler();
            public override Guid DomainPropertyId { get { return AbsoluteBoundsDomainPropertyId; } }
            public override RectangleD GetValue(ShapeElement element) { return element._AbsoluteBounds; }

            public override void SetValue(ShapeElement element, RectangleD newValue)
            {
                RectangleD oldValue = element._AbsoluteBounds;
                if (!oldValue.Equals(newValue))
                {
                    ValueChanging(element, oldValue, newValue);
                    element._AbsoluteBounds = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        internal sealed class IsExpandedPropertyHandler : DomainPropertyValueHandler<ShapeElement, bool>
        {
            public static readonly IsExpandedPropertyHandler Instance = new IsExpandedPropertyHandler();
            public override Guid DomainPropertyId { get { return IsExpandedDomainPropertyId; } }
            public override bool GetValue(ShapeElement element) { return element._IsExpanded; }

            public override void SetValue(ShapeElement element, bool newValue)
            {
                bool oldValue = element._IsExpanded;
                if (oldValue != newValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element._IsExpanded = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        #endregion

        #region Appearance (inert)

        protected virtual StyleSet ClassStyleSet { get { return null; } }
        public virtual IList<ShapeField> ShapeFields { get { return new List<ShapeField>(); } }
        public virtual IList<Decorator> Decorators { get { return new List<Decorator>(); } }
        public virtual ShapeGeometry ShapeGeometry { get { return ShapeGeometries.Rectangle; } }
        public virtual bool HasBackgroundGradient { get { return false; } }
        public virtual LinearGradientMode BackgroundGradientMode { get { return LinearGradientMode.Vertical; } }

        protected StyleSet CreateClassStyleSet()
        {
            StyleSet styleSet = new StyleSet();
            InitializeResources(styleSet);
            return styleSet;
        }

        protected IList<ShapeField> CreateShapeFields()
        {
            List<ShapeField> fields = new List<ShapeField>();
            InitializeShapeFields(fields);
            return fields;
        }

        protected IList<Decorator> CreateDecorators()
        {
            List<Decorator> decorators = new List<Decorator>();
            InitializeDecorators(ShapeFields, decorators);
            return decorators;
        }

        protected virtual void InitializeResources(StyleSet classStyleSet) { }
        protected virtual void InitializeInstanceResources() { }
        protected virtual void InitializeShapeFields(IList<ShapeField> shapeFields) { }
        protected virtual void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators) { }

        public static ShapeField FindShapeField(IList<ShapeField> shapeFields, string fieldName)
        {
            foreach (ShapeField field in shapeFields) if (field.Name == fieldName) return field;
            return null;
        }

        public static Decorator FindDecorator(IList<Decorator> decorators, string decoratorName)
        {
            foreach (Decorator decorator in decorators) if (decorator.Name == decoratorName) return decorator;
            return null;
        }

        /// <summary>
        /// A no-op in this stub, since nothing is painted; the library marks the shape for
        /// repainting in the views that show it.
        /// </summary>
        public virtual void Invalidate() { }

        /// <summary>
        /// A shape left without the element it showed after a load is reported and deleted.
        /// </summary>
        public virtual void OnOrphaned(SerializationResult serializationResult)
        {
            SerializationUtilities.AddMessage(serializationResult, null, SerializationMessageKind.Warning, "A shape without its element was removed: " + GetType().Name, 0, 0);
            Delete();
        }

        internal void ConfigureChild(ShapeElement child) { OnChildConfiguring(child, true); }

        public override void OnInitialize()
        {
            base.OnInitialize();
            InitializeInstanceResources();
        }

        public virtual void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup) { }

        #endregion

        #region Child shapes

        protected virtual bool ShouldAddShapeForElement(ModelElement element) { return true; }

        protected virtual ShapeElement CreateChildShape(ModelElement element) { return null; }

        /// <summary>
        /// Called once the child is nested in this shape and shows its element.
        /// </summary>
        protected virtual void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
        {
            CompartmentShape compartmentShape = child as CompartmentShape;
            if (compartmentShape != null) compartmentShape.InitializeFromMappingsInternal();
        }

        /// <summary>
        /// Makes the child shape of the element, nested in this shape, unless it has one here.
        /// </summary>
        internal ShapeElement FixUpChildShape(ModelElement element, bool createdDuringViewFixup)
        {
            foreach (PresentationElement existing in PresentationViewsSubject.GetPresentation(element))
            {
                ShapeElement shape = existing as ShapeElement;
                if (shape != null && shape.ParentShape == this) return shape;
            }
            if (!ShouldAddShapeForElement(element)) return null;

            ShapeElement child = CreateChildShape(element);
            if (child == null) return null;
            child.Subject = element;
            NestedChildShapes.Add(child);
            OnChildConfiguring(child, createdDuringViewFixup);
            return child;
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    [DomainObjectId("8c5e2b19-4f7a-4d36-9e81-0b3d6a9c5f24")]
    public abstract class NodeShape : ShapeElement
    {
        public static new readonly Guid DomainClassId = new Guid("8c5e2b19-4f7a-4d36-9e81-0b3d6a9c5f24");

        protected NodeShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
    }

    [DomainObjectId("1f8b3d64-7e2a-4c59-a6d0-4b9e2c7f1a83")]
    public abstract class ImageShape : NodeShape
    {
        public static new readonly Guid DomainClassId = new Guid("1f8b3d64-7e2a-4c59-a6d0-4b9e2c7f1a83");

        protected ImageShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

        protected virtual Image Image { get { return null; } }
    }

    [DomainObjectId("4a7c1e95-3b6d-4f28-8c02-7e5a9d1b3f46")]
    public abstract class SwimlaneShape : NodeShape
    {
        public static new readonly Guid DomainClassId = new Guid("4a7c1e95-3b6d-4f28-8c02-7e5a9d1b3f46");

        protected SwimlaneShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

        public virtual bool ForwardDragDropToParent { get { return false; } }
    }

    #endregion

    #region Compartments

    public class CompartmentDescription
    {
        public CompartmentDescription(string name, string title) { Name = name; Title = title; }
        public string Name { get; private set; }
        public string Title { get; private set; }
    }

    public class ElementListCompartmentDescription : CompartmentDescription
    {
        public ElementListCompartmentDescription(string name, string title, Color titleFillColor, bool allowCustomTitleFillColor,
            Color compartmentFillColor, bool allowCustomCompartmentFillColor, FontSettings titleFontSettings, FontSettings itemFontSettings, bool isDefaultCollapsed)
            : base(name, title) { }
    }

    public delegate IList ElementListGetter(ModelElement rootElement);

    public delegate Image ImageGetter(ModelElement element);

    public abstract class CompartmentMapping
    {
        protected CompartmentMapping(string compartmentId) { CompartmentId = compartmentId; }
        public string CompartmentId { get; private set; }
        public abstract void InitializeCompartmentShape(CompartmentShape shape);
    }

    /// <summary>
    /// Fills a list compartment with the elements its getter gives for the shape's element, each
    /// shown by the value of its display property.
    /// </summary>
    public class ElementListCompartmentMapping : CompartmentMapping
    {
        private Guid _DisplayPropertyId;
        private ElementListGetter _Getter;

        public ElementListCompartmentMapping(string compartmentId, Guid displayPropertyId, Guid domainClassId, ElementListGetter elementListGetter)
            : base(compartmentId)
        {
            _DisplayPropertyId = displayPropertyId;
            _Getter = elementListGetter;
        }

        /// <summary>
        /// The display-name getter, image getter and element filter are ignored in this stub, and
        /// domainClassId is ignored by both constructors. Items are listed unfiltered and titled
        /// only by the display property. The library uses these getters to name, picture and filter
        /// the listed elements.
        /// </summary>
        public ElementListCompartmentMapping(string compartmentId, Guid displayPropertyId, Guid domainClassId, ElementListGetter elementListGetter,
            Delegate displayNameGetter, Delegate imageGetter, Delegate elementFilter)
            : this(compartmentId, displayPropertyId, domainClassId, elementListGetter)
        {
        }

        public ImageGetter ImageGetter { get; set; }

        public override void InitializeCompartmentShape(CompartmentShape shape)
        {
            ElementListCompartment compartment = shape.FindCompartment(CompartmentId) as ElementListCompartment;
            if (compartment == null) return;
            compartment.Items.Clear();
            compartment.ItemTexts.Clear();
            foreach (ModelElement element in _Getter(shape.ModelElement))
            {
                compartment.Items.Add(element);
                compartment.ItemTexts.Add(Convert.ToString(element.Store.DomainDataDirectory.GetDomainProperty(_DisplayPropertyId).GetValue(element)));
            }
        }
    }

    [DomainObjectId("6d9f3a28-1c5b-4e47-b8a3-2f0c7e5a9d61")]
    public class Compartment : NodeShape
    {
        public static new readonly Guid DomainClassId = new Guid("6d9f3a28-1c5b-4e47-b8a3-2f0c7e5a9d61");
        public Compartment(Partition partition, params PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
        public string CompartmentName { get; internal set; }
    }

    /// <summary>
    /// A compartment that lists elements; Items and ItemTexts say what it shows.
    /// </summary>
    [DomainObjectId("9a2e6c41-8d3f-4b75-a1c9-5e7b0d4f2a38")]
    public class ElementListCompartment : Compartment
    {
        public static new readonly Guid DomainClassId = new Guid("9a2e6c41-8d3f-4b75-a1c9-5e7b0d4f2a38");
        private List<ModelElement> _Items = new List<ModelElement>();
        private List<string> _ItemTexts = new List<string>();

        public ElementListCompartment(Partition partition, params PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

        public IList<ModelElement> Items { get { return _Items; } }
        public IList<string> ItemTexts { get { return _ItemTexts; } }
    }

    [DomainObjectId("2c7b4e93-6a1f-4d58-9e26-8b3d1f5c7a04")]
    public abstract class CompartmentShape : NodeShape
    {
        public static new readonly Guid DomainClassId = new Guid("2c7b4e93-6a1f-4d58-9e26-8b3d1f5c7a04");

        protected CompartmentShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

        public virtual bool IsSingleCompartmentHeaderVisible { get { return false; } }

        public virtual CompartmentDescription[] GetCompartmentDescriptions() { return new CompartmentDescription[0]; }

        protected virtual CompartmentMapping[] GetCompartmentMappings(Type melType) { return new CompartmentMapping[0]; }

        public CompartmentMapping[] GetCompartmentMappings()
        {
            return ModelElement != null ? GetCompartmentMappings(ModelElement.GetType()) : new CompartmentMapping[0];
        }

        public Compartment FindCompartment(string name)
        {
            foreach (ShapeElement child in NestedChildShapes)
            {
                Compartment compartment = child as Compartment;
                if (compartment != null && compartment.CompartmentName == name) return compartment;
            }
            return null;
        }

        /// <summary>
        /// Makes a compartment for each description that has none yet, then fills them.
        /// </summary>
        protected virtual void InitializeFromMappings()
        {
            foreach (CompartmentDescription description in GetCompartmentDescriptions())
            {
                if (FindCompartment(description.Name) == null)
                {
                    ElementListCompartment compartment = new ElementListCompartment(Partition);
                    compartment.CompartmentName = description.Name;
                    NestedChildShapes.Add(compartment);
                }
            }
            foreach (CompartmentMapping mapping in GetCompartmentMappings())
            {
                mapping.InitializeCompartmentShape(this);
            }
        }

        internal void InitializeFromMappingsInternal() { InitializeFromMappings(); }
    }

    #endregion

    #region Connectors

    [DomainObjectId("5b1e8d37-2f6a-4c94-a7d3-9c0e4b6f1a82")]
    public abstract class LinkShape : ShapeElement
    {
        public static new readonly Guid DomainClassId = new Guid("5b1e8d37-2f6a-4c94-a7d3-9c0e4b6f1a82");

        protected LinkShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

        public NodeShape FromShape { get; set; }
        public NodeShape ToShape { get; set; }

        protected virtual VGRoutingStyle DefaultRoutingStyle { get { return VGRoutingStyle.VGRouteRectilinear; } }

        /// <summary>
        /// This stub only records the two shapes in plain properties, with no store links and no
        /// route; the library's Connect links the connector to both node shapes in the store, and
        /// its ends come from those links.
        /// </summary>
        public void Connect(NodeShape fromShape, NodeShape toShape)
        {
            FromShape = fromShape;
            ToShape = toShape;
        }

        /// <summary>
        /// This stub ignores its arguments and does nothing; the library sets the arrow or diamond
        /// drawn at each end of the connector and repaints it if invalidate is true.
        /// </summary>
        protected void SetDecorators(LinkDecorator? sourceDecorator, LinkDecorator? targetDecorator, bool invalidate) { }
    }

    [DomainObjectId("7d3a9f62-4e1b-4c87-b5d0-1a6c8e3f9b24")]
    public abstract class BinaryLinkShape : LinkShape
    {
        public static new readonly Guid DomainClassId = new Guid("7d3a9f62-4e1b-4c87-b5d0-1a6c8e3f9b24");

        protected BinaryLinkShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
    }

    #endregion

    #region Diagram

    [DomainObjectId("0e4c8b27-5d9a-4f31-8b6e-3c7a1d9f5e82")]
    public abstract class Diagram : NodeShape
    {
        public static new readonly Guid DomainClassId = new Guid("0e4c8b27-5d9a-4f31-8b6e-3c7a1d9f5e82");

        protected Diagram(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }


        public virtual ICollection TargetToolboxItemFilterAttributes { get { return new ToolboxItemFilterAttribute[0]; } }
        public virtual bool ShouldAutoPlaceChildShapes { get { return false; } }
        /// <summary>
        /// Always null in this stub; the library returns the view in which the diagram is currently
        /// active, and null only when there is none.
        /// </summary>
        public DiagramView ActiveDiagramView { get { return null; } }

        public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs) { }

        /// <summary>
        /// This stub leaves hitTestInfo untouched, so HitDiagramItem keeps whatever it held; the
        /// library fills it with the diagram item under the point.
        /// </summary>
        public void DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo) { }

        public void IterateShapes(IShapeIterator iterator)
        {
            Iterate(this, iterator);
        }

        private static void Iterate(ShapeElement parent, IShapeIterator iterator)
        {
            foreach (ShapeElement child in parent.NestedChildShapes)
            {
                iterator.OnShape(child);
                Iterate(child, iterator);
            }
        }

        /// <summary>
        /// A shape is orphaned when it shows no element, but for the compartments of a shape.
        /// </summary>
        public bool IsOrphaned(ShapeElement shape)
        {
            return !(shape is Compartment) && (shape.ModelElement == null || shape.ModelElement.IsDeleted);
        }

        /// <summary>
        /// After a load: with its model, the diagram makes the shapes its elements and links lack,
        /// then configures every shape, connecting connectors and filling compartments.
        /// </summary>
        public virtual void PostDeserialization(bool hasModel)
        {
            if (!hasModel || ModelElement == null) return;

            List<ModelElement> elements = new List<ModelElement>(ModelElement.GetEmbeddedElements());
            foreach (ModelElement element in elements) FixUpChildShape(element, true);
            foreach (ModelElement element in elements)
            {
                foreach (ElementLink link in element.GetAllLinks())
                {
                    DomainRelationshipInfo relationship = (DomainRelationshipInfo)link.GetDomainClass();
                    if (!relationship.IsEmbedding && HasShape(link.LinkedElements[0]) && HasShape(link.LinkedElements[1])) FixUpChildShape(link, true);
                }
            }
            foreach (ShapeElement child in new List<ShapeElement>(NestedChildShapes)) ConfigureChild(child);
        }

        private bool HasShape(ModelElement element)
        {
            if (element == null) return false;
            foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(element))
            {
                ShapeElement shape = presentation as ShapeElement;
                if (shape != null && shape.ParentShape == this) return true;
            }
            return false;
        }

        /// <summary>
        /// Makes, on every diagram showing the parent element, the shape of the child element.
        /// </summary>
        public static void FixUpDiagram(ModelElement existingParent, ModelElement newChild)
        {
            foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(existingParent))
            {
                ShapeElement parentShape = presentation as ShapeElement;
                if (parentShape != null) parentShape.FixUpChildShape(newChild, false);
            }
        }
    }

    #endregion

    #region Views, mouse actions and connect actions (no view)

    public class DiagramView
    {
        /// <summary>
        /// Always null in this stub, and the filter check below always answers false; the library
        /// gives the view's toolbox and checks the selected toolbox item against the filter string.
        /// </summary>
        public DiagramToolbox Toolbox { get { return null; } }
        public bool SelectedToolboxItemSupportsFilterString(string filterString) { return false; }
    }

    public class DiagramToolbox
    {
        public void SelectedToolboxItemUsed() { }
    }

    public class DiagramClientView
    {
        public MouseAction ActiveMouseAction { get; set; }
    }

    public class DiagramEventArgs : EventArgs { }

    public class DiagramPointEventArgs : DiagramEventArgs
    {
        public DiagramClientView DiagramClientView { get; set; }
        public PointD MousePosition { get; set; }
    }

    public class PaintFeedbackArgs { }

    public class DiagramItem
    {
        public ShapeElement Shape { get; set; }
    }

    public class DiagramHitTestInfo
    {
        public DiagramHitTestInfo(DiagramClientView view) { }
        public DiagramItem HitDiagramItem { get; set; }
    }

    public abstract class MouseAction : IDisposable
    {
        public delegate void MouseActionDeactivatedEventHandler(object sender, DiagramEventArgs e);
        public event MouseActionDeactivatedEventHandler MouseActionDeactivated;

        protected MouseAction(Diagram diagram) { Diagram = diagram; }
        public Diagram Diagram { get; private set; }

        public virtual Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition) { return currentCursor; }

        protected void OnMouseActionDeactivated()
        {
            if (MouseActionDeactivated != null) MouseActionDeactivated(this, new DiagramEventArgs());
        }

        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }

    public class ConnectAction : MouseAction
    {
        public ConnectAction(Diagram diagram, bool requiresSelection) : base(diagram) { }

        public ShapeElement MouseDownHitShape { get; set; }

        protected virtual ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement) { return new ConnectionType[0]; }

        /// <summary>
        /// The connection types of the pair, as a drag from one shape to the other asks for them.
        /// </summary>
        public ConnectionType[] GetConnectionTypesFor(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            return GetConnectionTypes(sourceShapeElement, targetShapeElement);
        }
    }

    public abstract class ConnectionType
    {
        public virtual bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement) { return true; }

        public virtual bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
        {
            return IsValidSourceAndTarget(sourceShapeElement, targetShapeElement);
        }

        public virtual void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs) { }

        public virtual string GetWarningMessage(ShapeElement sourceShapeElement, ShapeElement targetShapeElement) { return null; }
    }

    #endregion

    #region Domain model and closures

    /// <summary>
    /// The core design surface: presentation elements, shapes, connectors and diagrams.
    /// </summary>
    public class CoreDesignSurfaceDomainModel : DomainModel
    {
        public static readonly Guid DomainModelId = new Guid("f1a2e3d4-5c6b-4a79-8e01-2d3c4b5a6f78");

        public CoreDesignSurfaceDomainModel(Store store) : base(store, DomainModelId) { }

        protected override Type[] GetGeneratedDomainModelTypes()
        {
            return new[]
            {
                typeof(PresentationElement), typeof(ShapeElement), typeof(NodeShape), typeof(ImageShape), typeof(SwimlaneShape),
                typeof(Compartment), typeof(ElementListCompartment), typeof(CompartmentShape), typeof(LinkShape), typeof(BinaryLinkShape),
                typeof(Diagram), typeof(PresentationViewsSubject), typeof(ParentShapeContainsNestedChildShapes)
            };
        }

        protected override DomainMemberInfo[] GetGeneratedDomainProperties()
        {
            return new[]
            {
                new DomainMemberInfo(typeof(ShapeElement), "AbsoluteBounds", ShapeElement.AbsoluteBoundsDomainPropertyId, typeof(ShapeElement.AbsoluteBoundsPropertyHandler)),
                new DomainMemberInfo(typeof(ShapeElement), "IsExpanded", ShapeElement.IsExpandedDomainPropertyId, typeof(ShapeElement.IsExpandedPropertyHandler))
            };
        }

        protected override DomainRolePlayerInfo[] GetGeneratedDomainRoles()
        {
            return new[]
            {
                new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Subject", PresentationViewsSubject.SubjectDomainRoleId),
                new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Presentation", PresentationViewsSubject.PresentationDomainRoleId),
                new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "ParentShape", ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId),
                new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "NestedChildShapes", ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId)
            };
        }
    }

    public class CoreDesignSurfaceCopyClosure : IElementVisitorFilter
    {
        public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship) { return VisitorFilterResult.DoNotVisit; }
        public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer) { return VisitorFilterResult.DoNotVisit; }
    }

    public class CoreDesignSurfaceDeleteClosure : CoreDesignSurfaceCopyClosure { }

    public interface IShapeIterator
    {
        void OnShape(ShapeElement shape);
    }

    #endregion
}

namespace Microsoft.VisualStudio.Modeling.Diagrams.GraphObject
{
    public enum VGRoutingStyle { VGRouteStraight, VGRouteRectilinear, VGRouteNone }
}

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public static class ImageHelper
    {
        /// <summary>
        /// The image a resource holds, or null.
        /// </summary>
        public static Image GetImage(object resource)
        {
            return resource as Image;
        }
    }
}
