using System;

namespace de.BrileTia.Core {
	/// <summary>
	/// Basisklasse der Exceptions dieser Bibliothek
	/// </summary>
	public class LSException : Exception {
		public LSException () {
		}

		/// <summary>
		/// innerException is optional, so a message alone is enough.
		/// </summary>
		public LSException (string message, Exception innerException = null) : base (message, innerException) {
		}
	}
}
