using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace de.BrileTia.Core
{
    public static class ObjectExtension
    {
        /// <summary>
        /// '.' is the decimal separator and the group separator is empty. Used only when parsing
        /// strings to double, float and decimal.
        /// </summary>
        public readonly static System.Globalization.NumberFormatInfo NumberFormatInfo;
        private const string NumberFormatInfoDecimalSeperator = ".";
        private const string NumberFormatInfoGroupSeperator = "";
        private readonly static int[] NumberFormatInforoupSizes = new int[1];

        static ObjectExtension()
        {
            // Made read-only so this shared instance can't be changed by callers.
            NumberFormatInfo = System.Globalization.NumberFormatInfo.ReadOnly(new System.Globalization.NumberFormatInfo() 
                {
                    CurrencyDecimalSeparator = NumberFormatInfoDecimalSeperator,
                    CurrencyGroupSeparator = NumberFormatInfoGroupSeperator,
                    CurrencyGroupSizes = NumberFormatInforoupSizes,

                    NumberDecimalSeparator = NumberFormatInfoDecimalSeperator,
                    NumberGroupSeparator = NumberFormatInfoGroupSeperator,
                    NumberGroupSizes = NumberFormatInforoupSizes,

                    PercentDecimalSeparator = NumberFormatInfoDecimalSeperator,
                    PercentGroupSeparator = NumberFormatInfoGroupSeperator,
                    PercentGroupSizes = NumberFormatInforoupSizes
                });
        }

        /// <summary>
        /// Hiermit wird ein Object in den angegebenen Typ umwandelt
        /// </summary>
        public static object ChangeType(this object obj, Type targetType)
        {
            try
            {
                Type underlyingTargetType = Nullable.GetUnderlyingType(targetType);

                // DBNull is treated like null.
                if (obj is DBNull)
                    obj = null;

                if (obj == null)
                {
                    // The object is null and the type can not be null 
                    if (targetType.IsValueType && underlyingTargetType == null)
                        throw new ArgumentNullException("obj");

                    return targetType.GetDefault();
                }

                Type objType = obj.GetType();

                // check if the object type is same as the target type
                if (targetType.IsAssignableFrom(objType))
                    return obj;

                // Nullable<T> is unwrapped only after the assignability check, so an int for int?
                // is returned as is.
                if (underlyingTargetType != null)
                    targetType = underlyingTargetType;

                // if the target type is a enum convert the string to enum
                if (targetType.IsEnum)
                    return Enum.Parse(targetType, obj.ToString(), true);

                // do for enum the underlaying enum conversion
                if (objType.IsEnum)
                {
                    // Otherwise converts through the enum's underlying type first, e.g. an enum
                    // backed by byte goes to byte, then to the target.
                    if (targetType == typeof(string))
                        return obj.ToString();
                    Type underlyingSourceType = Enum.GetUnderlyingType(objType);
                    obj = Convert.ChangeType(obj, underlyingSourceType);
                    if (targetType != underlyingSourceType)
                        obj = Convert.ChangeType(obj, targetType);
                    return obj;
                }

                // everything else
                if (objType == typeof(String))
                {
                    // Only double, float, decimal and bool get special string handling. Other
                    // targets go to Convert.ChangeType with the current culture.
                    string s = (string)obj;
                    if (targetType == typeof(Double))
                        return double.Parse(s, NumberFormatInfo);
                    if (targetType == typeof(Single))
                        return float.Parse(s, NumberFormatInfo);
                    if (targetType == typeof(Decimal))
                        return decimal.Parse(s, NumberFormatInfo);
                    if (targetType == typeof(Boolean))
                    {
                        // Only "1" and "0" are accepted; "true" throws.
                        if (s == "1")
                            return true;
                        if (s == "0")
                            return false;
                        throw new FormatException("Value can not be formated as Boolean");
                    }
                }
                // Zum verarbeiten der Boolean in einer Datenbank, die kein Boolean hat
                // if obj is stored in database (= long) target has to be a boolean, use obj=1 case to true
                else if (objType == typeof(long) && targetType == typeof(bool))
                    return ((long)obj) == 1;

                else if (objType == typeof(int) && targetType == typeof(bool))
                    return ((int)obj) == 1;

                // make array of bytes to MemoryStream
                else if (objType == typeof(byte[]) && targetType == typeof(MemoryStream))
                    return new MemoryStream((byte[])obj);
                else if (objType == typeof(MemoryStream) && targetType == typeof(byte[]))
                    return ((MemoryStream)obj).ToArray();

                return Convert.ChangeType(obj, targetType);
            }
            catch (Exception ex)
            {
                // All failures, including the null check above, are wrapped.
                throw new ChangeTypeException(obj, targetType, ex);
            }
        }

        /// <summary>
        /// Hiermit wird ein Object in den angegebenen Typ umwandelt
        /// </summary>
        public static T ChangeType<T>(this object obj)
        {
            return (T)ObjectExtension.ChangeType(obj, typeof(T));
        }

        /// <summary>
        /// Clones all readable and writeble properties (public and other) with the same name, 
        /// to the same property in the target
        /// </summary>
        /// <returns>a clone of the source</returns>
        public static T CloneProperties<T>(this T source)
        {
            // T needs a parameterless constructor. The copy is shallow, so reference properties
            // are shared with the source.
            T target = (T)Activator.CreateInstance(typeof(T));
            ObjectExtension.UpdateProperties<T>(target, source);
            return target;
        }

        /// <summary>
        /// Clones all readable and writeble properties (public and other) with the same name, 
        /// to the same property in the target
        /// </summary>
        /// <returns>a clone of the source</returns>
        public static object CloneProperties(this object source)
        {
            // Uses the runtime type of source, not the static type.
            object target = Activator.CreateInstance(source.GetType());
            ObjectExtension.UpdateProperties(target, source);
            return target;
        }

        /// <summary>
        /// Macht einen Deep-Clone des Serializables Object.
        /// </summary>
        public static T DeepClone<T>(this T source)
        {
            // Checks the static type T, and does so before the null check, so null still throws
            // for a non-serializable T.
            if (!typeof(T).IsSerializable)
                throw new ArgumentException("The type must be serializable.", "source");

            // Don't serialize a null object, simply return the default for that object
            if (source == null)
                return default(T);

            using (var Stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(Stream, source);
                // Rewind, otherwise deserializing would start at the end of the stream.
                Stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(Stream);
            }
        }

        /// <summary>
        /// Macht einen Deep-Clone des Serializables Object mit Hilfe der Xml-Serialisierung
        /// </summary>
        public static T DeepCloneXML<T>(this T source)
        {
            if (!typeof(T).IsSerializable)
                throw new ArgumentException("The type must be serializable.", "source");

            // Don't serialize a null object, simply return the default for that object
            if (source == null)
                return default(T);

            return XMLSerializationExtension.XmlDeserialize<T>(source.XmlSerialize());
        }

        /// <summary>
        /// Checks if the object is compatibel to a specific type or a subclass of that type
        /// If the object is null the function will return false.
        /// If the type is null the function will return false.
        /// If the type is a interface you should consider using obj.TypeContainsInternface(iface)
        /// </summary>
        public static bool IsCompatibleTo(this object obj, Type type)
        {
            if (obj == null || type == null)
                return false;
            Type objType = obj.GetType();
            // Interfaces never match here because IsSubclassOf is false for them.
            return (objType.IsSubclassOf(type) || objType == type);
        }


        /// <summary>
        /// Reteruns true if the object is the default object for its type.
        /// If the parameter is null this returns true.
        /// </summary>
        public static bool IsDefaultValue(this object obj)
        {
            if (obj == null)
                return true;
            object defaultValue = obj.GetType().GetDefault();
            return obj.Equals(defaultValue);
        }

        /// <summary>
        /// Vergleicht die Werte aller ReadableProperies. Null und default values sind dabei nicht unterschiedlich.
        /// </summary>
        public static bool PropertiesAreEqual<T>(this T left, T right)
        {
            if (left == null && right == null)
                return true;
            if (left == null && right != null)
                return false;
            if (left != null && right == null)
                return false;
            // The same reference is equal without comparing properties.
            if ((object)left == (object)right)
                return true;
            PropertyInfo[] pi = left.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            // Different types are rejected here only on a differing property count. Each property
            // is checked below against right's type.
            if (left.GetType() != right.GetType())
            {
                PropertyInfo[] pi2 = right.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                if (pi.Length != pi2.Length)
                    return false;
            }
            // With no public properties, falls back to Equals.
            if (pi.Length == 0)
                return left.Equals(right);
            for (int i = 0; i < pi.Length; i++)
            {
                // Write-only properties and indexers are skipped.
                if (pi[i].CanRead && pi[i].GetIndexParameters().Length == 0)
                {
                    if (!pi[i].DeclaringType.IsInstanceOfType(right))
                        return false;
                    object l = pi[i].GetValue(left), r = pi[i].GetValue(right);
                    if (l == null && r == null)
                        continue;
                    if (l == null && r != null)
                        return false;
                    if (l != null && r == null)
                        return false;
                    // Values are compared with Equals, so nested objects compare by their own
                    // Equals.
                    if (!l.Equals(r))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hiermit wird das zu castende Objekt in ein Array umgewandelt
        /// </summary>
        public static T[] ToOneElementArray<T>(this T elem)
        {
            return new T[] { elem };
        }

        /// <summary>
        /// Diese Methode wandelt das Objekt in eine List um.
        /// </summary>
        public static List<T> ToOneElementList<T>(this T elem)
        {
            return new List<T>() { elem };
        }

        /// <summary>
        /// Hiermit wird herausgefunden, ob das Object den angegebenen Typ implementiert.
        /// Throws <see cref="ArgumentNullException"/>
        /// Throws <see cref="ArgumentNullException"/>
        /// Throws <see cref="ArgumentException"/>
        /// </summary>
        public static bool TypeContainsInternface(this object obj, Type iface)
        {
            if (obj == null)
                throw new ArgumentNullException("object can not be null");
            if (iface == null)
                throw new ArgumentNullException("iface can not be null");
            if (!iface.IsInterface)
                throw new ArgumentException("iface is not an interface");

            // Only an exact match counts; GetInterfaces also lists inherited interfaces.
            foreach (var i in obj.GetType().GetInterfaces())
                if (i == iface)
                    return true;
            return false;
        }

        /// <summary>
        /// Überträgt die Werte der public properties from source to target
        /// </summary>
        public static void UpdateProperties(this object target, object source)
        {
            // The runtime types must be exactly the same.
            if (target.GetType() != source.GetType())
                throw new ArgumentException("invalid types");

            // Includes non-public properties. Values are copied as they are, so references are
            // shared.
            foreach (PropertyInfo pi in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                {
                    try
                    {
                        pi.SetValue(target, pi.GetValue(source));
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Can not update property " + pi.Name, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Überträgt die Werte der public properties from source to target
        /// </summary>
        public static void UpdateProperties<T>(this T target, T source)
        {
            // Uses the static type T, so properties declared only on a derived runtime type are
            // not copied.
            foreach (PropertyInfo pi in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                {
                    try
                    {
                        pi.SetValue(target, pi.GetValue(source));
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Can not update property " + pi.Name, ex);
                    }
                }
            }
        }
    }
}
