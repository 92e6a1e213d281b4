using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Windows.Forms;

namespace Elremex.Sdml
{
	/// <summary>
	/// DomainEntityShape represents EntityDesigner item.
	/// CompartmentShape is the base class for shapes that have a title and one or more compartments within the border.
	/// If there are no compartments, the shape is a simple box with a title.
	/// A CompartmentShape keeps its list of compartments up to date, hiding all compartments that have no contents
	/// when the box is collapsed and reappearing automatically when it is expanded.
	/// When a CompartmentShape is expanded, it resizes itself as needed.
	/// </summary>
	[CLSCompliant(true)]
	[DisplayNameResource("Elremex.Sdml.DomainEntityShape.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Elremex.Sdml.DomainEntityShape.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("bc0ddd0d-7932-4620-af06-e3fd5a0116a6")]
	public class DomainEntityShape : CompartmentShape
	{
		#region Constructor, domain properties
		/// <summary>
		/// DomainClass Id for DomainEntityShape.
		/// </summary>
		public new static readonly Guid DomainClassId = new Guid(0xbc0ddd0d, 0x7932, 0x4620, 0xaf, 0x06, 0xe3, 0xfd, 0x5a, 0x01, 0x16, 0xa6);

		/// <summary>
		/// Constructor is called through XmlSerializationHelper when shape is deserialized from .dsl file.
		/// </summary>
		public DomainEntityShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor is called through XmlSerializationHelper when shape is deserialized from .dsl file.
		/// </summary>
		public DomainEntityShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		// Styles
		#region Styles
		/// <summary>
		/// This is where style settings, which define fonts and colors for the shape, are stored.
		/// </summary>
		private static StyleSet classStyleSet;

		/// <summary>
		/// This virtual property allows getting style settings from a shape. 
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		/// <summary>
		/// This method is called once when the shape is initialized. 
		/// It is for one-time initialization for style settings and events only.
		/// </summary>
		/// <param name="classStyleSet">StyleSet of the shape</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);

			// Shape outline
			PenSettings shapeOutlinePen = new PenSettings();
			// The width is in diagram units (inches), so 0.01 is a hairline outline.
			shapeOutlinePen.Width = 0.01f;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, shapeOutlinePen);

			// Background
			BrushSettings backgroundBrush = new BrushSettings();
			backgroundBrush.Color = Color.FromArgb(0xFF, 0xD3, 0xDC, 0xEF);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, backgroundBrush);

			// Titles
			FontSettings boldFont = new FontSettings();
			boldFont.Style = FontStyle.Bold;
			// The size is in inches: 0.11111111 equals 8/72, which is 8 points, matching the
			// "ShapeTextBold8" id.
			boldFont.Size = 0.11111111f;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, boldFont);

			FontSettings normalFont = new FontSettings();
			normalFont.Style = FontStyle.Regular;
			// 7/72 inch gives 7 points, matching the "ShapeTextRegular7" id.
			normalFont.Size = 7 / 72f;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular7"), DiagramFonts.ShapeText, normalFont);
		}

		/// <summary>
		/// Enables gradient filling for a shape. By default, gradient filling is not enabled.
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the direction of gradient filling, if any. The BackgroundGradientMode is the LinearGradientMode of the 
		/// BackgroundBrush. If the gradient is radial, this property defines the direction across the shape where the inner 
		/// color exists: the inner color is along a line bisecting this angle. With BackgroundGradientMode.Vertical, for 
		/// example, the gradient is radial around a vertical line through the centre of the shape, and the non-background 
		/// color at the left of the shape blends into the background color towards the right of the shape over a horizontal 
		/// width of twice the distance from the centre to the left edge.
		/// </summary>
		public override LinearGradientMode BackgroundGradientMode
		{
			get { return LinearGradientMode.Horizontal; }
		}
		#endregion

		#region Shape and Shape Fields
		/// <summary>
		/// Specifies one of the predefined system shape geometries by name.
		/// </summary>
		public override ShapeGeometry ShapeGeometry
		{
			get
			{
				return ShapeGeometries.RoundedRectangle;
			}
		}

		/// <summary>
		/// This static property stores default shape fields (Name, ExpandCollapse, Icon, Inheritance)
		/// </summary>
		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// This overridden property returns shape fields of the shape
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// This method is called once when the shape is initialized. 
		/// It lets you add shape fields to the list.
		/// </summary>
		/// <param name="shapeFields">List of shape fields where you can add new fields</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			// Title
			{
				TextField titleField = new TextField("Name");  // For Name property of DomainEntity shape.
				titleField.DefaultText = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("DomainEntityShapeNameDefaultText");
				titleField.DefaultFocusable = true;
				titleField.DefaultAutoSize = true;
				titleField.AnchoringBehavior.MinimumHeightInLines = 1;
				titleField.AnchoringBehavior.MinimumWidthInCharacters = 1;
				titleField.DefaultAccessibleState = AccessibleStates.Invisible;
				// The font id must match a name registered with AddFont in InitializeResources, or
				// the field cannot resolve it.
				titleField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
				shapeFields.Add(titleField);
			}

			// ChevronButton, used in building size fields, hides/show entire compartment
			{
				ChevronButtonField elementListField = new ChevronButtonField("ExpandCollapse");
				elementListField.DefaultSelectable = false;    // Field is not selectable.
				elementListField.DefaultFocusable = false;     // Field can exist only one per shape. It is unique, and shouldn't get focuable.
				shapeFields.Add(elementListField);
			}

			// Icon
			ImageField iconField = new ImageField("Icon");
			iconField.DefaultImage = ImageHelper.GetImage(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetObject("DomainEntityShapeIconDefaultImage"));
			shapeFields.Add(iconField);

			// Inheritance
			{
				TextField titleField = new TextField("Inheritance");
				titleField.DefaultText = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("DomainEntityShapeInheritanceDefaultText");
				titleField.DefaultFocusable = true;
				titleField.DefaultAutoSize = true;
				titleField.AnchoringBehavior.MinimumHeightInLines = 1;
				titleField.AnchoringBehavior.MinimumWidthInCharacters = 1;
				titleField.DefaultAccessibleState = AccessibleStates.Invisible;
				titleField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular7");
				shapeFields.Add(titleField);
			}
		}
		#endregion

		#region Decorators
		/// <summary>
		/// Storage for shape decorators
		/// </summary>
		private static IList<Decorator> decorators;

		/// <summary>
		/// Raised when all Decorators are created and all required host shapes are added to the corresponding shape.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Overrided property that returns all shape decorators
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// Decorators, shape fields, compartment data and styles are static, so they
					// are built once and shared by all instances. The null checks are not locked,
					// so two threads reaching them at once could both build the list.
					decorators = CreateDecorators();
					// The event is raised only once per AppDomain, when the static list is first
					// built, and its sender is whichever shape asked first.
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// This method is called once when the shape is initialized.
		/// It lets you add decorators for the shape fields.
		/// </summary>
		/// <param name="shapeFields">List of shape fields of the shape</param>
		/// <param name="decorators">List of decorators where you can add new decorators</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			// Title
			ShapeField titleField = FindShapeField(shapeFields, "Name");
			// The title is offset 0.22 to the right so it clears the icon, which sits at the same
			// top-left corner.
			Decorator titleDecorator = new ShapeDecorator(titleField, ShapeDecoratorPosition.InnerTopLeft, new PointD(0.22, 0));
			decorators.Add(titleDecorator);

			// ChevronButton
			ShapeField expandCollapseField = FindShapeField(shapeFields, "ExpandCollapse");
			// The cast requires the "ExpandCollapse" field to be a ToggleButtonField; the
			// ChevronButtonField added in InitializeShapeFields is one.
			Decorator expandCollapseDecorator = new ExpandCollapseDecorator(Store, (ToggleButtonField)expandCollapseField, ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
			decorators.Add(expandCollapseDecorator);

			// Icon
			ShapeField iconField = FindShapeField(shapeFields, "Icon");
			Decorator iconDecorator = new ShapeDecorator(iconField, ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
			decorators.Add(iconDecorator);

			// Inheritance
			ShapeField inheritanceField = FindShapeField(shapeFields, "Inheritance");
			// The inheritance text sits 0.12 below the title line, at a similar indent past the
			// icon, forming a second header line.
			Decorator inheritanceDecorator = new ShapeDecorator(inheritanceField, ShapeDecoratorPosition.InnerTopLeft, new PointD(0.25, 0.12));
			decorators.Add(inheritanceDecorator);
		}

		/// <summary>
		/// This is a helper method used by Code Generation to find a decorator by name. 
		/// </summary>
		public static Decorator FindDomainEntityShapeDecorator(string decoratorName)
		{
			if (decorators == null)
			{
				// This returns null until some shape has read Decorators, because only that getter
				// fills the static list.
				return null;
			}

			return FindDecorator(decorators, decoratorName);
		}
		#endregion

		/// <summary>
		/// Called at startup.
		/// Configure host shapes here. They will have been instatiated by the Decorators, 
		/// and their position and size specified as attributes. 
		/// However, we can add some behavior to the host shape here.
		/// </summary>
		public override void OnInitialize()
		{
			// Init shapes
			base.OnInitialize();

			// If your Decorators require hosts, configure the hosts here.
			foreach (Decorator d in Decorators)
			{
				if (d.RequiresHost)
				{
					d.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Specifies the starting size for the shape.
		/// At the time that this property is called, the shape is associated with its element and has its initial set of fields.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Width 1.5 and height 0.3 are in inches; the height covers the two header lines,
				// and the compartment grows the shape when it is expanded.
				return new SizeD(1.5, 0.3);
			}
		}

		/// <summary>
		/// Called after fixing the shape bounds and positions of any nested child shapes, such as decorators.
		/// </summary>
		/// <param name="fixupState">the FixupState of this Shape</param>
		/// <param name="iteration">the iteration for fixups, starting at 0</param>
		/// <param name="createdDuringViewFixup">whether the Shape was created during a View fixup</param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Hosts are repositioned only on the first fixup pass; later iterations leave the host
			// shapes where they are.
			if (iteration == 0)
			{
				foreach (Decorator d in Decorators)
				{
					if (d.RequiresHost)
					{
						d.RepositionHostShape(d.GetHostShape(this));
					}
				}
			}
		}

		#region CompartmentShape
		/// <summary>
		/// Gets a value indicating whether the shape header will be drawn if no compartments are visible.
		/// </summary>
		public override bool IsSingleCompartmentHeaderVisible
		{
			get
			{
				// The header stays drawn even when no compartment is visible, so a collapsed shape
				// still shows name and inheritance.
				return true;
			}
		}

		/// <summary>
		/// Descriptions of the compartments drawn in this shape.
		/// </summary>
		private static CompartmentDescription[] compartmentDescriptions;

		/// <summary>
		/// Gets the compartment descriptions.
		/// </summary>
		/// <returns>The descriptions of the compartments drawn in this shape. The length of the returned array must
		/// match the length of the shape's GetCompartmentMappings array</returns>
		public override CompartmentDescription[] GetCompartmentDescriptions()
		{
			if (compartmentDescriptions == null)
			{
				CompartmentDescription[] baseDescriptions = base.GetCompartmentDescriptions();
				int len = 0;
				if (baseDescriptions != null)
					len = baseDescriptions.Length;
				// The array length is base count plus one, matching the mapping array built in
				// GetCompartmentMappings; the two must stay the same length and order.
				compartmentDescriptions = new ElementListCompartmentDescription[len + 1];
				if (baseDescriptions != null)
					baseDescriptions.CopyTo(compartmentDescriptions, 0);

				string title = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("DomainEntityShapeAttributesCompartmentTitle");
				// Argument order follows ElementListCompartmentDescription: id, title, title fill
				// colour, then compartment fill colour. The id must match the one used in the
				// mapping.
				ElementListCompartmentDescription compartment = new ElementListCompartmentDescription("AttributesCompartment", title, Color.FromArgb(0xff, 0xeb, 0xeb, 0xeb), false, Color.FromKnownColor(KnownColor.White), false, null, null, false);
				compartmentDescriptions[len] = compartment;
			}
			return compartmentDescriptions;
		}

		/// <summary>
		/// mapping between classes and compartments shown in the classes' shapes
		/// </summary>
		private static Dictionary<Type, CompartmentMapping[]> compartmentMappings;

		/// <summary>
		/// Gets an array describing the lists of elements displayed as compartments within a particular shape.
		/// </summary>
		/// <param name="melType">The shape for which to return the array of element lists</param>
		/// <returns>An array of ElementListCompartmentMapping instances, or null if this shape displays no element lists</returns>
		protected override CompartmentMapping[] GetCompartmentMappings(Type melType)
		{
			if (null == melType)
			{
				throw new ArgumentNullException("melType");
			}

			// Build the map on the fly, including inherited compartments
			if (compartmentMappings == null)
			{
				compartmentMappings = new Dictionary<Type, CompartmentMapping[]>();
				// The base mappings are fetched for DomainEntity whatever melType is, because the
				// table is built once and keyed only by that type.
				CompartmentMapping[] baseMappings = base.GetCompartmentMappings(typeof(global::Elremex.Sdml.DomainEntity));
				int compartmentIndex = 0;
				if (baseMappings != null)
					compartmentIndex = baseMappings.Length;
				// The attributes compartment always takes the last slot, after any inherited
				// mappings; with no base mappings it is at index 0.
				CompartmentMapping[] mappings = new CompartmentMapping[compartmentIndex + 1];
				if (baseMappings != null) baseMappings.CopyTo(mappings, 0);

				mappings[compartmentIndex] = new ElementListCompartmentMapping("AttributesCompartment", global::Elremex.Sdml.EntityAttribute.NameAndTypeDomainPropertyId, global::Elremex.Sdml.EntityAttribute.DomainClassId, new ElementListGetter(GetElementsFromDomainEntityForAttributesCompartment), null, null, null);
				compartmentMappings.Add(typeof(global::Elremex.Sdml.DomainEntity), mappings);
			}
			CompartmentMapping[] compartments;
			if (compartmentMappings.TryGetValue(melType, out compartments))
			{
				return compartments;
			}

			// With no exact entry, the most derived registered type that melType can be assigned
			// to wins: a candidate replaces the current best only when it derives from it.
			Type bestDiagram = null;
			foreach (Type diagramType in compartmentMappings.Keys)
			{
				if (diagramType.IsAssignableFrom(melType))
				{
					if ((bestDiagram == null) || bestDiagram.IsAssignableFrom(diagramType))
					{
						bestDiagram = diagramType;
					}
				}
			}
			if (bestDiagram != null)
			{
				return compartmentMappings[bestDiagram];
			}
			// An unrelated type gets an empty array, not null, so callers can iterate the result
			// without a check.
			return new CompartmentMapping[] { };
		}
		#endregion

		internal static System.Collections.IList GetElementsFromDomainEntityForAttributesCompartment(ModelElement element)
		{
			global::Elremex.Sdml.DomainEntity entity = (global::Elremex.Sdml.DomainEntity)element;
			Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Elremex.Sdml.EntityAttribute> attributes = entity.Attributes;
			return attributes;
		}

		protected override void InitializeFromMappings()
		{
			base.InitializeFromMappings();
			// The image getter is set only when the concrete shape type has no entry of its own in
			// the mapping table, so a type that registers its own mappings keeps its own image
			// getter.
			if (!compartmentMappings.ContainsKey(GetType()))
			{
				// The attributes mapping is found by its compartment id, which must match the
				// "AttributesCompartment" string used in GetCompartmentMappings and
				// GetCompartmentDescriptions.
				CompartmentMapping attributesCompartmentMapping = Array.Find(GetCompartmentMappings(), delegate(CompartmentMapping mapping)
				{
					ElementListCompartmentMapping elementListCompartmentMapping = mapping as ElementListCompartmentMapping;
					return elementListCompartmentMapping != null && elementListCompartmentMapping.CompartmentId == ("AttributesCompartment");
				});
				if (attributesCompartmentMapping != null)
				{
					ElementListCompartmentMapping mapping = (ElementListCompartmentMapping)attributesCompartmentMapping;
					// The mapping instance comes from the shared static table, so assigning the
					// getter here changes it for every shape that uses that array, and it is bound
					// to the instance running this method.
					mapping.ImageGetter = _AttributesCompartmentImageProvider;
				}
			}
		}

		private Image _AttributesCompartmentImageProvider(ModelElement element)
		{
			const string AttributeResourceName = "Elremex.Sdml.Resources.EntityAttribute.bmp";
			const string AttributeUniqueResourceName = "Elremex.Sdml.Resources.EntityAttributeUniqueOverlay.bmp";
			const string AttributeNotNullResourceName = "Elremex.Sdml.Resources.EntityAttributeNotNullOverlay.bmp";

			//Get default image for EntityAttribute
			global::System.IO.Stream imageStream = global::System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(AttributeResourceName);
			Image image = Image.FromStream(imageStream);
			//Create in memory canvas
			Bitmap canvas = new Bitmap(image.Width, image.Height);
			//Create graphics object to draw into memory canvas; the base image and its stream go
			//with it, once drawn
			using (imageStream)
			using (image)
			using (Graphics gr = Graphics.FromImage(canvas))
			{
				//Draw default image on canvas
				gr.DrawImage(image, Point.Empty);

				EntityAttribute attribute = element as EntityAttribute;
				if (attribute != null)
				{
					//Draw Key overlay over default image for unique attribute
					if (attribute.Unique)
					using (global::System.IO.Stream overlayStream = global::System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(AttributeUniqueResourceName))
					using (Bitmap overlay = (Bitmap)Image.FromStream(overlayStream))
					{
						// MakeTransparent with no argument treats the colour of the bitmap's
						// bottom-left pixel as transparent, so the overlay's background must be
						// that one colour for the base icon to show through.
						overlay.MakeTransparent();
						// Overlays are drawn at the origin without scaling, so each overlay bitmap
						// is expected to share the base icon's size and layout.
						gr.DrawImage(overlay, Point.Empty);
					}

					//Draw * overlay over default image for attribute with non-null value
					if (!attribute.AllowNull)
					using (global::System.IO.Stream overlayStream = global::System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(AttributeNotNullResourceName))
					using (Bitmap overlay = (Bitmap)Image.FromStream(overlayStream))
					{
						overlay.MakeTransparent();
						gr.DrawImage(overlay, Point.Empty);
					}
				}
			}
			//Return the canvas containing the necessed image
			return canvas;
		}
	}
}
