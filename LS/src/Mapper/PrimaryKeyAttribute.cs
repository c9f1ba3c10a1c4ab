using System;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Define a property as primary key
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = false)]
    public class PrimaryKeyAttribute : Attribute
    {
        /// <summary>
        /// Creates a new instance of PrimaryKeyAttribute
        /// </summary>
        public PrimaryKeyAttribute()
        {

        }
    }
}
