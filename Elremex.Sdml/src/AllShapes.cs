using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using ModelElement = Microsoft.VisualStudio.Modeling.ModelElement;
namespace Elremex.Sdml
{
	/// <summary>
	/// Represents the GeneralizationConnector shape.
	/// </summary>
	[CLSCompliant(true), DomainObjectId("1d51cf14-5b6b-4b8f-b36a-5c8a98621f36")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Elremex.Sdml.GeneralizationConnector.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Elremex.Sdml.GeneralizationConnector.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	public class GeneralizationConnector : BinaryLinkShape
	{
		#region Constructor, domain class Id
		/// <summary>
		/// GeneralizationConnector domain class id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x1d51cf14U, 0x5b6b, 0x4b8f, 0xb3, 0x6a, 0x5c, 0x8a, 0x98, 0x62, 0x1f, 0x36);

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public GeneralizationConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public GeneralizationConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		
		#region StyleSet and other overrides
		/// <summary>
		/// One style set is cached for the whole class and built on first access. The null check
		/// takes no lock, so concurrent first reads may each build one and the last write wins.
		/// </summary>
		private static StyleSet classStyleSet;
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if(classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet; 
			}
		}
		
		/// <summary>
		/// Shape fields are cached per class, like the style set, and built lazily without locking.
		/// </summary>
		private static IList<ShapeField> shapeFields;
		/// <summary>
		/// Overridden. See DslDiagrams.NodeShape.ShapeFields.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if(shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}
		private static event EventHandler decoratorsInitialized;
		/// <summary>
		/// A set of decorators has been initialized, possibly by a different serialized shape. Create local
		/// copies as needed.
		/// </summary>
		public static event EventHandler DecoratorsInitialized
		{
			add
			{
				decoratorsInitialized += value;
			}
			remove
			{
				decoratorsInitialized -= value;
			}
		}
		/// <summary>
		/// One decorator list is shared by every GeneralizationConnector. A change to it shows on
		/// all instances.
		/// </summary>
		private static IList<Decorator> decorators;
		/// <summary>
		/// Overridden. See DslDiagrams.NodeShape.Decorators.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if(decorators == null)
				{
					decorators = CreateDecorators();
					// Fires only once, when the shared list is first built, and the sender is
					// whichever instance happened to read Decorators first. Handlers subscribed
					// after that point never see it.
					if (decoratorsInitialized != null) decoratorsInitialized(this, EventArgs.Empty);
				}
				return decorators;
			}
		}
		/// <summary>
		/// Find a Decorator instance on an instance of GeneralizationConnector using the provided name.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator field in the shape designer.</param>
		/// <returns>The Decorator or null if no decorator with the provided name was found.</returns>
		public static Decorator FindGeneralizationConnectorDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, even when the name would
			// otherwise match.
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#region Customize appearance
		/// <summary>
		/// InitializeResources is called to customize appearance.
		/// It executes, before the graphical elements are initialized.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// The base defaults are applied first so the overrides below replace them rather than
			// being replaced.
			base.InitializeResources(classStyleSet);
			PenSettings linePen = new PenSettings();
			// Opaque grey, and the same colour as the decorator brush below, so the line and the
			// arrow fill match.
			linePen.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverridePen(DiagramPens.ConnectionLineDecorator, linePen);
			// Width is set after the decorator pen override above, so only the connection line
			// override below is handed a pen with this width. Moving this line earlier would also
			// give the width to the decorator pen at that call.
			linePen.Width = 0.01f;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, linePen);
			BrushSettings decoratorBrush = new BrushSettings();
			decoratorBrush.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverrideBrush(DiagramBrushes.ConnectionLineDecorator, decoratorBrush);
		}
		#endregion
		#region InitializeInstanceResources override
		/// <summary>
		/// InitializeInstanceResources customizes appearance on an instance, by associating
		/// specific resources with the new shape.  Specifically, the default set
		/// of Decorators is associated in instances of GeneralizationConnector shape.
		/// </summary>
		protected override void InitializeInstanceResources()
		{
			// The base instance setup runs before the decorators are assigned.
			base.InitializeInstanceResources();
			// A hollow arrow goes on one end and nothing on the other. This is set per instance,
			// while the pens and brushes above are set once for the class.
			SetDecorators(LinkDecorator.DecoratorHollowArrow, null, false);
		}
		#endregion
		#endregion
	}
	/// <summary>
	/// Represents the CommentConnector shape.
	/// </summary>
	[CLSCompliant(true), DomainObjectId("77b4f43d-7c63-4b25-9bf0-b612a739f865")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Elremex.Sdml.CommentConnector.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Elremex.Sdml.CommentConnector.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	public class CommentConnector : BinaryLinkShape
	{
		#region Constructor, domain class Id
		/// <summary>
		/// CommentConnector domain class id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x77b4f43dU, 0x7c63, 0x4b25, 0x9b, 0xf0, 0xb6, 0x12, 0xa7, 0x39, 0xf8, 0x65);

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public CommentConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public CommentConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		
		#region StyleSet and other overrides
		/// <summary>
		/// One style set is cached for the whole class and built on first access. The null check
		/// takes no lock, so concurrent first reads may each build one and the last write wins.
		/// </summary>
		private static StyleSet classStyleSet;
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if(classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet; 
			}
		}
		
		/// <summary>
		/// Shape fields are cached per class, like the style set, and built lazily without locking.
		/// </summary>
		private static IList<ShapeField> shapeFields;
		/// <summary>
		/// Overridden. See DslDiagrams.NodeShape.ShapeFields.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if(shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}
		private static event EventHandler decoratorsInitialized;
		/// <summary>
		/// A set of decorators has been initialized, possibly by a different serialized shape. Create local
		/// copies as needed.
		/// </summary>
		public static event EventHandler DecoratorsInitialized
		{
			add
			{
				decoratorsInitialized += value;
			}
			remove
			{
				decoratorsInitialized -= value;
			}
		}
		/// <summary>
		/// One decorator list is shared by every CommentConnector. A change to it shows on all
		/// instances.
		/// </summary>
		private static IList<Decorator> decorators;
		/// <summary>
		/// Overridden. See DslDiagrams.NodeShape.Decorators.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if(decorators == null)
				{
					decorators = CreateDecorators();
					// Fires only once, when the shared list is first built, and the sender is
					// whichever instance happened to read Decorators first. Handlers subscribed
					// after that point never see it.
					if (decoratorsInitialized != null) decoratorsInitialized(this, EventArgs.Empty);
				}
				return decorators;
			}
		}
		/// <summary>
		/// Find a Decorator instance on an instance of CommentConnector using the provided name.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator field in the shape designer.</param>
		/// <returns>The Decorator or null if no decorator with the provided name was found.</returns>
		public static Decorator FindCommentConnectorDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, even when the name would
			// otherwise match.
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#region Customize appearance
		/// <summary>
		/// InitializeResources is called to customize appearance.
		/// It executes, before the graphical elements are initialized.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// The base defaults are applied first so the overrides below replace them rather than
			// being replaced.
			base.InitializeResources(classStyleSet);
			PenSettings linePen = new PenSettings();
			// Opaque grey, and the same colour as the decorator brush below, so the line and the
			// arrow fill match.
			linePen.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverridePen(DiagramPens.ConnectionLineDecorator, linePen);
			// Width and dash style are set after the decorator pen override above, so only the
			// connection line override below is handed them. Moving these lines earlier would also
			// give the arrowhead outline a dotted pen at that call.
			linePen.Width = 0.01f;
			linePen.DashStyle = DashStyle.Dot;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, linePen);
			BrushSettings decoratorBrush = new BrushSettings();
			decoratorBrush.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverrideBrush(DiagramBrushes.ConnectionLineDecorator, decoratorBrush);
		}
		#endregion
		#region Default routing
		/// <summary>
		/// Return desired routing: straight lines.
		/// </summary>
		[CLSCompliant(false)]
		protected override VGRoutingStyle DefaultRoutingStyle
		{
			// Comment links are always drawn as direct straight lines. The generalization
			// connector keeps the base routing.
			get { return VGRoutingStyle.VGRouteStraight; }
		}
		#endregion
		#endregion
	}
}
