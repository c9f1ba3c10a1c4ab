using System;

namespace de.BrileTia.Core {
	/// <summary>
	/// Schnittstelle für den Zugriff auf eine Exception
	/// </summary>
	public interface IDetailedExceptionInfo {
		/// <summary>
		/// Exception-Typ, der von der Implementierung verarbeitet wird
		/// </summary>
		Type ExceptionType { get; }
		/// <summary>
		/// Gibt verständliche Fehlermeldung zurück
		/// </summary>
		/// <param name="ex">Exception, die verarbeitet werden soll</param>
		string ExceptionToString(Exception ex);

	}
}
