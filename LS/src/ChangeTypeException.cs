using System;

namespace de.BrileTia.Core {
	/// <summary>
	/// Exception, wenn ein Wert nicht in den Zieltyp umgewandelt werden kann
	/// </summary>
	public class ChangeTypeException : LSException {
		/// <summary>
		/// A null value shows as '' with the type "null". targetType must not be null.
		/// </summary>
		public ChangeTypeException (object value, Type targetType, Exception innerException)
			: base ($"Value '{value}' ({value?.GetType ().FullName ?? "null"}) can not be changed to type {targetType.FullName}", innerException) {
		}
	}
}
