namespace de.BrileTia.Core.UI {
	/// <summary>
	/// Interface für Controls, die eine Ladebildschirm anzeigen
	/// </summary>
	public interface IIsLoading {
		/// <summary>
		/// Gibt an, ob das Control gerade lädt.
		/// </summary>
		bool IsLoading { get; set; }
	}
}
