#pragma warning disable 1591

namespace Elremex.Sdml.DslPackage
{
	#region ElremexDomainModelLanguageExplorerToolWindow class
	/// <summary>
	/// Model Explorer ToolWindow for the custom Visual Studio integration.
	/// </summary>
	[System.Runtime.InteropServices.Guid("f7ce0f0e-b944-4438-ac11-3ec1c629b639")]
	internal class ElremexDomainModelLanguageExplorerToolWindow : global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageExplorerToolWindowBase
	{
		/// <summary>
		/// Create a new ElremexDomainModelLanguageExplorerToolWindow object.
		/// </summary>
		/// <param name="serviceProvider">Service provider passed through from Package implementation.</param>
		public ElremexDomainModelLanguageExplorerToolWindow(System.IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
	}
	#endregion
}
#pragma warning restore 1591
