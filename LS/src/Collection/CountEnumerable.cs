/*
 * Wraps a sequence so that enumerating it yields each element paired with its zero-based position,
 * counted by CountEnumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace de.BrileTia.Core.Collection {
	public class CountEnumerable<T> : IEnumerable<KeyValuePair<int, T>> {
		public CountEnumerable (IEnumerable<T> enumerable) {
			Enumerable = enumerable;
		}

		/// <summary>
		/// The underlying enumerable.
		/// </summary>
		public IEnumerable<T> Enumerable { get; }

		public IEnumerator<KeyValuePair<int, T>> GetEnumerator () {
			// Each call starts a fresh CountEnumerator over a new underlying enumerator, so the
			// indexes restart at zero.
			return new CountEnumerator<T> (Enumerable.GetEnumerator ());
		}

		IEnumerator IEnumerable.GetEnumerator () {
			return GetEnumerator ();
		}
	}
}
