using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elremex.Sdml
{
	/// <summary>
	/// RoleConnector shape.
	/// </summary>
	[DomainObjectId("002b1adb-09ff-45e5-9f7c-93d77549dfce")]
	[DisplayNameResource("Elremex.Sdml.MultipleAssociationRoleConnector.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Elremex.Sdml.MultipleAssociationRoleConnector.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class MultipleAssociationRoleConnector : BinaryLinkShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// RoleConnector domain class id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x002b1adb, 0x09ff, 0x45e5, 0x9f, 0x7c, 0x93, 0xd7, 0x75, 0x49, 0xdf, 0xce);

		/// <summary>
		/// RoleConnector Constructor
		/// </summary>
		/// <param name="store">Store where instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be initialized 		///	when the new instance is created. This instance should be initialized such that it satisfies all the rules 		///	related to its creation.</param>
		public MultipleAssociationRoleConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// RoleConnector Constructor
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be initialized 		///	when the new instance is created. This instance should be initialized such that it satisfies all the rules 		///	related to its creation.</param>
		public MultipleAssociationRoleConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
				: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Style Set Overrides
		/// <summary>
		/// The field is static, so every connector of this class shares one style set, built on
		/// first access.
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
		/// These decorators are static and shared by all instances, so a change to this list
		/// affects every role connector.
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
		public static Decorator FindMultipleAssociationRoleConnectorDecorator(string decoratorName)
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
		#region Overrides for OnInitialize
		/// <summary>
		/// Initialize this shape after its model element is set or changed.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			// Decorators that need a host shape are bound to this particular connector, because
			// the shared list itself holds no instance.
			foreach (Decorator d in this.Decorators)
			{
				if (d.RequiresHost)
				{
					d.ConfigureHostShape(this);
				}
			}
		}
		#endregion // OnInitialize
		#region Overriding InitializeResources, InitializeShapeFields and InitializeDecorators
		protected override void InitializeResources(Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			PenSettings roleConnectorDecoratorLinePen = new PenSettings();
			// An alpha of 255 makes the grey fully opaque. The same colour is used for the line,
			// its end decorations and their fill.
			roleConnectorDecoratorLinePen.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverridePen(DiagramPens.ConnectionLineDecorator, roleConnectorDecoratorLinePen);
			// The width is set after the decorator pen override. The ConnectionLine override below
			// is the one that follows the width change.
			roleConnectorDecoratorLinePen.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, roleConnectorDecoratorLinePen);
			BrushSettings roleConnectorDecoratorLineBrush = new BrushSettings();
			roleConnectorDecoratorLineBrush.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverrideBrush(DiagramBrushes.ConnectionLineDecorator, roleConnectorDecoratorLineBrush);
			FontSettings fontSettings1 = new FontSettings();
			fontSettings1.Style = FontStyle.Bold;
			// Diagram units are inches, so 0.097222224 is 7/72 inch, which is a 7 point font. This
			// matches the "7" in the resource names.
			fontSettings1.Size = 0.097222224F;
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextBold7"), DiagramFonts.ShapeText, fontSettings1);
			FontSettings fontSettings2 = new FontSettings();
			fontSettings2.Style = FontStyle.Regular;
			fontSettings2.Size = 0.097222224F;
			// Both fonts are derived from ShapeText and differ only in style. Bold is for
			// multiplicity and regular is for role names.
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextRegular7"), DiagramFonts.ShapeText, fontSettings2);
		}
		
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
		}
		
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			#region base call
			base.InitializeDecorators(shapeFields, decorators);
			#endregion
			// The multiplicity label floats at the target end of the connector, in the bold 7
			// point font. The id "ShapeTextBold7" must match the font added in
			// InitializeResources.
			ConnectorDecorator connectorDecorator1 = new ConnectorDecorator(new TextField("TargetMultiplicity") {DefaultText = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("MultipleAssociationRoleConnectorTargetMultiplicityDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1, MinimumWidthInCharacters = 1}, DefaultAccessibleState =  AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId("", "ShapeTextBold7")}, ConnectorDecoratorPosition.TargetFloating, PointD.Empty);
			decorators.Add(connectorDecorator1);
			// The role-name label floats at the target end too, beside the role it names, in the
			// regular 7 point font.
			ConnectorDecorator connectorDecorator2 = new ConnectorDecorator(new TextField("TargetRoleName") {DefaultText = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("MultipleAssociationRoleConnectorTargetRoleNameDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1, MinimumWidthInCharacters = 1}, DefaultAccessibleState =  AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId("", "ShapeTextRegular7")}, ConnectorDecoratorPosition.TargetFloating, PointD.Empty);
			decorators.Add(connectorDecorator2);
		}
		#endregion


	}
}
