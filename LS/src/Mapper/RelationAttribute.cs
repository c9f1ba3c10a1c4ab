using System;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Represents a relation attribute between two tables
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RelationAttribute : Attribute
    {
        /// <summary>
        /// New instance of RelationAttribute
        /// </summary>
        /// <param name="type">The target class that the property represent</param>
        /// <param name="nameOfTargetProperty">Target property of the target class</param>
        public RelationAttribute(Type type, string nameOfTargetProperty)
        {
            // Stored as given. Nothing here checks that the type or the property exists.
            this.Type = type;
            this.PropertyName = nameOfTargetProperty;
        }

        /// <summary>
        /// Gets the property name of the target property/field
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// Gets a type of the target type/class
        /// </summary>
        public Type Type { get; }
    }


    /// <summary>
    /// Respresents a relation from one property to a other property by the original property to a RelationAttribute.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Map.TableName}.{Field.Name}")]
    public class RelationInfo
    {
        private RelationInfo(TypeMap map, FieldInfo info)
        {
            Map = map;
            Field = info;
        }

        /// <summary>
        /// Gets the target property/field
        /// </summary>
        public FieldInfo Field { get; }

        /// <summary>
        /// Gets the target TypeMap/class  
        /// </summary>
        public TypeMap Map { get; }

        /// <summary>
        /// Creates a new <see cref="RelationInfo"/> instance
        /// </summary>
        /// <param name="type">Type of a target property</param>
        /// <param name="propertyName">PropertyName of the target property</param>
        /// <returns></returns>
        public static RelationInfo Create(Type type, string propertyName)
        {
            // GetMap throws if type is not a MappableObject.
            TypeMap map = MappableObject.GetMap(type);
            // Lookup by exact CLR property name. Field is null when the property is not a mapped
            // field, and the RelationInfo is still created with that null Field.
            FieldInfo field = map.FindFieldByPropertyName(propertyName);
            return new RelationInfo(map, field);
        }
    }
}
