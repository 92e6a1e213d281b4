namespace Elremex.Sdml{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The multiple association shape.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Elremex.Sdml.MultipleAssociationShape.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Elremex.Sdml.MultipleAssociationShape.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("d2871512-b864-4d81-a14b-ff967b480b7c")]
	[CLSCompliant(true)]
	public class MultipleAssociationShape : Microsoft.VisualStudio.Modeling.Diagrams.ImageShape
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
				if (classStyleSet == null)
				{
					// The style set is static, so one style set serves every
					// MultipleAssociationShape.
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
					// The list is static, so the shape fields are created once per class.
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
		/// Finds the multiple association shape decorator.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator.</param>
		/// <returns>Microsoft.VisualStudio.Modeling.Diagrams.Decorator.</returns>
		public static Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindMultipleAssociationShapeDecorator(string decoratorName)
		{
			// Returns null until some MultipleAssociationShape has read Decorators, because only
			// the instance getter builds the shared list.
			if (decorators == null)
			{
				return null;
			}

			return Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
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

        }
        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        protected override System.Drawing.Image Image
        {
            get
            {
                global::System.Resources.ResourceManager resources = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager;
                // The image is looked up again on every read of Image, not cached. The key
                // "MultipleAssociationShapeImage" must exist in the domain model resources, since
                // ResourceManager.GetObject gives null for a missing key.
                return Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject("MultipleAssociationShapeImage"));
            }
        }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="store">Store where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public MultipleAssociationShape(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public MultipleAssociationShape(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// MultipleAssociationShape domain class Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("d2871512-b864-4d81-a14b-ff967b480b7c");
    } // End of class MultipleAssociationShape
} // End of namespace
