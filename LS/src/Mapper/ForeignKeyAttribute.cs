/*
 * Marks a property with the type and the property name it refers to; it can be put on properties
 * only, at most once each.
 */
using System;

namespace de.BrileTia.Core.Mapper
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
  public class ForeignKeyAttribute : Attribute
  {
    public ForeignKeyAttribute(Type type, string propertyName)
    {
      Type = type;
      PropertyName = propertyName;
    }

    public string PropertyName { get; }
    public Type Type { get; }
  }
}
