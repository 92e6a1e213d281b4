using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
 
namespace Elremex.Sdml
{
	/// <summary>
	/// The ElremexDomainModelLanguage serializer.
	/// </summary>
	public sealed	class ElremexDomainModelLanguageSerializationHelper : ElremexDomainModelLanguageSerializationHelperBase
	{
		#region Constructor, instance
		
		// The instance.
		private static ElremexDomainModelLanguageSerializationHelper instance;
		
		/// <summary>
		/// The ElremexDomainModelLanguageSerializationHelper constructor.
		/// </summary>
		private ElremexDomainModelLanguageSerializationHelper()
		{
		}
		
		/// <summary>
		/// Gets the ElremexDomainModelLanguage serializer instance.
		/// 
		/// If the instance has been not created before, the method creates it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static ElremexDomainModelLanguageSerializationHelper Instance
		{
			// The debugger steps over this getter instead of into it.
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The private constructor makes this getter the only way to get an instance; the
				// field is never cleared once set, so later reads return the stored object.
				if (instance == null)
				{
					instance = new ElremexDomainModelLanguageSerializationHelper();
				}
				return instance;
			}
		}
		#endregion
	}
}
