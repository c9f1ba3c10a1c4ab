using System.ComponentModel;

namespace de.BrileTia.Core.Mapper {
	/// <summary>
	/// Schnittstelle für ein <see cref="IMappable"/>, das Änderungen seiner Eigenschaften meldet
	/// </summary>
	public interface IMappableNotifyPropertyChanged : IMappable, INotifyPropertyChanged {
	}
}
