/*
 * Exposes one lazily created Configuration instance and a static TraceSwitch for data-access
 * tracing, whose level "0" (Off) applies unless application configuration sets another.
 */
using System.Diagnostics;

namespace Elremex.DataAccess.Data
{
	internal class Configuration
	{
		#region Class Variables
		private const string _DefaultTraceLevel = "0";

		private static Configuration _Instance;
		#endregion Class Variables

		#region Constructors
		private Configuration() { }

		#endregion Constructors

		#region Properties
		public static Configuration Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new Configuration();
				}
				return _Instance;
			}
		}
		#endregion Properties

		#region Registry Keys
		/// <summary>
		/// Being static, this switch exists without Instance ever being read.
		/// </summary>
		public static TraceSwitch DataSwitch = new TraceSwitch("Elremex.DataAccess.Data", "", _DefaultTraceLevel);
		#endregion Registry Keys
	}
}
