using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Abstract implementation of	IMappableObject
    /// </summary>
    [Serializable]
    public abstract class MappableObject : IMappable
    {
        /// <summary>
        /// Gets a field by a property name
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="property"></param>
        /// <param name="includeTableName"></param>
        /// <returns></returns>
        public static string GetFieldByPropertyName<T>(string property, bool includeTableName = true) where T : MappableObject
        {
            // Generic shortcut for the Type overload.
            return GetFieldByPropertyName(typeof(T), property, includeTableName);
        }

        /// <summary>
        /// Gets a field by a property name
        /// </summary>
        /// <param name="type"></param>
        /// <param name="property"></param>
        /// <param name="includeTableName"></param>
        /// <returns></returns>
        public static string GetFieldByPropertyName(Type type, string property, bool includeTableName = true)
        {
            // Looks up by CLR property name and returns the mapped field name. With
            // includeTableName the result is "Table.Field".
            TypeMap map = GetMap(type);
            string fieldName = map.FindFieldByPropertyName(property)?.Name;
            // Also throws when the property exists on the type but is not a mapped field.
            if (fieldName == null)
                throw new NullReferenceException("Property " + property + " not found on Type " + type.FullName);
            if (includeTableName)
                return map.TableName + "." + fieldName;
            return fieldName;
        }

        /// <summary>
        /// Gets a FieldInfo-object that represents all FieldInfo objects in a TypeMap mapped to the specified type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="includePrimary"></param>
        /// <returns></returns>
        public static IEnumerable<FieldInfo> GetFields<T>(bool includePrimary = false) where T : MappableObject
        {
            return GetFields(typeof(T), includePrimary);
        }

        /// <summary>
        /// Gets all fields from the TypeMap from the specified type, dependent to the includePrimary parameter, primary key fields are included or not.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="includePrimary"></param>
        /// <returns></returns>
        public static IEnumerable<FieldInfo> GetFields(Type type, bool includePrimary = false)
        {
            TypeMap map = GetMap(type);
            foreach (FieldInfo info in map.Fields)
            {
                // This equals includePrimary || not primary key. With false, primary key fields
                // are skipped; with true, every field is yielded.
                if ((!includePrimary && (info.Flags & FieldFlags.PrimaryKey) != FieldFlags.PrimaryKey) | includePrimary)
                    yield return info;
            }
        }

        /// <summary>
        /// Guards maps. Dictionary is not safe for concurrent writes, so reads and inserts both
        /// take the lock.
        /// </summary>
        private static readonly object createLock = new object();
        private static Dictionary<Type, TypeMap> maps = new Dictionary<Type, TypeMap>();

        /// <summary>
        /// Gets the TypeMap created from a previous created TypeMap ordered by Type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static TypeMap GetMap(Type type)
        {
            if (type == null)
                throw new ArgumentNullException();
            lock (createLock)
            {
                // Each type is built once and cached for the lifetime of the process. If
                // TypeMap.Create throws (null or non-MappableObject type), nothing is cached and
                // the exception reaches the caller.
                if (!maps.ContainsKey(type))
                    maps.AddIfNotNull(type, TypeMap.Create(type));
                return maps[type];
            }
        }
        /// <summary>
        /// Gets the primary key fields for the specified type
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static IEnumerable<FieldInfo> GetPrimaryKeyInfos(MappableObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            return GetPrimaryKeyInfos(obj.GetType());
        }

        /// <summary>
        /// Gets the primary key fields for the specified type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IEnumerable<FieldInfo> GetPrimaryKeyInfos(Type type)
        {
            return GetMap(type)?.PrimaryKeys;
        }

        /// <summary>
        /// Gets the primary key fields for the specified type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static IEnumerable<FieldInfo> GetPrimaryKeyInfos<T>() where T : MappableObject
        {
            return GetPrimaryKeyInfos(typeof(T));
        }

        /// <summary>
        /// Gets a dictionary of primary key fields and its corresponding values from an object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Dictionary<string, object> GetPrimaryValues(MappableObject obj)
        {
            // Only primary key fields, keyed by mapped field name, with the same string handling
            // as GetValues.
            return GetValues(obj, f => (f.Flags & FieldFlags.PrimaryKey) == FieldFlags.PrimaryKey);
        }

        /// <summary>
        /// Gets a relation between two objects and its FieldInfo objects
        /// </summary>
        /// <typeparam name="TLeft"></typeparam>
        /// <typeparam name="TRight"></typeparam>
        /// <param name="leftInfo"></param>
        /// <param name="rightInfo"></param>
        public static void GetRelation<TLeft, TRight>(out FieldInfo leftInfo, out FieldInfo rightInfo) where TLeft : MappableObject where TRight : MappableObject
        {
            GetRelation(typeof(TLeft), out leftInfo, typeof(TRight), out rightInfo);
        }

        /// <summary>
        /// ets a relation between two objects and its FieldInfo objects
        /// </summary>
        /// <param name="leftInfoType"></param>
        /// <param name="leftInfo"></param>
        /// <param name="rightInfoType"></param>
        /// <param name="rightInfo"></param>
        public static void GetRelation(Type leftInfoType, out FieldInfo leftInfo, Type rightInfoType, out FieldInfo rightInfo)
        {
            // Throws only when neither type declares a relation to the other.
            if (!TryGetRelation(leftInfoType, out leftInfo, rightInfoType, out rightInfo))
                throw new RelationNotFoundException(leftInfoType, rightInfoType);
        }
        /// <summary>
        /// Gets the name of the table after the TypeMap mapped to the specified type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetTableName(Type type)
        {
            return GetMap(type).TableName;
        }

        /// <summary>
        /// Gets the name of the table after the TypeMap mapped to the TypeMap of the specified MappableObject class
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static string GetTableName<T>() where T : MappableObject
        {
            return GetTableName(typeof(T));
        }

        /// <summary>
        /// Gets the name of the table after the TypeMap mapped to the TypeMap of the specified MappableObject class
        /// </summary>
        /// <param name="mappableObject"></param>
        /// <returns></returns>
        public static string GetTableName(MappableObject mappableObject)
        {
            if (mappableObject == null)
                throw new ArgumentNullException("mappableObject");
            return GetTableName(mappableObject.GetType());
        }
        /// <summary>
        /// Gets a property from a MappableObject by a specified propertyname
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object GetValueByProperty(string propName, MappableObject obj)
        {
            if (propName == null)
                throw new ArgumentNullException("propName");
            if (obj == null)
                throw new ArgumentNullException("obj");
            foreach (FieldInfo info in GetMap(obj.GetType()).Fields)
            {
                if (info.Property.Name == propName)
                {
                    return info.Property.GetValue(obj);
                }
            }
            // Only mapped fields are searched, by exact CLR property name, so unmapped public
            // properties are not found.
            throw new InvalidOperationException("Property " + propName + " not found on objext of type " + obj.GetType().FullName);
        }

        /// <summary>
        /// Gets a dictionary of mapppable field names and their corresponding object values
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static Dictionary<string, object> GetValues(MappableObject obj, Predicate<FieldInfo> filter)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            var map = GetMap(obj.GetType());
            var dictionary = new Dictionary<string, object>();
            foreach (var item in map)
            {
                // Only fields readable from the object (FromObject direction) are exported.
                // ToObject-only fields are skipped.
                if ((item.Direction & MapDirection.FromObject) == MapDirection.FromObject)
                {
                    // The getter runs before the filter, so every FromObject property getter is
                    // invoked, even for fields the filter then drops.
                    object value = item.GetMethodInfo.Invoke(obj, null);
                    if (filter(item))
                    {
                        if (value is string localValueString)
                        {
                            // An empty string becomes null only when SetStringToNullIfEmpty is
                            // set, which is the MappableAttribute default. Whitespace-only strings
                            // are kept.
                            if (string.IsNullOrEmpty(localValueString))
                            {
                                if ((item.Flags & FieldFlags.SetStringToNullIfEmpty) == FieldFlags.SetStringToNullIfEmpty)
                                {
                                    value = null;
                                }
                            }
                            else
                            {
                                // Over-long strings are cut here, not rejected. With
                                // MaxStringLength 4, "abcdef" is exported as "abcd". A limit of 0
                                // or -1 means no cutting.
                                if (item.MaxStringLength > 0 && localValueString.Length > item.MaxStringLength)
                                    value = localValueString.Substring(0, item.MaxStringLength);
                            }
                        }
                        // Add throws if two mapped fields share a Name.
                        dictionary.Add(item.Name, value);
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Gets a dictionary of mapppable field names and their corresponding object values
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="includePrimaryKeys"></param>
        /// <returns></returns>
        public static Dictionary<string, object> GetValues(MappableObject obj, bool includePrimaryKeys)
        {
            // Same rule as GetFields: true takes every field, false skips primary keys.
            return GetValues(obj, f =>
            (!includePrimaryKeys && (f.Flags & FieldFlags.PrimaryKey) != FieldFlags.PrimaryKey) | includePrimaryKeys);
        }

        /// <summary>
        /// Maps a field value dictionary to a new MappableObject
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <returns></returns>
        public static T Map<T>(Dictionary<string,object> values) where T : MappableObject
        {
            // T needs a public parameterless constructor; otherwise CreateInstance throws.
            T obj = (T)Activator.CreateInstance(typeof(T));
            obj.Map(values);
            return obj;
        }

        /// <summary>
        /// Maps a IDataReader row to a new MappableObject
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <returns></returns>
        public static T Map<T>(IDataReader values) where T : MappableObject
        {
            T obj = (T)Activator.CreateInstance(typeof(T));
            obj.Map(values);
            return obj;
        }

        /// <summary>
        /// Maps a current row of a IDataRecord to a MappableObject
        /// </summary>
        /// <param name="dataRecord"></param>
        /// <param name="obj"></param>
        public static void Map(IDataRecord dataRecord, MappableObject obj)
        {
            if (dataRecord == null)
                throw new ArgumentNullException("dataRecord");
            if (obj == null)
                throw new ArgumentNullException("obj");

            var map = GetMap(obj.GetType());
            // Every column is offered. Columns without a matching ToObject field are ignored by
            // MapToObject.
            for (int i = 0; i < dataRecord.FieldCount; i++)
            {
                map.MapToObject(dataRecord.GetName(i), dataRecord.GetValue(i), obj);
            }
        }


        /// <summary>
        /// Maps a dictionary of field values (pair of field name and field value) to a MappableObject
        /// </summary>
        /// <param name="fieldValues"></param>
        /// <param name="obj"></param>
        public static void Map(Dictionary<string, object> fieldValues, MappableObject obj)
        {
            if (fieldValues == null)
                throw new ArgumentNullException("fieldValues");
            if (obj == null)
                throw new ArgumentNullException("obj");

            var map = GetMap(obj.GetType());
            // Keys without a matching ToObject field are ignored in the same way.
            foreach (var item in fieldValues)
            {
                map.MapToObject(item.Key, item.Value, obj);
            }
        }

        /// <summary>
        /// Maps a MappableObject property by the specified propName that represents the target class property
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="value"></param>
        /// <param name="obj"></param>
        public static void MapByProperty(string propName, object value, MappableObject obj)
        {
            if (propName == null)
                throw new ArgumentNullException("propName");
            if (obj == null)
                throw new ArgumentNullException("obj");
            // propName is resolved through MapToObject, so it uses the same FindField lookup as
            // field names.
            GetMap(obj.GetType()).MapToObject(propName, value, obj);
        }       

        /// <summary>
        /// Merges two objects
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <param name="source"></param>
        public static void Merge<T>(T target, T source) where T : IMappable
        {
            // Primary keys are left out on both sides, so keys are never merged.
            var tv = target.GetValues(false);
            var fieldValues = new Dictionary<string, object>();
            foreach (var item in source.GetValues(false))
            {
                // Source fields that the target does not export are ignored.
                if (tv.ContainsKey(item.Key))
                {
                    object currentField = tv[item.Key];
                    bool compareSuccess = false;
                    // This only fills gaps in target. A blank or whitespace target string takes a
                    // source value whose text is not blank. Any other target value takes the
                    // source value only when the target holds its default and the source does not.
                    // Values already set in target are never overwritten.
                    if (currentField != null && currentField.GetType() == typeof(string))
                    {
                        if (string.IsNullOrWhiteSpace(currentField.ToString()))
                        {
                            if (!string.IsNullOrWhiteSpace(item.Value?.ToString()))
                            {
                                compareSuccess = true;
                            }
                        }
                    }
                    else
                    {
                        if (currentField.IsDefaultValue() && !item.Value.IsDefaultValue())
                        {
                            compareSuccess = true;
                        }
                    }

                    if (compareSuccess)
                    {
                        fieldValues.Add(item.Key, item.Value);
                    }
                }
            }
            // All collected values are applied in one Map call.
            target.Map(fieldValues);
        }

        /// <summary>
        /// Try to get the relation of two objects by FieldInfo objects
        /// </summary>
        /// <typeparam name="TLeft"></typeparam>
        /// <typeparam name="TRight"></typeparam>
        /// <param name="leftInfo"></param>
        /// <param name="rightInfo"></param>
        /// <returns></returns>
        public static bool TryGetRelation<TLeft, TRight>(out FieldInfo leftInfo, out FieldInfo rightInfo) where TLeft : MappableObject where TRight : MappableObject
        {
            return TryGetRelation(typeof(TLeft), out leftInfo, typeof(TRight), out rightInfo);
        }

        /// <summary>
        /// Try to get the relation of two objects by FieldInfo objects
        /// </summary>
        /// <param name="leftInfoType"></param>
        /// <param name="leftInfo"></param>
        /// <param name="rightInfoType"></param>
        /// <param name="rightInfo"></param>
        /// <returns></returns>
        public static bool TryGetRelation(Type leftInfoType, out FieldInfo leftInfo, Type rightInfoType, out FieldInfo rightInfo)
        {
            FieldInfo info1, info2;
            // The left type is checked first, so its relation wins over any relation declared in
            // the reverse direction.
            if (GetMap(leftInfoType).TryGetRelationFor(rightInfoType, out info1, out info2))
            {
                leftInfo = info1;
                rightInfo = info2;
                return true;
            }
            if (GetMap(rightInfoType).TryGetRelationFor(leftInfoType, out info1, out info2))
            {
                // The right type's map returns its own field first, so the outputs are swapped to
                // keep leftInfo on the left type.
                rightInfo = info1;
                leftInfo = info2;
                return true;
            }
            leftInfo = null;
            rightInfo = null;
            return false;
        }

        /// <summary>
        /// Validates whether a string is between its max string length limitation if set or not
        /// </summary>
        /// <param name="obj"></param>
        public static void ValidateStringLengths(MappableObject obj)
        {
            foreach (var item in GetMap(obj.GetType()).Fields)
            {
                if (item.Property.PropertyType == typeof(string))
                {
                    // GetValues cuts only for limits above zero, but here any limit other than -1
                    // is checked, so a limit of 0 rejects every non-empty string. Null strings
                    // always pass.
                    if (item.MaxStringLength != -1)
                    {
                        string val = (string)item.GetMethodInfo.Invoke(obj, null);
                        if (val != null && val.Length > item.MaxStringLength)
                        {
                            throw new ValidateStringLengthException(item, val);
                        }
                    }
                }
            }
        }   

        /// <summary>
        /// Gets a dictionary of primary key fields and its corresponding values from an object
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetPrimaryValues()
        {
            // The instance wrappers are virtual so subclasses can change the behaviour per object.
            return GetPrimaryValues(this);
        }

        /// <summary>
        /// Gets the name of the table after the TypeMap mapped to the TypeMap of the specified MappableObject class
        /// </summary>
        /// <returns></returns>
        public virtual string GetTableName()
        {
            return GetTableName(this);
        }

        /// <summary>
        /// Gets a property from a MappableObject by a specified propertyname
        /// </summary>
        /// <param name="propname"></param>
        /// <returns></returns>
        public object GetValueByProperty(string propname)
        {
            return GetValueByProperty(propname, this);
        }

        /// <summary>
        /// Gets a dictionary of mapppable field names and their corresponding object values
        /// </summary>
        /// <param name="includePrimaryKeys"></param>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetValues(bool includePrimaryKeys = false)
        {
            return GetValues(this, includePrimaryKeys);
        }

        /// <summary>
        /// Maps a current row of a IDataRecord to a object
        /// </summary>
        /// <param name="dataRecord"></param>
        public virtual void Map(IDataRecord dataRecord)
        {
            Map(dataRecord, this);
        }

        /// <summary>
        /// Maps a dictionary of field values (pair of field name and field value) to a MappableObject
        /// </summary>
        /// <param name="fieldValues"></param>
        public virtual void Map(Dictionary<string, object> fieldValues)
        {
            Map(fieldValues, this);
        }

        /// <summary>
        /// Maps a MappableObject property by the specified propName that represents the target class property
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="value"></param>
        public virtual void MapByProperty(string propName, object value)
        {
            MapByProperty(propName, value, this);
        }
    }
}
