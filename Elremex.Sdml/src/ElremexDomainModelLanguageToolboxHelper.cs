/*
 * Gives the language's toolbox helper a concrete type, passing the service provider to its base.
 */
namespace Elremex.Sdml
{
	using System;

	public class ElremexDomainModelLanguageToolboxHelper : ElremexDomainModelLanguageToolboxHelperBase
	{
		public ElremexDomainModelLanguageToolboxHelper(IServiceProvider serviceProvider) : base(serviceProvider)
		{
		}
	} // ElremexDomainModelLanguageToolboxHelper
} // Elremex.Sdml
