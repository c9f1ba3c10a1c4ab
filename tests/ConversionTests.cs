/*
 * Exercises the general object and type extensions. ChangeType converts between strings, enums,
 * numbers, booleans, byte arrays and streams. Objects are copied deeply, through XML, or property
 * by property, and then compared. Reflection helpers on Type are checked as well. Each assertion
 * pins one conversion or copy rule, so changing a rule breaks a specific line. Item combines a
 * public list, a private property and a named indexer to show which members each copy method
 * reaches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using de.BrileTia.Core;
using Xunit;

namespace LS.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// Explicit values let the enum-to-int conversion be checked against the declared number
        /// rather than a position.
        /// </summary>
        public enum Color { Red = 1, Green = 2 }

        [Serializable]
        public class Item
        {
            public string Name { get; set; }
            public List<int> Numbers { get; set; }
            /// <summary>
            /// Readable only through GetHidden and SetHidden; the clone tests use it to show that
            /// private state is carried over by DeepClone and CloneProperties.
            /// </summary>
            private int Hidden { get; set; }
            public int GetHidden() => Hidden;
            public void SetHidden(int value) => Hidden = value;
            /// <summary>
            /// An indexed property under a custom name; the property-wise copy and compare tests
            /// run with it present and do not fail on it.
            /// </summary>
            [System.Runtime.CompilerServices.IndexerName("Part")]
            public string this[int index] { get { return Name; } set { } }
        }

        /// <summary>
        /// Lacks the Serializable attribute, so DeepClone rejects it with an ArgumentException.
        /// </summary>
        public class NotSerializable
        {
        }

        [Fact]
        public void ChangeTypeRules()
        {
            // Null and DBNull become null for reference and nullable targets. Strings are parsed
            // into the underlying type of a nullable.
            Assert.Null(((object)null).ChangeType<string>());
            Assert.Null(DBNull.Value.ChangeType<int?>());
            Assert.Equal(5, "5".ChangeType<int?>());
            // Enum names are parsed without regard to case ("green"). An enum converts to its name
            // as a string and to its declared number as an int.
            Assert.Equal(Color.Green, "green".ChangeType<Color>());
            Assert.Equal("Red", Color.Red.ChangeType<string>());
            Assert.Equal(2, Color.Green.ChangeType<int>());
            // The non-generic overload returns a boxed int, not the enum type.
            Assert.IsType<int>(ObjectExtension.ChangeType(Color.Green, typeof(int)));
            Assert.Equal(1.5, "1.5".ChangeType<double>());
            Assert.Equal(2.25m, "2.25".ChangeType<decimal>());
            // For booleans, "1" and "0" parse to true and false, and a number is true only when it
            // is 1, as 2 gives false.
            Assert.True("1".ChangeType<bool>());
            Assert.False("0".ChangeType<bool>());
            Assert.True(1L.ChangeType<bool>());
            Assert.False(2.ChangeType<bool>());
            // Streams and byte arrays convert into each other in both directions.
            Assert.Equal(new byte[] { 1, 2 }, new MemoryStream(new byte[] { 1, 2 }).ChangeType<byte[]>());
            Assert.Equal(new byte[] { 3 }, new byte[] { 3 }.ChangeType<MemoryStream>().ToArray());
            Assert.Equal(12L, 12.ChangeType<long>());

            // Failures are wrapped in ChangeTypeException. The original exception is kept as
            // InnerException, and the message names both the input value and the target type's
            // full name. Null converted to a non-nullable int fails with an ArgumentNullException
            // inside.
            var ex = Assert.Throws<ChangeTypeException>(() => "yes".ChangeType<bool>());
            Assert.IsType<FormatException>(ex.InnerException);
            Assert.Contains("yes", ex.Message);
            Assert.Contains("System.Boolean", ex.Message);
            Assert.IsType<ArgumentNullException>(Assert.Throws<ChangeTypeException>(() => ((object)null).ChangeType<int>()).InnerException);
        }

        [Fact]
        public void ClonesAndComparesObjects()
        {
            var item = new Item { Name = "a", Numbers = new List<int> { 1, 2 } };
            item.SetHidden(3);

            // The deep clone holds a new list with equal contents, and the private value 3 is
            // carried over.
            var deep = item.DeepClone();
            Assert.NotSame(item.Numbers, deep.Numbers);
            Assert.Equal(item.Numbers, deep.Numbers);
            Assert.Equal(3, deep.GetHidden());
            Assert.Throws<ArgumentException>(() => new NotSerializable().DeepClone());

            var xml = item.DeepCloneXML();
            Assert.Equal("a", xml.Name);
            Assert.Equal(item.Numbers, xml.Numbers);
            item.Name = "ä";
            // The encoding given to XmlSerializeString must also be passed to XmlDeserialize; the
            // non-ASCII name shows that the text survives the UTF-16 round trip. Without an
            // encoding, the output still starts with an XML declaration.
            string utf16 = item.XmlSerializeString(System.Text.Encoding.Unicode);
            Assert.Contains("<Name>ä</Name>", utf16);
            Assert.Equal("ä", utf16.XmlDeserialize<Item>(System.Text.Encoding.Unicode).Name);
            Assert.StartsWith("<?xml", item.XmlSerializeString(), StringComparison.Ordinal);
            item.Name = "a";

            // The copy is shallow: both objects share the same list instance, yet the private
            // value is copied through both the typed and the object overload.
            var shallow = item.CloneProperties();
            Assert.Same(item.Numbers, shallow.Numbers);
            Assert.Equal(3, shallow.GetHidden());
            var untyped = (Item)((object)item).CloneProperties();
            Assert.Equal(3, untyped.GetHidden());

            var target = new Item();
            ((object)target).UpdateProperties((object)item);
            Assert.Equal("a", target.Name);
            Assert.Throws<ArgumentException>(() => ((object)target).UpdateProperties((object)"x"));

            Assert.True(item.PropertiesAreEqual(shallow));
            shallow.Name = "b";
            Assert.False(item.PropertiesAreEqual(shallow));
            // Comparison is false when either side is null or when the types differ, as with a
            // tuple against an Item.
            Assert.False(item.PropertiesAreEqual(null));
            Assert.False(((Item)null).PropertiesAreEqual(item));
            Assert.False(item.PropertiesAreEqual<object>(Tuple.Create(1, 2, 3)));

            Assert.True(0.IsDefaultValue());
            Assert.True(((object)null).IsDefaultValue());
            // An empty string is not the default of string, so only null and 0 count here.
            Assert.False("".IsDefaultValue());
            Assert.False(1.IsDefaultValue());
        }

        [Fact]
        public void TypeExtensionRules()
        {
            Assert.True(typeof(string).CanBeNull());
            Assert.True(typeof(int?).CanBeNull());
            Assert.False(typeof(int).CanBeNull());
            Assert.Equal(0, typeof(int).GetDefault());
            Assert.Null(typeof(string).GetDefault());
            // CreateInstance needs a type that implements the requested interface; string does not
            // implement IList<int>, so the call throws.
            Assert.IsType<List<int>>(typeof(List<int>).CreateInstance<IList<int>>());
            Assert.Throws<ArgumentException>(() => typeof(string).CreateInstance<IList<int>>());
            Assert.True(typeof(List<int>).ImplementsInterface(typeof(IList<int>)));
            Assert.False(typeof(string).ImplementsInterface(typeof(IList<int>)));
            // The second argument must be an interface; passing object throws instead of returning
            // false.
            Assert.Throws<ArgumentException>(() => typeof(string).ImplementsInterface(typeof(object)));
            Assert.Equal("ConversionTests", typeof(ConversionTests).GetLSDescription());
            // Without the flag, the description falls back to the type name; with the flag set to
            // true, the call throws InvalidOperationException for this type.
            Assert.Throws<InvalidOperationException>(() => typeof(ConversionTests).GetLSDescription(true));

            Assert.True(typeof(Dictionary<string, int>).TryGetDicitonaryTypes(out var key, out var value));
            Assert.Equal(typeof(string), key);
            Assert.Equal(typeof(int), value);
            Assert.False(typeof(List<int>).TryGetDicitonaryTypes(out key, out value));
            Assert.True(typeof(List<int>).TryGetListType(out value));
            Assert.Equal(typeof(int), value);
            // Arrays are not reported as list types, even though they have an element type.
            Assert.False(typeof(int[]).TryGetListType(out value));
            // Returns one entry per requested name, in order, with null where no property matches.
            Assert.Equal(new[] { "Name", null }, Array.ConvertAll(typeof(Item).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, "Name", "Missing"), p => p?.Name));
        }
    }
}
