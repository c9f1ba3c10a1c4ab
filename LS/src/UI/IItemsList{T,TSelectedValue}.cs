using System.Collections.Generic;

namespace de.BrileTia.Core.UI {
	/// <summary>
	/// Interface für eine einfache Itemliste
	/// </summary>
	public interface IItemsList<out T, TSelectedValue> : IItemsList {
		/// <summary>
		/// Die geladenen Items
		/// </summary>
		new IEnumerable<T> Items { get; }

		/// <summary>
		/// Das Item, das gerade ausgewählt wurde
		/// </summary>
		new T SelectedItem { get; }

		/// <summary>
		/// ID des aktuell ausgewählten Items
		/// </summary>
		new TSelectedValue SelectedValue { get; set; }
	}
}
