using System;

namespace de.BrileTia.Core.Mapper {
	[Flags]
	public enum MapDirection {
		/// <summary>
		/// -1 sets every bit, so a HasFlag test for any direction succeeds for Auto.
		/// </summary>
		Auto=-1,
		/// <summary>
		/// Deaktiviert die automatische Zuordnung!
		/// </summary>
		None=0,
		/// <summary>
		/// Lese-Zugriff SQL(Result) -> Klasse
		/// </summary>
		ToObject=1,
		/// <summary>
		/// Schreib-Zugriff Klasse -> SQL(Queries: Insert/Update)
		/// </summary>
		FromObject=2,
		Both=ToObject|FromObject
	}
}
