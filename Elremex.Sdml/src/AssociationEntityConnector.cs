using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Elremex.Sdml
{
	/// <summary>
	/// EntityConnector shape.
	/// </summary>
	[DomainObjectId("bb9e07d3-3bf8-4e47-be60-83b06d144bed")]
	[DisplayNameResource("Elremex.Sdml.AssociationEntityConnector.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Elremex.Sdml.AssociationEntityConnector.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class AssociationEntityConnector : BinaryLinkShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// EntityConnector domain class id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xbb9e07d3, 0x3bf8, 0x4e47, 0xbe, 0x60, 0x83, 0xb0, 0x6d, 0x14, 0x4b, 0xed);

		/// <summary>
		/// EntityConnector Constructor
		/// </summary>
		/// <param name="store">Store where instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be initialized 		///	when the new instance is created. This instance should be initialized such that it satisfies all the rules 		///	related to its creation.</param>
		public AssociationEntityConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// EntityConnector Constructor
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be initialized 		///	when the new instance is created. This instance should be initialized such that it satisfies all the rules 		///	related to its creation.</param>
		public AssociationEntityConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
				: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Style Set Overrides
		/// <summary>
		/// The field is static, so every entity connector shares one style set, built on first
		/// access.
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Returns class-specific StyleSet.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{

				// The first access from any instance creates the style set through
				// InitializeResources. Later instances reuse it.
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion

		#region Shape Field overrides

		/// <summary>
		/// These shape fields are static and shared by all instances of this connector.
		/// </summary>
		private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		public override IList<ShapeField> ShapeFields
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

		#endregion
		#region Decorator overrides

		/// <summary>
		/// These decorators are static and shared by all instances. This class adds no decorators
		/// of its own, so the list holds only what the base creates.
		/// </summary>
		private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		/// <summary>
		/// This event fires when decorators are initialized for this shape.
		/// This gives the subclass or default handler an opportunity
		/// to replace or modify the decorator list on the shape.
		/// 
		/// Use caution when replacing a layout rule or using this event 		/// to replace the layout manager as subclasses may expect a 		/// particular layout manager to be present in order to operate properly.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		public override IList<Decorator> Decorators
		{
			get
			{
				// The list is built once per process, so DecoratorsInitialized fires only on that
				// first build. A handler added later never sees it.
				if (decorators == null)
				{
					decorators = base.CreateDecorators();
					// And connect up the event
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		#endregion // Decorator overrides
		#region Static decorator accessors
		/// <summary>
		/// Return a decorator from the static decorator collection
		/// </summary>
		public static Decorator FindAssociationEntityConnectorDecorator(string decoratorName)
		{
			// This returns null until some instance has read Decorators, because the static list
			// is created only on that first read.
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion // Static decorator accessors
		#region Overriding InitializeResources, InitializeShapeFields and InitializeDecorators
		protected override void InitializeResources(Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			PenSettings roleConnectorDecoratorLinePen = new PenSettings();
			// DarkGray is used for the end decorations, their fill and the line, so the whole
			// connector is one grey.
			roleConnectorDecoratorLinePen.Color = Color.FromKnownColor(KnownColor.DarkGray);
			classStyleSet.OverridePen(DiagramPens.ConnectionLineDecorator, roleConnectorDecoratorLinePen);
			// The width and dash are set after the decorator pen override. The ConnectionLine
			// override below is the one that follows these changes.
			roleConnectorDecoratorLinePen.Width = 0.01F;
			// The dashed line sets entity connectors apart from the solid role connectors.
			roleConnectorDecoratorLinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, roleConnectorDecoratorLinePen);
			BrushSettings roleConnectorDecoratorLineBrush = new BrushSettings();
			roleConnectorDecoratorLineBrush.Color = Color.FromKnownColor(KnownColor.DarkGray);
			classStyleSet.OverrideBrush(DiagramBrushes.ConnectionLineDecorator, roleConnectorDecoratorLineBrush);
		}
		#endregion
	}
}
