using System;

namespace de.BrileTia.Core.Mapper
{   
    /// <summary>
    /// Defines a property that should be mapped by the mapper api
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = false)]
    public class MappableAttribute : Attribute
    {
        /// <summary>
        /// New instance of MappableAttribute
        /// </summary>
        public MappableAttribute()            
        {

        }

        /// <summary>
        /// New instance of MappableAttribute that have a specified name
        /// </summary>
        /// <param name="name"></param>
        public MappableAttribute(string name)
        {
            // Direction, MaxStringLength, FallbackValueIfNull and Flags keep their defaults unless
            // they are set as named arguments. A MaxStringLength of -1 means no check, and by
            // default empty strings become null and field search ignores case.
            this.Name = name;
        }

        /// <summary>
        /// Gets the value to use if a data source returns a null value
        /// </summary>
        public object FallbackValueIfNull { get; set; }

        /// <summary>
        /// Gets or sets the direction to map if different to MapDirection.Auto (Default), for an example make a SELECT field only usable to FromObject.
        /// </summary>
        public MapDirection Direction { get; set; } = MapDirection.Auto;

        /// <summary>
        /// Gets or sets a optional field name for database before or after the mapping
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// Gets or sets the maximum string length for mapping strings. -1 is default and would not validate the string length.
        /// </summary>
        public int MaxStringLength { get; set; } = -1;

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        public FieldFlags Flags { get; set; } = FieldFlags.SetStringToNullIfEmpty | FieldFlags.IgnoreCaseOnFieldSearch;
    }
}
