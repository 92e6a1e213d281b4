namespace Elremex.Sdml{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The domain enum shape.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Elremex.Sdml.DomainEnumShape.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Elremex.Sdml.DomainEnumShape.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("6baaea3d-74c9-4bd9-8414-79d547ab0a3c")]
	[CLSCompliant(true)]
	public class DomainEnumShape : Microsoft.VisualStudio.Modeling.Diagrams.CompartmentShape
	{
		/// <summary>
		/// The the Class Style Set
		/// </summary>
		private static Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		/// The compartment descriptions.
		/// </summary>
		private static Microsoft.VisualStudio.Modeling.Diagrams.CompartmentDescription[] compartmentDescriptions;

		/// <summary>
		/// The compartment mappings per model element type.
		/// </summary>
		private static System.Collections.Generic.Dictionary<Type, Microsoft.VisualStudio.Modeling.Diagrams.CompartmentMapping[]> compartmentMappings;

		/// <summary>
		/// Gets the class style set.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					// The style set is static, so every DomainEnumShape shares one, along with the
					// fonts and brushes added in InitializeResources.
					classStyleSet = this.CreateClassStyleSet();
				}

				return classStyleSet;
			}
		}

		/// <summary>
		/// Gets the shape fields.
		/// </summary>
		/// <value>The shape fields.</value>
		private static IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		/// <summary>
		/// Gets the shape fields.
		/// </summary>
		/// <value>The shape fields.</value>
		public override IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

		private static IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		/// <summary>
		/// Occurs when the decorators have been initialized.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Gets the decorators.
		/// </summary>
		/// <value>The decorators.</value>
		public override IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// The list is built once per class, so DecoratorsInitialized fires only for
					// the first shape that reads Decorators.
					decorators = base.CreateDecorators();
					EventHandler handler = DecoratorsInitialized;
					if (handler != null)
					{
						handler.Invoke(this, System.EventArgs.Empty);
					}
				}

				return decorators;
			}
		}

		/// <summary>
		/// Finds the domain enum shape decorator.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator.</param>
		/// <returns>Microsoft.VisualStudio.Modeling.Diagrams.Decorator.</returns>
		public static Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindDomainEnumShapeDecorator(string decoratorName)
		{
			// Returns null until some DomainEnumShape has read Decorators.
			if (decorators == null)
			{
				return null;
			}

			return Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
		}

        /// <summary>
        /// Called when the shape is initialized.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();

            // Decorators are auto-wired by ModelShape, but if any decorators
            // are decorating a shape rather than hosting other shapes, they
            // need to be manually wired to the host shape
            foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
            {
                if (decorator.RequiresHost)
                {
                    decorator.ConfigureHostShape(this);
                }
            }
        }
        /// <summary>
        /// Gets the default size.
        /// </summary>
        /// <value>The default size.</value>
        public override Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// The default size is 1.5 wide by 0.3 high in diagram units.
				return new Microsoft.VisualStudio.Modeling.Diagrams.SizeD((double)1.5, (double)0.3);
			}
		}

		/// <summary>
		/// Initializes the resources.
		/// </summary>
		/// <param name="classStyleSet">The class style set.</param>
		protected override void InitializeResources( Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet )
		{
			base.InitializeResources(classStyleSet);

			Microsoft.VisualStudio.Modeling.Diagrams.PenSettings outlinePen = new Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
			// Only the outline width is overridden here; no outline colour is set.
			outlinePen.Width = (float)0.01;
			classStyleSet.OverridePen(Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ShapeOutline, outlinePen);

			Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings backgroundBrush = new Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			backgroundBrush.Color = System.Drawing.Color.FromArgb(	255, 211, 239, 220);
			classStyleSet.OverrideBrush(Microsoft.VisualStudio.Modeling.Diagrams.DiagramBrushes.ShapeBackground, backgroundBrush);

			Microsoft.VisualStudio.Modeling.Diagrams.FontSettings boldFont = new Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			boldFont.Style = System.Drawing.FontStyle.Bold;
			// The size is given in diagram units: 8 / 72F is about 0.111, an 8-point font. The F
			// suffix keeps the division in floating point; 8 / 72 in integers would be 0.
			boldFont.Size = 8 / 72F;
			// The id "ShapeTextBold8" must match the DefaultFontId given to the name field in
			// InitializeShapeFields, or the name is not drawn with this bold font.
			classStyleSet.AddFont(new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextBold8"), Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, boldFont);

		}

		/// <summary>
		/// Whether or not the background color is a gradient brush
		/// </summary>
		/// <value>The has background gradient.</value>
		public override bool HasBackgroundGradient
		{
			get
			{
				return true;
			}
		}

        /// <summary>
        /// The background gradient mode
        /// </summary>
        /// <value>The background gradient mode.</value>
        public override System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode
		{
			get
			{
				// The background gradient runs horizontally across the shape.
				return System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			}
		}

        /// <summary>
        /// 
        ///  Initialize the map of shape fields provided for this shape type.
        /// </summary>
        /// <param name="shapeFields">The shape fields.</param>
        protected override void InitializeShapeFields(
			IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			Microsoft.VisualStudio.Modeling.Diagrams.TextField nameField =
				new Microsoft.VisualStudio.Modeling.Diagrams.TextField("Name");
			nameField.DefaultText = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("DomainEnumShapeNameDefaultText");
			nameField.DefaultFocusable = true;
			nameField.DefaultAutoSize = true;
			nameField.AnchoringBehavior.MinimumHeightInLines = (double)1;
			nameField.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			nameField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			// This refers to the bold font registered under the same id in InitializeResources.
			nameField.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(nameField);
			// The chevron can be neither selected nor focused, so it never takes selection or
			// keyboard focus from the shape.
			Microsoft.VisualStudio.Modeling.Diagrams.ChevronButtonField expandCollapseField =
				new Microsoft.VisualStudio.Modeling.Diagrams.ChevronButtonField("ExpandCollapse");
			expandCollapseField.DefaultSelectable = false;
			expandCollapseField.DefaultFocusable = false;
			shapeFields.Add(expandCollapseField);
			Microsoft.VisualStudio.Modeling.Diagrams.ImageField iconField =
				new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Icon");
			iconField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetObject("DomainEnumShapeIconDefaultImage"));
			shapeFields.Add(iconField);
		}

		/// <summary>
		/// 
		///  Initialize the map of decorators provided for this shape type.
		/// </summary>
		/// <param name="shapeFields">The shape fields.</param>
		/// <param name="decorators">The decorators.</param>
		protected override void InitializeDecorators(
			IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields,
			IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
        {
            base.InitializeDecorators(shapeFields, decorators);

            // Shape decorators
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeField nameField =
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Name");
            
			
			// The name sits at the top centre, the chevron at the top right and the icon at the
			// top left, none of them offset.
			Microsoft.VisualStudio.Modeling.Diagrams.Decorator nameDecorator =
				new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(nameField, Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopCenter, Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(nameDecorator);
			Microsoft.VisualStudio.Modeling.Diagrams.ShapeField expandCollapseField =
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "ExpandCollapse");
			Microsoft.VisualStudio.Modeling.Diagrams.Decorator expandCollapseDecorator =
				new Microsoft.VisualStudio.Modeling.Diagrams.ExpandCollapseDecorator(this.Store, (Microsoft.VisualStudio.Modeling.Diagrams.ToggleButtonField)expandCollapseField, Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(expandCollapseDecorator);
			Microsoft.VisualStudio.Modeling.Diagrams.ShapeField iconField =
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Icon");
			Microsoft.VisualStudio.Modeling.Diagrams.Decorator iconDecorator =
				new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(iconField, Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(iconDecorator);
		}

		/// <summary>
		/// Called when the bounds fixup changes.
		/// </summary>
		/// <param name="fixupState">State of the fixup.</param>
		/// <param name="iteration">The iteration.</param>
		/// <param name="createdDuringViewFixup">if set to <c>true</c> [created during view fixup].</param>
		public override void OnBoundsFixup( Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup )
		{
			base.OnBoundsFixup (fixupState, iteration, createdDuringViewFixup);

			// Host shapes are repositioned only on the first fixup iteration.
			if (iteration == 0)
			{
                // Make sure decorators have their host shape bounds set correctly
				foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
        /// <summary>
		/// Returns true if the single compartment header should be visible even when there are no other comparments.
		/// In order to set this on a particular shape, override this in your partial CompartmentShape class.
		/// </summary>
		public override bool IsSingleCompartmentHeaderVisible
		{
			get
			{
				// The header of the single values compartment stays visible even when there is no
				// other compartment.
				return true;
			}
		}
		/// <summary>
		/// Gets the compartment descriptions.
		/// </summary>
		/// <returns></returns>
		public override Microsoft.VisualStudio.Modeling.Diagrams.CompartmentDescription[] GetCompartmentDescriptions()
		{
			// Descriptions are built once per class and the same array is returned to every shape.
			if (compartmentDescriptions == null)
			{
				Microsoft.VisualStudio.Modeling.Diagrams.CompartmentDescription[] inheritedCompartmentDescriptions = base.GetCompartmentDescriptions();
				int numberCompartments = 0;
				if (inheritedCompartmentDescriptions != null)
				{
					numberCompartments = inheritedCompartmentDescriptions.Length;
				}
				// The array holds the inherited descriptions first and this shape's values
				// compartment last. With two inherited descriptions it has length 3 and the values
				// compartment sits at index 2; with none, it has length 1 and index 0. Because the
				// element type is ElementListCompartmentDescription, CopyTo throws if an inherited
				// description is of another type.
				compartmentDescriptions = new Microsoft.VisualStudio.Modeling.Diagrams.ElementListCompartmentDescription[1 + numberCompartments];
				if (inheritedCompartmentDescriptions != null)
				{
					inheritedCompartmentDescriptions.CopyTo(compartmentDescriptions, 0);
				}
				string valuesCompartmentTitle = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("DomainEnumShapeValuesCompartmentTitle");
				// "ValuesCompartment" is also the name used by the mapping in
				// GetCompartmentMappings. The two must stay equal.
				Microsoft.VisualStudio.Modeling.Diagrams.ElementListCompartmentDescription valuesCompartment = new Microsoft.VisualStudio.Modeling.Diagrams.ElementListCompartmentDescription("ValuesCompartment", valuesCompartmentTitle, System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.LightGray), false, System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.White), false, null, null, false);
				compartmentDescriptions[numberCompartments] = valuesCompartment;
			}

			return compartmentDescriptions;
		}
		/// <summary>
		/// Get compartment mapping infos for the given melType.
		/// </summary>
		/// <param name="melType">The type of ModelElement to obtain compartment mappings for.</param>
		/// <returns>CompartmentMapping[].</returns>
		protected override Microsoft.VisualStudio.Modeling.Diagrams.CompartmentMapping[] GetCompartmentMappings(Type melType)
		{
			// A null type is rejected before the shared map is built or read.
			if (melType == null)
			{
				throw new System.ArgumentNullException("melType");
			}

			if (compartmentMappings == null)
			{
				compartmentMappings = new System.Collections.Generic.Dictionary<Type,Microsoft.VisualStudio.Modeling.Diagrams.CompartmentMapping[]>();
				// Base mappings are fetched for DomainEnum, not for melType. The dictionary is
				// filled once with that single key and reused by every later call.
				Microsoft.VisualStudio.Modeling.Diagrams.CompartmentMapping[] inheritedCompartmentMappings = base.GetCompartmentMappings(typeof(global::Elremex.Sdml.DomainEnum));
				int numberCompartments = 0;
				if (inheritedCompartmentMappings != null)
				{
					numberCompartments = inheritedCompartmentMappings.Length;
				}
				Microsoft.VisualStudio.Modeling.Diagrams.CompartmentMapping[] thisCompartmentMappings = new Microsoft.VisualStudio.Modeling.Diagrams.CompartmentMapping[1 + numberCompartments];
				if (inheritedCompartmentMappings != null)
				{
					inheritedCompartmentMappings.CopyTo(thisCompartmentMappings, 0);
				}

				// Each item in the compartment is an EnumValue, shown by its
				// NameAndUnderlyingValue property and listed by
				// GetElementsFromDomainEnumForValuesCompartment.
				thisCompartmentMappings[numberCompartments] = new Microsoft.VisualStudio.Modeling.Diagrams.ElementListCompartmentMapping("ValuesCompartment", global::Elremex.Sdml.EnumValue.NameAndUnderlyingValueDomainPropertyId, global::Elremex.Sdml.EnumValue.DomainClassId, GetElementsFromDomainEnumForValuesCompartment , null, null, null);

				compartmentMappings.Add(typeof(global::Elremex.Sdml.DomainEnum), thisCompartmentMappings);
			}

			Microsoft.VisualStudio.Modeling.Diagrams.CompartmentMapping[] compartmentMappingsForMelType;
			if (compartmentMappings.TryGetValue(melType, out compartmentMappingsForMelType))
			{
				return compartmentMappingsForMelType;
			}

			// See if the mel type is a subclass of one of our compartment mappings.

			Type mappedType = null;
			// Among the keys melType derives from, the most derived one wins. If both a type and
			// its subclass are keys, the subclass's mappings are returned. With DomainEnum as the
			// only key, any subclass of DomainEnum gets DomainEnum's mappings.
			foreach (Type type in compartmentMappings.Keys)
			{
				if (type.IsAssignableFrom(melType))
				{
					if (mappedType == null || mappedType.IsAssignableFrom(type))
					{
						mappedType = type;
					}
				}
			}

			if (mappedType != null)
			{
				return compartmentMappings[mappedType];
			}
			// A type unrelated to every key gets an empty array, never null.
			return new Microsoft.VisualStudio.Modeling.Diagrams.CompartmentMapping[0];
		}
#region CompartmentItemGetters
		// Getter methods for CompartmentItems.
		internal static System.Collections.IList GetElementsFromDomainEnumForValuesCompartment(Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// The cast throws if element is not a DomainEnum. The mapping that uses this getter is
			// registered for DomainEnum and its subclasses.
			global::Elremex.Sdml.DomainEnum modelElement = (global::Elremex.Sdml.DomainEnum)element;
			System.Collections.Generic.IList<global::Elremex.Sdml.EnumValue> value = modelElement.Values;
			// This explicit cast succeeds only if the object returned by Values also implements
			// the non-generic IList; otherwise it throws InvalidCastException.
			return ((System.Collections.IList)(value));
		}

#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="store">Store where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public DomainEnumShape(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public DomainEnumShape(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// DomainEnumShape domain class Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("6baaea3d-74c9-4bd9-8414-79d547ab0a3c");
	} // End of class DomainEnumShape
} // End of namespace
