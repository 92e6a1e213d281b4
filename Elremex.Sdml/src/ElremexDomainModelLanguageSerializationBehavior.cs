namespace Elremex.Sdml
{
	/// <summary>
	/// Custom XML serialization behavior for Elremex.Sdml.
	/// </summary>
	public sealed class ElremexDomainModelLanguageSerializationBehavior : ElremexDomainModelLanguageSerializationBehaviorBase
	{
		#region Singleton Access
		/// <summary>
		/// Stays null until Instance is first read, since the private constructor leaves no other
		/// way to create one.
		/// </summary>
		private static ElremexDomainModelLanguageSerializationBehavior instance = null;

		/// <summary>
		/// Public access to singleton instance for this serialization behavior.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public static ElremexDomainModelLanguageSerializationBehavior Instance
		{
			get
			{
				// Built on first read of Instance, not at type load; every later read returns this
				// same object.
				if ((instance == null))
				{
					instance = new ElremexDomainModelLanguageSerializationBehavior();
				}
				return instance;
			}
		}
		#endregion

		/// <summary>
		/// Constructor, accessible only through the singleton instance.
		/// </summary>
		private ElremexDomainModelLanguageSerializationBehavior()
		{
		}
	}
}
