using System.Collections.Generic;
using System.Data;

namespace de.BrileTia.Core.Mapper {
	/// <summary>
	/// Schnittstelle für das Mapping in einem Datenbank-Result-Element
	/// </summary>
	public interface IMappable {
		/// <summary>
		/// Gibt eine Aufstellung mit Feld/Wert-Zuordnung nur von den Primärschlüsseln zurück, die für eine Updateanweisung notwendig ist.
		/// </summary>
		Dictionary<string, object> GetPrimaryValues();

		/// <summary>
		/// Einfacher und langsamer Weg, alle Komponenten direkt anzusprechen und manuell zuzuordnen. Sollte nur zum Debuggen genutzt werden.
		/// </summary>
		void Map(IDataRecord dataRecord);

		/// <summary>
		/// Gibt eine Aufstellung mit Feld/Wert-Zuordnung 
		/// </summary>
		/// <param name="includePrimaryKeys">Primärschlüssel mit einbeziehen?</param>
		Dictionary<string, object> GetValues(bool includePrimaryKeys = false);

		/// <summary>
		/// Einfache Zuordnung zum Mapper. 
		/// </summary>
		void Map(Dictionary<string, object> fieldValues);

		/// <summary>
		/// Tabelle, die dem Element zugeordnet ist
		/// </summary>
		string GetTableName();
	}
}
