using System;
using System.Reflection;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Exception when a value can not be mapped into a property
    /// </summary>
    public class MapException : LSException
    {
        /// <summary>
        /// Creates a new instance of MapException
        /// </summary>
        public MapException(Exception innerException, PropertyInfo property, object value, object target)
            : base($"Value '{value}' can not be mapped to property {property.Name} of {target?.GetType().FullName}", innerException)
        {
        }
    }
}
