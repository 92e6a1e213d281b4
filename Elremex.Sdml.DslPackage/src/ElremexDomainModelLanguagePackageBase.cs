#pragma warning disable 1591

namespace Elremex.Sdml.DslPackage
{
	#region ElremexDomainModelLanguagePackageBase class
	/// <summary>
	/// Base Package implementation of the Elremex.Sdml.DslPackage package.
	/// </summary>
	[global::Microsoft.VisualStudio.Shell.PackageRegistration(RegisterUsing = global::Microsoft.VisualStudio.Shell.RegistrationMethod.Assembly, UseManagedResourcesOnly = true)]
	[global::Microsoft.VisualStudio.Shell.ProvideEditorExtension(typeof(global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageEditorFactory), ".sdml", 32)] // Register the ExtensionFactory to handle files with the extension .sdml
	[global::Microsoft.VisualStudio.Shell.ProvideToolWindow(typeof(global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageExplorerToolWindow), Orientation = global::Microsoft.VisualStudio.Shell.ToolWindowOrientation.Right, Style = global::Microsoft.VisualStudio.Shell.VsDockStyle.Tabbed, MultiInstances = false, Window = "{3AE79031-E1BC-11D0-8F78-00A0C9110057}")] // New toolwindows need to be added here to be properly registered.
	[global::Microsoft.VisualStudio.Shell.ProvideEditorFactory(typeof(global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageEditorFactory), 103, TrustLevel = global::Microsoft.VisualStudio.Shell.Interop.__VSEDITORTRUSTLEVEL.ETL_AlwaysTrusted)]
	[global::Microsoft.VisualStudio.Modeling.Shell.ProvideRelatedFile(".sdml", ".diagram", ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", FileOptions = global::Microsoft.VisualStudio.Modeling.Shell.RelatedFileType.FileName)] // VB Files
	[global::Microsoft.VisualStudio.Modeling.Shell.ProvideRelatedFile(".sdml", ".diagram", ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", FileOptions = global::Microsoft.VisualStudio.Modeling.Shell.RelatedFileType.FileName)] // Csharp Files
	[global::Microsoft.VisualStudio.Modeling.Shell.RegisterAsDslToolsEditor]
	[global::System.Runtime.InteropServices.ComVisible(true)]
	[global::Microsoft.VisualStudio.Shell.DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\9.0")]
	[global::Microsoft.VisualStudio.Shell.ProvideToolWindowVisibility(typeof(ElremexDomainModelLanguageExplorerToolWindow), "91551d8b-9bae-4eff-a5f1-81af48c25302")]
	internal abstract class ElremexDomainModelLanguagePackageBase : global::Microsoft.VisualStudio.Modeling.Shell.ModelingPackage
	{
		/// <summary>
		/// Package initialization. Use this function to initialize any services
		/// exposed by the package or to register additional editor factories.
		/// </summary>
		protected override void Initialize()
		{
			// Base initialization must come first because registering factories, commands and tool
			// windows needs the services it sets up.
			base.Initialize();

			// The factory registered here is the one the registration attribute binds to .sdml
			// files.
			this.RegisterEditorFactory(new global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageEditorFactory(this));
			global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageCommandSet commandSet = new global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageCommandSet(this);
			// Commands are only wired to the shell after Initialize; constructing the set alone
			// adds nothing.
			commandSet.Initialize();

			// The explorer is added at run time as well as registered through the attribute; both
			// refer to the same window type.
			this.AddToolWindow(typeof(global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageExplorerToolWindow));

			// The dynamic toolbox is set up only in design-time run mode; in other modes no
			// toolbox items are created here.
			if (this.DesignTimeRunMode)
			{
				this.SetupDynamicToolbox();
			}
		}

	/// <summary>
	/// Create toolbox items to be added to the Toolbox Registry. This method is normally called during <see cref="ModelingPackage.InitializeDesignTimeServices"/> 
	/// Do not modify existing Toolbox items or tab items. Only append to this list.
	/// </summary>
	/// <returns>An <see cref="System.Collections.Generic.IList{ModelingToolboxItem}"/> collection to append to the toolbox item registry.</returns>
	protected override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem> CreateToolboxItems()
	{
		// Toolbox items are appended to a registry, so existing items and tabs must keep their
		// order; new ones go only at the end.
		global::Elremex.Sdml.ElremexDomainModelLanguageToolboxHelper dslToolboxHelper = new global::Elremex.Sdml.ElremexDomainModelLanguageToolboxHelper(this);
		try
		{
			return dslToolboxHelper.CreateToolboxItems();
		}
		catch (System.Exception)
		{
			// The exception is rethrown unchanged, keeping its stack trace, so toolbox creation
			// failures reach the caller.
			throw;
		}
	}
	}
	#endregion
}
#pragma warning restore 1591
