using System;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Represents a target group name for a property in a ini format in a specific class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class IniGroupNameAttribute : Attribute
    {
        /// <summary>
        /// Set once in the constructor. AllowMultiple is false, so a property carries at most one
        /// group name.
        /// </summary>
        private readonly string _Name;
        /// <summary>
        /// Creates a new instance of IniGroupNameAttribute
        /// </summary>
        /// <param name="name">The group name to use</param>
        public IniGroupNameAttribute(string name)
        {
            _Name = name;
        }
        /// <summary>
        /// Gets the group name
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }
    }
}
