/*
 * Pins down the core collection helpers with concrete inputs and outputs: a list with an add
 * callback, range-adding collections, counting enumerators, list, array, dictionary and enumerable
 * extensions, and enumerating the lines of a TextReader.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.Core.Collection;
using Xunit;

namespace LS.Tests
{
    public class CollectionTests
    {
        [Fact]
        public void CollectionTypes()
        {
            var added = new List<string>();
            // The callback gets the new index and the item. A null item formats as empty text,
            // which gives "1:".
            var list = new AddCallbackArrayList((i, o) => added.Add(i + ":" + o));
            list.Add("a");
            list.Add(null);
            Assert.Equal(new[] { "0:a", "1:" }, added);

            var coll = new CollectionAddRange<int>(1, 2);
            coll.AddRange(new List<int> { 3 });
            Assert.Equal(new[] { 1, 2, 3 }, coll);
            // A null array produces an empty collection instead of throwing.
            Assert.Empty(new CollectionAddRange<int>((int[])null));

            var counted = new[] { "x", "y" }.ToCountEnumerable().ToList();
            Assert.Equal(new[] { new KeyValuePair<int, string>(0, "x"), new KeyValuePair<int, string>(1, "y") }, counted);
            var enumerator = new CountEnumerator<string>(new List<string> { "x" }.GetEnumerator());
            // Before the first MoveNext, CurrentIndex is -1.
            Assert.Equal(-1, enumerator.CurrentIndex);
        }

        [Fact]
        public void ListAndArrayExtensions()
        {
            var list = new List<string> { "", null, "a", "", "b", "" };
            // Trim with no arguments removes null and empty entries at both ends but keeps the
            // inner empty string, which leaves "a","","b".
            list.Trim();
            Assert.Equal(new[] { "a", "", "b" }, list);
            var back = new List<string> { "", "a", "" };
            // With (false, true) only the end is trimmed, so the leading empty string stays.
            back.Trim(false, true);
            Assert.Equal(new[] { "", "a" }, back);
            Assert.True(list.TryGet(2, out string got));
            Assert.Equal("b", got);
            Assert.False(list.TryGet(3, out got));
            // TrySet beyond the end fails unless the third argument is true; in that case the list
            // is padded with null, so index 3 is null and index 4 is "x".
            Assert.False(list.TrySet(4, "x"));
            Assert.True(list.TrySet(4, "x", true));
            Assert.Equal(new[] { "a", "", "b", null, "x" }, list);

            int[] arr = { 1, 2, 3 };
            // Add returns a new, longer array, but with no items it returns the same instance.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, arr.Add(4, 5));
            Assert.Same(arr, arr.Add());
            // ChangeLength truncates or pads with default(int) = 0.
            Assert.Equal(new[] { 1, 2 }, arr.ChangeLength(2));
            Assert.Equal(new[] { 1, 2, 3, 0 }, arr.ChangeLength(4));
            // An index out of range gives default(int) = 0.
            Assert.Equal(0, arr.GetOrDefault(3));
            Assert.Equal(new[] { 1, 9, 2, 3 }, arr.Insert(new[] { 9 }, 1));
            Assert.Equal(new[] { 2, 3 }, arr.SubArray(1));
            // SubList(2,3) takes three items starting at index 2. The one-argument form, as
            // asserted next, yields the first two items.
            Assert.Equal(new[] { 2, 3, 4 }, Enumerable.Range(0, 7).ToList().SubList(2, 3));
            Assert.Equal(new[] { 0, 1 }, Enumerable.Range(0, 7).ToList().SubList(2));
            var target = new int[4];
            // Copying starts at index 2 of target, and only two slots remain, so 1 and 2 are
            // copied and 3 is left out.
            arr.SetToArray(target, 2);
            Assert.Equal(new[] { 0, 0, 1, 2 }, target);
        }

        [Fact]
        public void DictionaryAndEnumerableExtensions()
        {
            var dict = new Dictionary<string, string>();
            // These Add overloads take factories for the value or for the whole pair. AddIfNotNull
            // skips the null value, so "c" is absent and the keys stay in insertion order a, b, d.
            dict.Add("a", () => "1");
            dict.Add(() => new KeyValuePair<string, string>("b", "2"));
            dict.AddIfNotNull("c", null);
            dict.AddRange(new Dictionary<string, string> { { "d", "4" } });
            Assert.Equal(new[] { "a", "b", "d" }, dict.Keys);

            var numbers = new[] { 1, 2, 3, 4 };
            Assert.True(numbers.Contains(i => i > 3));
            Assert.True(((IEnumerable)numbers).Contains(o => (int)o == 2));
            Assert.Equal(3, numbers.FindItem(i => i > 2));
            // When nothing matches, FindItem returns default(int) = 0.
            Assert.Equal(0, numbers.FindItem(i => i > 9));
            Assert.Equal(new[] { 2, 4 }, numbers.FindItems(i => i % 2 == 0));
            Assert.True(new int[0].IsEmpty());
            // IsEmpty treats a null sequence as empty.
            Assert.True(IEnumerableExtension.IsEmpty(null));

            var coll = new List<string>();
            coll.AddIfNotNull(null);
            coll.AddIfNotNull("x");
            ICollectionExtension.AddRange(coll, new[] { "y" });
            Assert.Equal(new[] { "x", "y" }, coll);
        }

        [Fact]
        public void EnumeratesTheLinesOfATextReader()
        {
            var reader = new StringReader("one\r\ntwo\nthree");
            // Both \r\n and \n end a line. Enumerating the same reader a second time yields
            // nothing because the reader is already at its end.
            Assert.Equal(new[] { "one", "two", "three" }, reader.GetLineEnumerable());
            Assert.Empty(reader.GetLineEnumerable());
        }
    }
}
