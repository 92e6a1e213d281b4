/*
 * Provides a single lazily created Configuration instance alongside a shared static TraceSwitch
 * field.
 */
using System.Configuration;
using System.Diagnostics;

namespace Elremex.DataRules
{
    class Configuration
    {
        const string _DefaultTraceLevel = "0"; //TraceLevelOff

        public static TraceSwitch Switch;

        #region Constructor

        /// <summary>
        /// Private so that instances come only through the Instance property.
        /// </summary>
        private Configuration()
        {
        }

        private static Configuration _Instance;

        public static Configuration Instance
        {
            get
            {
                // Created on first access; later reads return the same object.
                if (_Instance == null)
                {
                    _Instance = new Configuration();
                }
                return _Instance;
            }
        }
        #endregion
    }
}
