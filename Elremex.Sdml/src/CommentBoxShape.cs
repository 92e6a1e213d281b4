namespace Elremex.Sdml{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The comment box shape.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Elremex.Sdml.CommentBoxShape.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Elremex.Sdml.CommentBoxShape.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("f6a595d9-dd4a-49a5-978f-3681e251df3d")]
	[CLSCompliant(true)]
	public class CommentBoxShape : Microsoft.VisualStudio.Modeling.Diagrams.NodeShape
	{
		/// <summary>
		/// The the Class Style Set
		/// </summary>
		private static Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		/// Gets the class style set.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The style set is static, so every CommentBoxShape shares one, and the overrides
				// in InitializeResources apply to all of them at once.
				if (classStyleSet == null)
				{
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
					// The list is static, so the fields added in InitializeShapeFields exist once
					// per class, not once per shape.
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
					// the first shape that reads Decorators. Handlers added after that never see
					// it.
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
		/// Finds the comment box shape decorator.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator.</param>
		/// <returns>Microsoft.VisualStudio.Modeling.Diagrams.Decorator.</returns>
		public static Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindCommentBoxShapeDecorator(string decoratorName)
		{
			// Returns null until some CommentBoxShape has read Decorators, because only the
			// instance getter builds the shared list.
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
                // Only decorators that need a host shape are configured here. The others keep the
                // wiring the base class gave them.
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
				// The default size is 1.5 wide by 0.3 high in diagram units, a wide box one line
				// tall.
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
			// Alpha 255 makes the outline fully opaque. The width of 0.01 is in diagram units, not
			// pixels.
			outlinePen.Color = System.Drawing.Color.FromArgb(	255, 204, 204, 102);
			outlinePen.Width = (float)0.01;
			classStyleSet.OverridePen(Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ShapeOutline, outlinePen);

			Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings backgroundBrush = new Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			backgroundBrush.Color = System.Drawing.Color.FromArgb(	255, 255, 255, 204);
			classStyleSet.OverrideBrush(Microsoft.VisualStudio.Modeling.Diagrams.DiagramBrushes.ShapeBackground, backgroundBrush);

		}

		/// <summary>
		/// Whether or not the background color is a gradient brush
		/// </summary>
		/// <value>The has background gradient.</value>
		public override bool HasBackgroundGradient
		{
			get
			{
				// With no gradient, the background is filled with the flat colour set in
				// InitializeResources.
				return false;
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

			// The name "Comment" is the key InitializeDecorators passes to FindShapeField.
			// Renaming it here and not there leaves the decorator without its field.
			Microsoft.VisualStudio.Modeling.Diagrams.TextField commentField =
				new Microsoft.VisualStudio.Modeling.Diagrams.TextField("Comment");
			commentField.DefaultText = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("CommentBoxShapeCommentDefaultText");
			commentField.DefaultFocusable = true;
			commentField.DefaultAutoSize = true;
			// Auto-sizing never shrinks the text area below one line high and one character wide,
			// so an empty comment still keeps some room.
			commentField.AnchoringBehavior.MinimumHeightInLines = (double)1;
			commentField.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			// Accessibility tools are told this text field is invisible.
			commentField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			shapeFields.Add(commentField);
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
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeField commentField =
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Comment");
            
			
			// The comment text is centred in the shape with no offset.
			Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator =
				new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(commentField, Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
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

			// Host shapes are repositioned only on the first fixup iteration. Later iterations of
			// the same pass leave them where this loop put them.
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
		/// Constructor
		/// </summary>
		/// <param name="store">Store where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public CommentBoxShape(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public CommentBoxShape(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// CommentBoxShape domain class Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("f6a595d9-dd4a-49a5-978f-3681e251df3d");
	} // End of class CommentBoxShape
} // End of namespace
