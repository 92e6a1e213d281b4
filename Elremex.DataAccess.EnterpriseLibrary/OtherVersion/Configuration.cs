using System.Configuration;

namespace Elremex.DataAccess.EnterpriseLibrary.Data
{
	internal class Configuration
	{
		/// <summary>
		/// Used as the switch's default value, so tracing stays Off unless configuration sets a
		/// level.
		/// </summary>
		const string _DefaultTraceLevel = "0";
		static Configuration _Instance;

		/// <summary>
		/// Private, so Instance is the only way to obtain an object.
		/// </summary>
		Configuration()
		{	}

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
        /// <summary>
        /// Switch for the "Elremex.DataAccess.EnterpriseLibrary.Data" configuration section.
        /// valid levels are:  0-Off, 1-Error, 2-Warning, 3-Info, 4-Verbose
        /// </summary>
        public static System.Diagnostics.TraceSwitch DataSwitch = new System.Diagnostics.TraceSwitch("Elremex.DataAccess.EnterpriseLibrary.Data", "", _DefaultTraceLevel);
	}
}
