using System;
using System.Collections;

namespace de.BrileTia.Core.Collection {
	/// <summary>
	/// Stellt eine <see cref="ArrayList"/> dar, die es ermöglicht, eine Callbackfunktion zu definieren, die bei einem Add ausgelöst wird.
	/// </summary>
	public class AddCallbackArrayList : ArrayList {
		private readonly Action<int, object> addedCallback;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="AddCallbackArrayList"/>-Klasse.
		/// </summary>
		/// <param name="addedCallback">Delegatefunktion, die bei einem Hinzufügen eines Objektes ausgelöst wird.</param>
		public AddCallbackArrayList (Action<int, object> addedCallback) : base (1) {
			this.addedCallback = addedCallback;
		}

		/// <summary>
		/// Fügt dem <see cref="T:System.Collections.ArrayList"/> ein Objekt hinzu.
		/// </summary>
		/// <returns>
		/// Der Index, an dem der Wert hinzugefügt wurde.
		/// </returns>
		/// <param name="value">Das <see cref="T:System.Object"/>, das am Ende des <see cref="T:System.Collections.ArrayList"/> hinzugefügt werden soll. Der Wert darf null sein.</param>
		public override int Add (object value) {
			int res = base.Add (value);
			// Runs after the item is stored, with its index. If the callback throws, the item
			// stays in the list. Only Add raises the callback; other insertion members are not
			// overridden.
			addedCallback (res, value);
			return res;
		}
	}
}
