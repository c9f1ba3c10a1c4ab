using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace de.BrileTia.Core.Collection {
	/// <summary>
	/// Represents a collection that
	/// also offers an AddRange for items.
	/// </summary>
	/// <typeparam name="T">The type of elements in the collection.</typeparam>
	public class CollectionAddRange<T> : Collection<T> {
		/// <summary>
		/// New instance of the <see cref="CollectionAddRange{T}"/> class that is empty
		/// and has default initial capacity.
		/// </summary>
		public CollectionAddRange () {
		}

		/// <summary>
		/// New instance of the <see cref="CollectionAddRange{T}"/> class that contains
		/// elements copied from the specified list.
		/// </summary>
		/// <param name="items">The items added in the collection.</param>
		public CollectionAddRange (params T[] items) {
			// An explicit null array leaves the collection empty instead of throwing.
			if (items != null) {
				AddRange (items);
			}
		}

		/// <summary>
		/// New instance of the <see cref="CollectionAddRange{T}"/> class that contains
		/// elements copied from the specified list.
		/// </summary>
		/// <param name="items">The items added in the collection.</param>
		public CollectionAddRange (IEnumerable<T> items) {
			if (items != null) {
				AddRange (items);
			}
		}

		/// <summary>
		/// Adds the range of items into the collection.
		/// </summary>
		public void AddRange (IEnumerable<T> items) {
			foreach (T item in items) {
				// Every item goes through Add, so subclasses overriding InsertItem see each
				// element.
				Add (item);
			}
		}

		/// <summary>
		/// Adds the range of items into the collection.
		/// </summary>
		/// <param name="items">The items to add in the collection.</param>
		public void AddRange (params T[] items) {
			// The cast selects the IEnumerable overload; without it this call would recurse into
			// itself.
			AddRange ((IEnumerable<T>)items);
		}
	}
}
