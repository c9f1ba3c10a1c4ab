using System.Windows.Input;

namespace de.BrileTia.Core.UI {
	/// <summary>
	/// Interface für ein editierbare Liste.
	/// </summary>
	public interface IItemsEditList : IItemsList {
		/// <summary>
		/// Command für das hinzufügen
		/// </summary>
		ICommand AddCommand { get; }

		/// <summary>
		/// Command für das ändern
		/// </summary>
		ICommand ChangeCommand { get; }

		/// <summary>
		/// Command für das löschen
		/// </summary>
		ICommand DeleteCommand { get; }
	}
}
