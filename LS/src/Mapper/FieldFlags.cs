using System;

namespace de.BrileTia.Core.Mapper {
	/// <summary>
	/// Flags für Standardzuordnung des Feldes
	/// </summary>
	[Flags]
	public enum FieldFlags {
		/// <summary>
		/// Keine Einstellungen vorhanden 
		/// </summary>
		None = 1 << 0,
		/// <summary>
		/// Feld ist Primärschlüssel
		/// </summary>
		PrimaryKey = 1 << 1,
		/// <summary>
		/// String wird auf null gesetzt, wenn nicht ausgefüllt
		/// </summary>
		SetStringToNullIfEmpty = 1 << 2,
		/// <summary>
		/// Bei Suche auf Feldinhalt die Groß- / Kleinschreibung ignorieren
		/// </summary>
		IgnoreCaseOnFieldSearch = 1 << 3
	}
}
