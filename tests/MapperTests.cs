/*
 * Exercises the attribute-driven mapper. Properties marked Mappable are filled from dictionaries
 * or data records by field name. The attribute supplies the field name, the maximum string length,
 * a fallback for null and the flags. The same metadata drives several other tasks: extracting
 * primary keys and values, naming tables and fields, finding relations between types, detecting
 * changes, merging, and checking string lengths. Properties without Mappable take no part.
 */
using System;
using System.Collections.Generic;
using System.Data;
using de.BrileTia.Core.Mapper;
using Xunit;

namespace LS.Tests
{
    public class MapperTests
    {
        /// <summary>
        /// Overrides the table name; Order has no such attribute, so its class name is used.
        /// </summary>
        [TableName("customers")]
        public class Customer : MappableObject
        {
            /// <summary>
            /// The field name "cust_id" differs from the property name, and lookups by field use
            /// it.
            /// </summary>
            [Mappable("cust_id"), PrimaryKey]
            public int Id { get; set; }

            /// <summary>
            /// Longer strings are cut when mapped ("Alexander" becomes "Alexa"), and
            /// ValidateStringLengths throws for them.
            /// </summary>
            [Mappable(MaxStringLength = 5)]
            public string Name { get; set; }

            /// <summary>
            /// Null and DBNull map to 7.
            /// </summary>
            [Mappable(FallbackValueIfNull = 7)]
            public int Level { get; set; }

            /// <summary>
            /// With FieldFlags.None, the name matches only with exact case, so "code" is skipped
            /// while "Code" is set. An empty string also stays empty here, whereas the default
            /// flags turn it into null.
            /// </summary>
            [Mappable(Flags = FieldFlags.None)]
            public string Code { get; set; }

            /// <summary>
            /// Has no Mappable attribute, so the "NotMapped" key is ignored.
            /// </summary>
            public string NotMapped { get; set; }
        }

        public class Order : MappableObject
        {
            [Mappable, PrimaryKey]
            public int OrderId { get; set; }

            [Mappable, Relation(typeof(Customer), nameof(Customer.Id)), ForeignKey(typeof(Customer), nameof(Customer.Id))]
            public int CustomerId { get; set; }
        }

        public class Unrelated : MappableObject
        {
            [Mappable]
            public int X { get; set; }
        }

        /// <summary>
        /// Relates the type to itself through ParentId.
        /// </summary>
        public class Node : MappableObject
        {
            [Mappable, PrimaryKey]
            public int Id { get; set; }

            [Mappable, Relation(typeof(Node), nameof(Id))]
            public int ParentId { get; set; }
        }

        [Fact]
        public void MapsDictionariesAndDataRecordsByMappableNames()
        {
            // Under the default flags, keys match without regard to case ("CUST_ID", "name"), and
            // the string "4" is converted to the int 4.
            var c = MappableObject.Map<Customer>(new Dictionary<string, object>
            {
                { "CUST_ID", "4" }, { "name", "Alexander" }, { "Level", null }, { "code", "lower" }, { "NotMapped", "x" }
            });
            Assert.Equal(4, c.Id);
            Assert.Equal("Alexa", c.Name);
            Assert.Equal(7, c.Level);
            Assert.Null(c.Code);
            Assert.Null(c.NotMapped);

            c.Map("Code", "");
            Assert.Equal("", c.Code);
            c.Map("NAME", "");
            Assert.Null(c.Name);
            c.Map("Code", "Exact");
            Assert.Equal("Exact", c.Code);

            var table = new DataTable();
            table.Columns.Add("cust_id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Level", typeof(int));
            table.Rows.Add(9, "Bo", DBNull.Value);
            // Mapping reads the row the reader currently points at, so Read must come first; the
            // DBNull Level becomes the fallback 7.
            using (var reader = table.CreateDataReader())
            {
                Assert.True(reader.Read());
                var fromRecord = MappableObject.Map<Customer>(reader);
                Assert.Equal(9, fromRecord.Id);
                Assert.Equal("Bo", fromRecord.Name);
                Assert.Equal(7, fromRecord.Level);
            }
        }

        [Fact]
        public void KeysTableNamesValuesAndRelations()
        {
            var c = new Customer { Id = 3, Name = "", Level = 2, Code = "X" };
            // GetValues leaves out primary keys unless passed true, which makes 4 entries. The
            // empty Name is reported as null.
            Assert.Equal(new Dictionary<string, object> { { "cust_id", 3 } }, c.GetPrimaryValues());
            Assert.Equal(new Dictionary<string, object> { { "Name", null }, { "Level", 2 }, { "Code", "X" } }, c.GetValues());
            Assert.Equal(4, c.GetValues(true).Count);
            Assert.Equal(3, c.GetValue("cust_id"));
            Assert.Throws<InvalidOperationException>(() => c.GetValue("missing"));
            Assert.Equal("customers", c.GetTableName());
            Assert.Equal("Order", MappableObject.GetTableName<Order>());
            // The field name is qualified with the table name unless false is passed.
            Assert.Equal("customers.cust_id", MappableObject.GetFieldByPropertyName<Customer>(nameof(Customer.Id)));
            Assert.Equal("Name", MappableObject.GetFieldByPropertyName<Customer>(nameof(Customer.Name), false));
            Assert.Equal(3, c.GetValueByProperty(nameof(Customer.Id)));

            // The left side belongs to the first type argument. The relation declared on Order is
            // found from either side, while an unrelated pair throws an exception naming the type
            // it failed on.
            MappableObject.GetRelation<Order, Customer>(out var left, out var right);
            Assert.Equal(nameof(Order.CustomerId), left.Property.Name);
            Assert.Equal(nameof(Customer.Id), right.Property.Name);
            MappableObject.GetRelation<Customer, Order>(out left, out right);
            Assert.Equal(nameof(Customer.Id), left.Property.Name);
            Assert.Equal(nameof(Order.CustomerId), right.Property.Name);
            var ex = Assert.Throws<RelationNotFoundException>(() => MappableObject.GetRelation<Customer, Unrelated>(out left, out right));
            Assert.Contains(typeof(Unrelated).FullName, ex.Message);

            // For a self relation, the left side is the property that carries the Relation
            // attribute.
            Assert.True(MappableObject.TryGetRelation<Node, Node>(out left, out right));
            Assert.Equal(nameof(Node.ParentId), left.Property.Name);
            Assert.Equal(nameof(Node.Id), right.Property.Name);

            var fk = MappableObject.GetMap(typeof(Order)).FindFieldByPropertyName(nameof(Order.CustomerId)).ForeignKey;
            Assert.Equal(typeof(Customer), fk.Type);
            Assert.Equal(nameof(Customer.Id), fk.Property.Name);
        }

        [Fact]
        public void ChangedMergeAndStringLengths()
        {
            var a = new Customer { Id = 1, Name = "A", Level = 0, Code = "" };
            var b = new Customer { Id = 2, Name = "B", Level = 5, Code = "C" };
            // Returns b's values where they differ from a's, keyed by field name; the primary key
            // is included only when passed true, and an object compared with itself gives nothing.
            Assert.Equal(new Dictionary<string, object> { { "Name", "B" }, { "Level", 5 }, { "Code", "C" } }, a.GetChanged(b, false));
            Assert.Equal(4, a.GetChanged(b, true).Count);
            Assert.Empty(a.GetChanged(a, true));

            // a keeps its non-empty Name and its Id but takes b's values where it held 0 or an
            // empty string.
            MappableObject.Merge(a, b);
            Assert.Equal("A", a.Name);
            Assert.Equal(5, a.Level);
            Assert.Equal("C", a.Code);
            Assert.Equal(1, a.Id);

            MappableObject.ValidateStringLengths(a);
            a.Name = "toolong";
            // The exception carries the actual length, 7, and the field it was raised for.
            var ex = Assert.Throws<ValidateStringLengthException>(() => MappableObject.ValidateStringLengths(a));
            Assert.Equal(7, ex.ActualLength);
            Assert.Equal(nameof(Customer.Name), ex.Field.Property.Name);
        }

        [Fact]
        public void UnmappableValueThrowsMapException()
        {
            var c = new Customer();
            // A failed conversion is wrapped in a MapException that names the property and keeps
            // the ChangeTypeException as its inner exception.
            var ex = Assert.Throws<MapException>(() => c.Map("Level", "abc"));
            Assert.Contains(nameof(Customer.Level), ex.Message);
            Assert.IsType<de.BrileTia.Core.ChangeTypeException>(ex.InnerException);
        }
    }
}
