#pragma warning disable 1591

namespace Elremex.Sdml.DslPackage
{
	#region ElremexDomainModelLanguageCommandSet class
	/// <summary>
	/// The menu commands of the language; Initialize hands them to the shell.
	/// </summary>
	internal class ElremexDomainModelLanguageCommandSet : global::Microsoft.VisualStudio.Modeling.Shell.CommandSet
	{
		/// <summary>
		/// Constructs a new ElremexDomainModelLanguageCommandSet.
		/// </summary>
		public ElremexDomainModelLanguageCommandSet(global::System.IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
	}
	#endregion

	#region ElremexDomainModelLanguageExplorer class
	/// <summary>
	/// The tree the model explorer shows for a model of the language.
	/// </summary>
	internal class ElremexDomainModelLanguageExplorer : global::Microsoft.VisualStudio.Modeling.Shell.ModelExplorerTreeContainer
	{
		/// <summary>
		/// Constructs a new ElremexDomainModelLanguageExplorer.
		/// </summary>
		public ElremexDomainModelLanguageExplorer(global::System.IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
	}
	#endregion

	#region ElremexDomainModelLanguageHelpKeywordHelper class
	/// <summary>
	/// Gives the F1 help keyword of a selected element: its domain class's full name.
	/// </summary>
	internal sealed class ElremexDomainModelLanguageHelpKeywordHelper
	{
		private static ElremexDomainModelLanguageHelpKeywordHelper instance;

		private ElremexDomainModelLanguageHelpKeywordHelper()
		{
		}

		public static ElremexDomainModelLanguageHelpKeywordHelper Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ElremexDomainModelLanguageHelpKeywordHelper();
				}
				return instance;
			}
		}

		public string GetHelpKeyword(global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			return element.GetDomainClass().ImplementationClass.FullName;
		}
	}
	#endregion
}
#pragma warning restore 1591
