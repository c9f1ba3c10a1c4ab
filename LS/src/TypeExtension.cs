using System;
using System.Collections.Generic;
using System.Reflection;

namespace de.BrileTia.Core
{
    public static class TypeExtension
    {
        public static bool CanBeNull(this Type type)
        {
            // Example: string and int? give true, int gives false.
            return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
        }

        /// <summary>
        /// Throws <see cref="ArgumentException"/> when <paramref name="type"/> is not assignable to the type T
        /// Throws <see cref="ArgumentNullException"/> when <paramref name="type"/> is null
        /// </summary>
        public static T CreateInstance<T>(this Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            // Abstract types and types without a public parameterless constructor pass this check
            // but fail in Activator.CreateInstance.
            if (!typeof(T).IsAssignableFrom(type))
                throw new ArgumentException(nameof(type) + " can not be converterd to T");
            return (T)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Gibt den Defaultwert eines Types zurück
        /// 
        /// Throws (<see cref="ArgumentNullException"/>
        /// </summary>
        public static object GetDefault(this Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            // Example: int gives a boxed 0. Nullable types give null, because an empty Nullable
            // boxes to null.
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            return null;
        }

        /// <summary>
        /// Returns FieldInfos for multiple field names
        /// </summary>
        public static FieldInfo[] GetFields(this Type type, BindingFlags bindingFlags, params string[] names)
        {
            FieldInfo[] fields = new FieldInfo[names.Length];
            // Names that aren't found leave null at that position. The result keeps the order and
            // length of names.
            for (int i = 0; i < names.Length; i++)
                fields[i] = type.GetField(names[i], bindingFlags);
            return fields;
        }


        /// <summary>
        /// Returns PropertyInfos for multiple property names
        /// </summary>
        public static PropertyInfo[] GetProperties(this Type type, BindingFlags bindingFlags, params string[] names)
        {
            PropertyInfo[] properties = new PropertyInfo[names.Length];
            // Names that aren't found leave null at that position. An ambiguous name makes
            // GetProperty throw.
            for (int i = 0; i < names.Length; i++)
                properties[i] = type.GetProperty(names[i], bindingFlags);
            return properties;
        }

        /// <summary>
        /// Hiermit wird überprüft, ob der Typ ein Interface implementiert.
        /// 
        /// Throws. <see cref="ArgumentNullException"/> when arguments are null
        /// Throws. <see cref="ArgumentException"/> when iface is no interface
        /// </summary>
        public static bool ImplementsInterface(this Type type, Type iface)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (iface == null)
                throw new ArgumentNullException("iface");
            if (!iface.IsInterface)
                throw new ArgumentException("iface is not a interface");
            // GetInterfaces includes inherited interfaces. Matching is exact, so an open generic
            // iface never matches a closed one.
            foreach (var i in type.GetInterfaces())
                if (i == iface)
                    return true;
            return false;
        }

        public static bool IsDictionary(this Type type)
        {
            // Dictionary<object, object> only supplies its open definition, so any Dictionary<K,
            // V> matches.
            return type.IsGenericTyper<Dictionary<object, object>>();
        }

        /// <summary>
        /// Prüft, ob der Typ dieselbe (oder eine zuweisbare) generische Typdefinition wie T hat.
        /// </summary>
        public static bool IsGenericTyper<T>(this Type type)
        {
            // A non-generic type returns false, even one derived from a generic type.
            if (!type.IsGenericType)
                return false;
            // typeof(T) must be generic, or GetGenericTypeDefinition throws.
            var isGenericTypeDefinition = typeof(T).GetGenericTypeDefinition();
            var genericTypeDefinition = type.GetGenericTypeDefinition();
            return isGenericTypeDefinition == genericTypeDefinition || isGenericTypeDefinition.IsAssignableFrom(genericTypeDefinition);
        }

        public static bool IstList(this Type type)
        {
            return type.IsGenericTyper<List<object>>();
        }

        public static bool TryGetDicitonaryTypes(this Type type, out Type keyType, out Type valueType)
        {
            if (!IsDictionary(type))
            {
                keyType = null;
                valueType = null;
                return false;
            }

            // The IsDictionary check above guarantees two arguments: key first, then value.
            var types = type.GetGenericArguments();
            keyType = types[0];
            valueType = types[1];
            return true;
        }

        public static bool TryGetListType(this Type type, out Type valueType)
        {
            if (!IstList(type))
            {
                valueType = null;
                return false;
            }

            // The IstList check above guarantees exactly one argument, the element type.
            var types = type.GetGenericArguments();
            valueType = types[0];
            return true;
        }
    }
}
