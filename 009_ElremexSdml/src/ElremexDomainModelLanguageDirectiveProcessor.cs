namespace Elremex.Sdml
{
	/// <summary>
	/// This class is the directive processor ElremexDomainModelLanguageDirectiveProcessor and contains all the
	/// code that can be customized and will not be regenerated when the t4 file changes.
	/// </summary>
	public sealed class ElremexDomainModelLanguageDirectiveProcessor : ElremexDomainModelLanguageDirectiveProcessorBase
	{
	}
}
