using System;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Representes information about a related object set by ForeignKeyAttribute
    /// </summary>
    public class ForeignKeyInfo
    {
        private ForeignKeyInfo(Type type, string propertyName)
        {
            // Only public instance properties qualify. A missing or non-public property fails here
            // with the type name in the message, not later when it is used.
            Property = (type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException("Property " + propertyName + " not found on " + type.FullName));
            Type = type;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public PropertyInfo Property { get; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public Type Type { get; }

        /// <summary>
        /// Creates a ForeignKeyInfo instance from a property with ForeignKeyAttribute attached
        /// </summary>
        /// <param name="prop"></param>
        /// <returns></returns>
        public static ForeignKeyInfo Create(PropertyInfo prop)
        {
            // Returns null for properties without ForeignKeyAttribute, so callers can skip those
            // properties.
            if (Attribute.GetCustomAttribute(prop, typeof(ForeignKeyAttribute)) is ForeignKeyAttribute attrib)
            {
                return new ForeignKeyInfo(attrib.Type, attrib.PropertyName);
            }
            return null;
        }
    }
}
