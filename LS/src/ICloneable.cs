/*
 * A typed variant of System.ICloneable whose Clone returns T instead of object.
 */
namespace de.BrileTia.Core {
	public interface ICloneable<out T> : System.ICloneable {
		T Clone ();
	}
}
