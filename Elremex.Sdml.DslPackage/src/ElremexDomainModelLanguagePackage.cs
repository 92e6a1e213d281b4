#pragma warning disable 1591

namespace Elremex.Sdml.DslPackage
{
	#region ElremexDomainModelLanguagePackage class
	/// <summary>
	/// Package implementation of the Elremex.Sdml.DslPackage package.
	/// </summary>
	[global::Microsoft.VisualStudio.TextTemplating.VSHost.ProvideDirectiveProcessor(
		typeof(Elremex.Sdml.ElremexDomainModelLanguageDirectiveProcessor), "ElremexDomainModelLanguageDirectiveProcessor",
		"A directive processor that provides access to ElremexDomainModelLanguage files")]
	[global::System.Runtime.InteropServices.Guid("09286e59-ca21-4878-a676-a1a3b081f214")]
	[global::Microsoft.VisualStudio.Shell.ProvideLoadKey("Standard", "1.0.0.0", "Elremex", "EldaZa Solutions", 1)]
	[global::Microsoft.VisualStudio.Shell.ProvideToolboxItems(1)]
	[global::Microsoft.VisualStudio.Shell.ProvideMenuResource("1000.ctmenu", 2)]
	internal sealed class ElremexDomainModelLanguagePackage : ElremexDomainModelLanguagePackageBase
	{
	}
	#endregion
}
#pragma warning restore 1591
