using System.Collections;
using System.ComponentModel;

namespace de.BrileTia.Core.UI {
	/// <summary>
	/// Interface für eine einfache Itemliste
	/// </summary>
	public interface IItemsList : INotifyPropertyChanged {
		/// <summary>
		/// Gibt an, ob die Items geladen werden
		/// </summary>
		bool IsLoading { get; }

		/// <summary>
		/// Die geladenen Items
		/// </summary>
		IEnumerable Items { get; }

		/// <summary>
		/// Das Item, das gerade ausgewählt wurde
		/// </summary>
		INotifyPropertyChanged SelectedItem { get; }

		/// <summary>
		/// ID des aktuell ausgewählten Items
		/// </summary>
		object SelectedValue { get; set; }

		/// <summary>
		/// Gesamt-Anzahl der vorhandenen Items
		/// </summary>
		long TotalItemCount { get; }
	}
}
