namespace Elremex.DataAccess.EnterpriseLibrary.Data
{
  using System.Diagnostics;

  /// <summary>
  /// Provides the Configuration of the Elremex.EnterpriseLibrary.3.dll
  /// It allows us to customized the behavior of the assembly
  /// </summary>
  internal class Configuration
  {
    /// <summary>
    /// Level "0" is TraceLevel.Off, so nothing is traced unless the application configuration
    /// raises the switch.
    /// </summary>
    private const string _DefaultTraceLevel = "0";
    private static Configuration _Instance;

    private Configuration() { }

    public static Configuration Instance
    {
      get
      {
        // Created on first access and reused for every later call.
        if (_Instance == null)
        {
          _Instance = new Configuration();
        }
        return _Instance;
      }
    }

    // The Trace settings can be configured in a configuration (exe.config) using the <trace> <listeners>, to set the File name 
    // you need to do the following
    // <add name="FileLog" type="System.Diagnostics.TextWriterTraceListener, System, Version=2.0.0.0, Culture=Neutral, PublicKeyToken=B77A5C561934E089, processorArchitecture=x86" initializeData="FileLogWriter" />
    // And you need to register it in the <switch> using the following notation
    // <add name="name" initializeData="filename">
    //     <listeners>
    //       <add name="FileLog" />
    //     </listeners>
    //   </add>
    public static TraceSwitch DataSwitch = new TraceSwitch("Elremex.DataAccess.EnterpriseLibrary.Data", "", _DefaultTraceLevel);
  }
}
