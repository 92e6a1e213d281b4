#pragma warning disable 1591

namespace Elremex.Sdml.DslPackage
{
	#region ElremexDomainModelLanguageExplorerToolWindowBase class
	/// <summary>
	/// Base Model Explorer ToolWindow ToolWindow for the custom Visual Studio integration.
	/// </summary>
	internal abstract class ElremexDomainModelLanguageExplorerToolWindowBase : Microsoft.VisualStudio.Modeling.Shell.ModelExplorerToolWindow
	{
		/// <summary>
		/// Create a new ElremexDomainModelLanguageExplorerToolWindowBase object.
		/// </summary>
		/// <param name="serviceProvider">Service provider passed through from Package implementation.</param>
		protected ElremexDomainModelLanguageExplorerToolWindowBase(System.IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		/// <summary>
		/// Text to be displayed in the title bar of the model explorer tool window.
		/// </summary>
		public override string WindowTitle
		{
			// The title is looked up in the shared domain-model resources on every read, so it
			// follows the UI culture of the resource manager rather than being fixed at
			// construction.
			get
			{
				global::System.Resources.ResourceManager resourceManager = global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager;
				return resourceManager.GetString("ModelExplorerTitle");
			}
		}

		/// <summary>
		/// Resource id for the bitmap strip to use for tree node images.
		/// </summary>
		protected override int BitmapResource
		{
			// 104 must match the id of a bitmap strip resource in the package; tree node images
			// are indexed into that strip.
			get
			{
				// This function should return the resource ID for the bitmap strip
				// to use when displaying images for nodes in the tree.
				return 104;
			}
		}

		/// <summary>
		/// Index of the root node image within the bitmap strip.
		/// </summary>
		protected override int BitmapIndex
		{
			get
			{
				// Return the 0 based index of the image to use for the root node in the tree.
				// Return -1 if the root node doesn't require an image.
				return 0;
			}
		}

		/// <summary>
		/// Create a model explorer tree container and populate it.
		/// </summary>
		/// <returns>Tree control</returns>
		protected override Microsoft.VisualStudio.Modeling.Shell.ModelExplorerTreeContainer CreateTreeContainer()
		{
			// The tree container receives this window so the explorer can reach its services and
			// selection.
			return new global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageExplorer(this);
		}

		/// <summary>
		/// Fires the selection changed event. See <see cref="Microsoft.VisualStudio.Modeling.Shell.ModelExplorerToolWindow.SelectionChanged"/>
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnSelectionChanged(global::System.EventArgs e)
		{
			// The base call runs first so selection listeners see the new selection before any
			// help keyword is attached.
			base.OnSelectionChanged(e);
			// No help helper means no F1 keyword; selection still works without it.
			if (Elremex.Sdml.DslPackage.ElremexDomainModelLanguageHelpKeywordHelper.Instance != null)
			{
				// Only model elements get a keyword; shapes or other selected objects are skipped.
				Microsoft.VisualStudio.Modeling.ModelElement primarySelectedElement = this.PrimarySelection as Microsoft.VisualStudio.Modeling.ModelElement;
				if (primarySelectedElement != null)
				{
					string helpKeyword = Elremex.Sdml.DslPackage.ElremexDomainModelLanguageHelpKeywordHelper.Instance.GetHelpKeyword(primarySelectedElement);
					// An empty keyword or a missing help service leaves the F1 context untouched.
					if (!string.IsNullOrEmpty(helpKeyword) && this.SelectionHelpService != null)
					{
						this.SelectionHelpService.AddContextAttribute(string.Empty, helpKeyword, global::System.ComponentModel.Design.HelpKeywordType.F1Keyword);
					}
				}
			}
		}
	}
	#endregion
}
#pragma warning restore 1591
