using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Represents information about a IMappable object for mapping
    /// </summary>
    [DebuggerDisplay("{TableName} Type={Type}, Fields={Fields.Count}")]
	public class TypeMap : IEnumerable<FieldInfo>
	{
        /// <summary>
        /// Fields wraps the given list rather than copying it. Create hands over a fresh list that
        /// nothing else keeps.
        /// </summary>
        private TypeMap(Type type, string tablename, IList<FieldInfo> fields)
        {
            this.TableName = tablename;
            this.Type = type;
            this.Fields = new ReadOnlyCollection<FieldInfo>(fields);
            List<FieldInfo> pkeys = new List<FieldInfo>();
            foreach (var item in fields)
            {
                // Primary keys are collected once here, in the same order as Fields.
                if ((item.Flags & FieldFlags.PrimaryKey) == FieldFlags.PrimaryKey)
                {
                    pkeys.Add(item);
                }
            }
            this.PrimaryKeys = new ReadOnlyCollection<FieldInfo>(pkeys);
        }        

        /// <summary>
        /// Gets the fields to map
        /// </summary>
        public ReadOnlyCollection<FieldInfo> Fields { get; }

        /// <summary>
        /// Gets the primary key properties
        /// </summary>
        public ReadOnlyCollection<FieldInfo> PrimaryKeys{ get; }

        /// <summary>
        /// Gets the table name 
        /// </summary>
        public string TableName { get; }

        /// <summary>
        /// Gets the type
        /// </summary>
        public Type Type { get; }

        /// <summary>
        /// Constructs a TypeMap from a type and fills its fields from that type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static TypeMap Create(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            // Only MappableObject types can be mapped; any other type throws here.
            if (!typeof(MappableObject).IsAssignableFrom(type))
                throw new ArgumentException("Type is not of MappableObject");
            // The class name is the table name unless TableNameAttribute supplies a non-null one.
            var tableName = type.Name;
            if(Attribute.GetCustomAttribute(type, typeof(TableNameAttribute)) is TableNameAttribute attrib)
            {
                tableName = attrib.TableName ?? type.Name;
            }
            //🠗🠗🠗🠗🠗🠗🠗🠗🠗🠗 Search all fields in the class through reflection and convert them to FieldInfo objects
            List<FieldInfo> fields = new List<FieldInfo>();
            // Only public instance properties are considered. Reflection does not guarantee
            // property order, so do not rely on the order of Fields or on which field FindField
            // matches first.
            foreach (var item in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                fields.AddIfNotNull(FieldInfo.Create(item));
            }
            return new TypeMap(type, tableName, fields);
        }

        /// <summary>
        /// Finds a field by its name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public FieldInfo FindField(string name, MapDirection direction)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            foreach (var item in Fields)
            {
                // The first field that matches name and direction wins.
                if (item.Matches(name, direction))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Finds a field by a property name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public FieldInfo FindFieldByPropertyName(string name)
        {
            foreach (var item in Fields)
            {
                // Exact, case-sensitive CLR property name, with no direction check.
                if (item.Property.Name == name)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Gets the enumerator of the field enumerable in TypeMap
        /// </summary>
        /// <returns></returns>
        public IEnumerator<FieldInfo> GetEnumerator()
        {
            return Fields.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Fields.GetEnumerator();
        }

        /// <summary>
        /// Maps a value of a into a field by its fieldname
        /// </summary>
        /// <param name="fieldname"></param>
        /// <param name="value"></param>
        /// <param name="target"></param>
        public void MapToObject(string fieldname, object value, object target)
        {
            // Names without a ToObject field are ignored without an error.
            FindField(fieldname, MapDirection.ToObject)?.MapValueToObject(value, target);
        }

        /// <summary>
        /// Try to Gets the relation between a to a related type by their FieldInfo objects
        /// </summary>
        /// <param name="type"></param>
        /// <param name="thisField"></param>
        /// <param name="typeField"></param>
        /// <returns></returns>
        public bool TryGetRelationFor(Type type, out FieldInfo thisField, out FieldInfo typeField)
        {
            foreach (var item in Fields)
            {
                if (item.Relation != null)
                {
                    // IsAssignableFrom means a relation to a base type also matches a derived
                    // type. The first such field in Fields wins.
                    if (item.Relation.Map.Type.IsAssignableFrom(type))
                    {
                        thisField = item;
                        typeField = item.Relation.Field;
                        return true;
                    }
                }
            }
            thisField = null;
            typeField = null;
            return false;
        }
	}
}
