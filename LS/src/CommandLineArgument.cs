using System;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.Core {
	/// <summary>
	/// Zugriff auf die Argumente der Befehlszeile
	/// </summary>
	public static class CommandLineArgument {
		/// <summary>
		/// Gibt den rohen Text nach "name=" des ersten Arguments zurück, das damit beginnt (ohne Groß- / Kleinschreibung), sonst den Default-Wert.
		/// </summary>
		public static string GetRawParameterValue (string name, string defaultValue) {
			// Skip(1) drops element zero, which GetCommandLineArgs fills with the program itself.
			return GetRawParameterValue (Environment.GetCommandLineArgs ().Skip (1), name, defaultValue);
		}

		/// <summary>
		/// Gibt an, ob ein Argument dem Kommando entspricht (ohne Groß- / Kleinschreibung).
		/// </summary>
		public static bool CommandLineArgsContainCommand (string command) {
			return CommandLineArgsContainCommand (Environment.GetCommandLineArgs ().Skip (1), command);
		}

		internal static string GetRawParameterValue (IEnumerable<string> args, string name, string defaultValue) {
			string prefix = name + "=";
			foreach (string arg in args) {
				// The first match wins. The name is compared case-insensitively but the value
				// keeps its case: "Port=" matches "port=8080" and returns "8080".
				if (arg.StartsWith (prefix, StringComparison.OrdinalIgnoreCase)) {
					return arg.Substring (prefix.Length);
				}
			}
			// Also returned when no arguments are given or none has the prefix.
			return defaultValue;
		}

		internal static bool CommandLineArgsContainCommand (IEnumerable<string> args, string command) {
			// The whole argument must equal the command. A prefix or "name=value" form does not
			// match.
			return args.Any (arg => string.Equals (arg, command, StringComparison.OrdinalIgnoreCase));
		}
	}
}
