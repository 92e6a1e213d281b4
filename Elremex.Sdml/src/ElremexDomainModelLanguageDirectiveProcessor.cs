namespace Elremex.Sdml
{
	/// <summary>
	/// This class is the directive processor ElremexDomainModelLanguageDirectiveProcessor and contains all the
	/// code that can be customized and will not be regenerated when the t4 file changes.
	/// </summary>
	public sealed class ElremexDomainModelLanguageDirectiveProcessor : ElremexDomainModelLanguageDirectiveProcessorBase
	{
		/// <summary>
		/// The T4 engine fills in the values a directive's "requires" gives before it asks for the
		/// defaults, and keeps the '=' and quotes of each value; the given values are put back over
		/// the defaults, whatever their case, as name='value' reads.
		/// </summary>
		protected override void InitializeRequiresDictionary(string directiveName, System.Collections.Generic.IDictionary<string, string> requiresDictionary)
		{
			System.Collections.Generic.Dictionary<string, string> given = new System.Collections.Generic.Dictionary<string, string>(requiresDictionary);
			requiresDictionary.Clear();
			base.InitializeRequiresDictionary(directiveName, requiresDictionary);
			foreach (System.Collections.Generic.KeyValuePair<string, string> value in given)
			{
				string key = System.Linq.Enumerable.FirstOrDefault(requiresDictionary.Keys, k => string.Equals(k, value.Key, System.StringComparison.OrdinalIgnoreCase));
				requiresDictionary[key ?? value.Key] = value.Value == null ? null : value.Value.TrimStart('=').Trim().Trim('\'');
			}
		}
	}
}
