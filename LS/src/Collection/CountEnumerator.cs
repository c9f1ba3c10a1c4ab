using System.Collections;
using System.Collections.Generic;

namespace de.BrileTia.Core.Collection {
	public class CountEnumerator<T> : IEnumerator<KeyValuePair<int, T>> {
		public CountEnumerator (IEnumerator<T> enumerator) {
			Enumerator = enumerator;
			// Starts at -1 so the first successful MoveNext yields index 0.
			CurrentIndex = -1;
		}
		/// <summary>
		/// The current element.
		/// </summary>
		public KeyValuePair<int, T> Current => new KeyValuePair<int, T> (CurrentIndex, Enumerator.Current);

		/// <summary>
		/// The current element.
		/// </summary>
		object IEnumerator.Current => Current;

		/// <summary>
		/// The index of the current element.
		/// Negative one indicates that the enumeration is yet to start (<see cref="MoveNext"/> has not been called)
		/// </summary>
		public int CurrentIndex { get; private set; }

		/// <summary>
		/// The underlying enumerator.
		/// </summary>
		public IEnumerator<T> Enumerator { get; }

		/// <summary>
		/// Disposes the underlying enumerator.
		/// </summary>
		public void Dispose () {
			// The wrapper owns the wrapped enumerator and disposes it.
			Enumerator.Dispose ();
		}

		/// <summary>
		/// Moves to the next element in the enumeration.
		/// </summary>
		/// <returns>True if there are more elements.</returns>
		public bool MoveNext () {
			var res = Enumerator.MoveNext ();
			if (res) {
				// Counts only successful moves, so after the end CurrentIndex stays at the last
				// element's index, which is the element count minus one.
				CurrentIndex++;
			}
			return res;
		}

		/// <summary>
		/// Resets the enumerator.
		/// </summary>
		public void Reset () {
			Enumerator.Reset ();
			// Resets the index only after the underlying Reset returns; if that throws, the index
			// is left unchanged.
			CurrentIndex = -1;
		}
	}
}
