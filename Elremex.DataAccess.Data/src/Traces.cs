/*
 * Both public methods go through one formatter that puts "Before X" or "After X" in front of the
 * command text. It writes a single trace line, using the switch's display name as the category.
 */
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Elremex.DataAccess.Data
{
	/// <summary>
	/// Writes the commands a data mapper runs to the trace listeners: their text at Info, their
	/// parameters at Verbose.
	/// </summary>
	public static class Traces
	{
		#region Methods
		public static void TraceBeforeCommand(TraceSwitch traceSwitch, DbCommand command, string method)
		{
			TraceCommand(traceSwitch, command, "Before " + method);
		}

		public static void TraceAfterCommand(TraceSwitch traceSwitch, DbCommand command, string method)
		{
			TraceCommand(traceSwitch, command, "After " + method);
		}

		private static void TraceCommand(TraceSwitch traceSwitch, DbCommand command, string step)
		{
			// Below Info nothing is built or written, so tracing costs little when it is off.
			if (!traceSwitch.TraceInfo)
			{
				return;
			}

			StringBuilder text = new StringBuilder();

			text.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}", step, command.CommandText);

			if (traceSwitch.TraceVerbose)
			{
				foreach (DbParameter parameter in command.Parameters)
				{
					// Parameters follow the text as " [name=value]", for example " [@id=5]";
					// invariant culture keeps numbers and dates formatted the same on every
					// machine.
					text.AppendFormat(CultureInfo.InvariantCulture, " [{0}={1}]", parameter.ParameterName, parameter.Value);
				}
			}

			Trace.WriteLine(text.ToString(), traceSwitch.DisplayName);
		}
		#endregion Methods
	}
}
