/*
 * Style set, shape fields and decorators are built once per type and kept in static fields that
 * every connector instance shares. InitializeResources adds one gray line style and two
 * seven-point fonts. InitializeDecorators adds four text decorators that take those fonts by
 * resource name. The concrete class only adds constructors, one of which takes a store and uses
 * its default partition.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Design;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Elremex.Sdml
{
	/// <summary>
	/// Connector that shows an association, with its multiplicity and role name at each end.
	/// </summary>
	[DomainObjectId("4e7b0c35-9a2d-4f61-b8e3-1c5a7d9f2b40")]
	[DisplayNameResource("Elremex.Sdml.AssociationConnector.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public abstract class AssociationConnectorBase : BinaryLinkShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// AssociationConnectorBase domain class Id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x4e7b0c35, 0x9a2d, 0x4f61, 0xb8, 0xe3, 0x1c, 0x5a, 0x7d, 0x9f, 0x2b, 0x40);

		/// <summary>
		/// Constructor.
		/// </summary>
		protected AssociationConnectorBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Style Set Overrides
		/// <summary>
		/// Static, so every connector of this type shares one style set built on the first read; a
		/// change to it affects all of them.
		/// </summary>
		private static StyleSet classStyleSet;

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
		#endregion

		#region Shape Field overrides
		private static IList<ShapeField> shapeFields;

		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// Built once from the base and cached in the static field for all instances.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion

		#region Decorator overrides
		/// <summary>
		/// Belongs to the type, not to one connector, so the decorators are created once rather
		/// than once per connector.
		/// </summary>
		private static IList<Decorator> decorators;

		/// <summary>
		/// Raised once, when the shared decorator list is first built.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = base.CreateDecorators();
					// Fires only inside the first read, after the list is filled, with the
					// connector whose read built it as sender; handlers added later never see it.
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Finds a decorator of the shared list; null until some connector has read Decorators.
		/// </summary>
		public static Decorator FindAssociationConnectorDecorator(string decoratorName)
		{
			if (decorators == null)
			{
				// Returns null instead of building the list, because building needs an instance's
				// Decorators getter.
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion

		#region Overriding InitializeResources and InitializeDecorators
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			PenSettings linePen = new PenSettings();
			// The line, its decorator pen and the decorator brush below all use the same gray,
			// ARGB 255,113,111,110.
			linePen.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverridePen(DiagramPens.ConnectionLineDecorator, linePen);
			// The width is set between the two override calls, so the ConnectionLine override is
			// made with width 0.01 while the decorator override was made before it.
			linePen.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, linePen);
			BrushSettings lineBrush = new BrushSettings();
			lineBrush.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverrideBrush(DiagramBrushes.ConnectionLineDecorator, lineBrush);
			FontSettings boldFont = new FontSettings();
			boldFont.Style = FontStyle.Bold;
			// 0.097222224 is 7/72, seven points at 72 points per inch, matching the 7 in the font
			// names; the two fonts differ only in style.
			boldFont.Size = 0.097222224F;
			// These ids are matched by name in CreateDecorator, so a decorator uses a font only
			// when the names agree exactly.
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextBold7"), DiagramFonts.ShapeText, boldFont);
			FontSettings regularFont = new FontSettings();
			regularFont.Style = FontStyle.Regular;
			regularFont.Size = 0.097222224F;
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextRegular7"), DiagramFonts.ShapeText, regularFont);
		}

		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// The base decorators come first, and the four added here follow them.
			base.InitializeDecorators(shapeFields, decorators);
			// Multiplicities in bold, role names in regular type, each at its own end.
			decorators.Add(CreateDecorator("SourceMultiplicity", "ShapeTextBold7", ConnectorDecoratorPosition.SourceTop));
			decorators.Add(CreateDecorator("TargetMultiplicity", "ShapeTextBold7", ConnectorDecoratorPosition.TargetTop));
			decorators.Add(CreateDecorator("SourceRoleName", "ShapeTextRegular7", ConnectorDecoratorPosition.SourceBottom));
			decorators.Add(CreateDecorator("TargetRoleName", "ShapeTextRegular7", ConnectorDecoratorPosition.TargetBottom));
		}

		/// <summary>
		/// The field name is also the decorator name that FindAssociationConnectorDecorator
		/// searches for and part of the resource key; for example, "SourceRoleName" reads
		/// "AssociationConnectorSourceRoleNameDefaultText".
		/// </summary>
		private static ConnectorDecorator CreateDecorator(string name, string fontName, ConnectorDecoratorPosition position)
		{
			TextField field = new TextField(name);
			// ResourceManager.GetString returns null for a missing key, which leaves the field
			// without default text.
			field.DefaultText = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("AssociationConnector" + name + "DefaultText");
			field.DefaultFocusable = true;
			// Auto size with a minimum of one line and one character keeps an empty label small
			// but not zero, so it can still be focused and edited.
			field.DefaultAutoSize = true;
			field.AnchoringBehavior.MinimumHeightInLines = 1;
			field.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Reported to accessibility clients as invisible.
			field.DefaultAccessibleState = AccessibleStates.Invisible;
			field.DefaultFontId = new StyleSetResourceId("", fontName);
			// PointD.Empty gives no offset from the chosen end position.
			return new ConnectorDecorator(field, position, PointD.Empty);
		}
		#endregion
	}

	/// <summary>
	/// The connector of an association on the diagram.
	/// </summary>
	[DomainObjectId("8b1d4f72-6c3e-4a95-9d07-2e6f8a1c3b59")]
	[DisplayNameResource("Elremex.Sdml.AssociationConnector.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class AssociationConnector : AssociationConnectorBase
	{
		/// <summary>
		/// AssociationConnector domain class Id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x8b1d4f72, 0x6c3e, 0x4a95, 0x9d, 0x07, 0x2e, 0x6f, 0x8a, 0x1c, 0x3b, 0x59);

		/// <summary>
		/// A null store passes a null partition on to the base constructor instead of failing here.
		/// </summary>
		public AssociationConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		public AssociationConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}
}
