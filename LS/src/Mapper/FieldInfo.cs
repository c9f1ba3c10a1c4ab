/*
 * Describes how one attributed property is mapped between a data source and an object. Create
 * reads the MappableAttribute, turns an Auto direction into the directions the property supports,
 * and rejects directions the property cannot serve. The constructor then caches the setter or
 * getter that direction needs, the primary-key flag, the foreign-key info and, in most cases, the
 * relation. MapValueToObject converts an incoming value to the property type, applies the null
 * fallback and the string rules, and writes the value through the cached setter. Matches lets
 * callers find a field by name and direction.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;


namespace de.BrileTia.Core.Mapper
{
  [System.Diagnostics.DebuggerDisplay("{Name} Property={Property.Name}, Direction={Direction}, Relation={Relation != null}")]
  public class FieldInfo
  {
    //RELfield
    RelationInfo _Relation;
    /// <summary>
    /// Stays false only when a RelationAttribute names a type that the declaring type is assignable
    /// to; in that case the Relation getter builds the relation on first access.
    /// </summary>
    bool relationInitialized;

    private FieldInfo(PropertyInfo prop, MappableAttribute mappable)
    {
      Property = prop;
      // The name given in the attribute wins over the property name, so a source column can carry
      // a different name than the property.
      Name = mappable.Name ?? prop.Name;
      Direction = mappable.Direction;

      ForeignKey = ForeignKeyInfo.Create(prop);

      Flags = mappable.Flags;
      MaxStringLength = mappable.MaxStringLength;
      FallbackValueIfNull = mappable.FallbackValueIfNull;

      // The PrimaryKey flag is added on top of the attribute's own flags when a separate
      // PrimaryKeyAttribute is present.
      if (Attribute.IsDefined(prop, typeof(PrimaryKeyAttribute)))
      {
        Flags |= FieldFlags.PrimaryKey;
      }

      // MapValueToObject needs ToObject, because SetMethodInfo stays null otherwise; GetSetMethod
      // also returns null for a setter that isn't public.
      if ((mappable.Direction & MapDirection.ToObject) == MapDirection.ToObject)
      {
        //Only in dir ToObject we need the set method
        SetMethodInfo = Property.GetSetMethod();
      }

      if ((mappable.Direction & MapDirection.FromObject) == MapDirection.FromObject)
      {
        //Only in dir FromObject we need the get method
        GetMethodInfo = Property.GetGetMethod();
      }

      //RELfield
      var relAttr = Attribute.GetCustomAttribute(prop, typeof(RelationAttribute)) as RelationAttribute;
      if (relAttr != null)
      {
        // A relation that points at the declaring type or one of its base types is not built here.
        // It is left to the lazy Relation getter.
        if (!relAttr.Type.IsAssignableFrom(prop.DeclaringType))
        {
          _Relation = RelationInfo.Create(relAttr.Type, relAttr.PropertyName);
          relationInitialized = true;
        }
      }
      else
      {
        relationInitialized = true;
      }
    }

    public MapDirection Direction { get; }

    public object FallbackValueIfNull { get; }

    public FieldFlags Flags { get; }

    public ForeignKeyInfo ForeignKey { get; }

    public MethodInfo GetMethodInfo { get; }

    public int MaxStringLength { get; }

    public string Name { get; }

    public PropertyInfo Property { get; }

    //RELField
    public RelationInfo Relation
    {
      get
      {
        // This path is reached only for the self-referencing case deferred in the constructor. The
        // attribute is read again because the constructor kept nothing for it.
        if (!relationInitialized)
        {
          var relAttr = Attribute.GetCustomAttribute(Property, typeof(RelationAttribute)) as RelationAttribute;
          _Relation = RelationInfo.Create(relAttr.Type, relAttr.PropertyName);
          relationInitialized = true;
        }
        return _Relation;
      }
    }

    public MethodInfo SetMethodInfo { get; }

    public static FieldInfo Create(PropertyInfo prop)
    {
      MappableAttribute mappable;

      // A property without MappableAttribute returns null, so callers must skip null results.
      if ((mappable = Attribute.GetCustomAttribute(prop, typeof(MappableAttribute)) as MappableAttribute) != null)
      {
        // An explicit direction must be possible. FromObject on a write-only property, or ToObject
        // on a read-only one, throws here at creation rather than later during mapping.
        if (mappable.Direction != MapDirection.Auto)
        {
          if (!prop.CanRead && (mappable.Direction & MapDirection.FromObject) == MapDirection.FromObject)
          {
            throw new InvalidOperationException(
              string.Format("Property {0} is WriteOnly! Map Direction {1} is invalid!", prop.Name, mappable.Direction));
          }
          if (!prop.CanWrite && (mappable.Direction & MapDirection.ToObject) == MapDirection.ToObject)
          {
            throw new InvalidOperationException(
              string.Format("Property {0} is ReadOnly! Map Direction {1} is invalid!", prop.Name, mappable.Direction));
          }
        }
        else
        {
          // Auto becomes the directions the property supports; for example, a get-only property
          // ends up as FromObject only.
          mappable.Direction = ((prop.CanRead) ? MapDirection.FromObject : 0) |
                      ((prop.CanWrite) ? MapDirection.ToObject : 0);
        }

        return new FieldInfo(prop, mappable);
      }
      return null;
    }

    public virtual void MapValueToObject(object value, object targetObject)
    {
      try
      {
        // A null or DBNull value for a type where CanBeNull is false is replaced by
        // FallbackValueIfNull before conversion; other types keep the null.
        if ((value == null || value is DBNull) && !Property.PropertyType.CanBeNull())
        {
          value = FallbackValueIfNull;
        }

        var v = value.ChangeType(Property.PropertyType);
        {
          //Do some special handling for strings
          if (value is string str)
          {
            // The string rules test the original value, not the converted one. An empty string
            // becomes null only when SetStringToNullIfEmpty is set.
            if (string.IsNullOrEmpty(str))
            {
              if ((Flags & FieldFlags.SetStringToNullIfEmpty) == FieldFlags.SetStringToNullIfEmpty)
              {
                v = null;
              }
            }
            else if (MaxStringLength > 0 && str.Length > MaxStringLength)
            {
              // A longer string is cut to MaxStringLength; for example, "abcdef" with a limit of 4
              // gives "abcd". A limit of 0 or less means no cut.
              v = str.Substring(0, MaxStringLength);
            }
          }         
          
          SetMethodInfo.Invoke(targetObject, new object[] { v });
        }
      }
      catch (Exception e)
      {
        // Any failure, including a failed conversion or a setter that throws, is wrapped together
        // with the property, the value and the target.
        throw new MapException(e, Property, value, targetObject);
      }
    }

    public bool Matches(string name, MapDirection direction)
    {
      // Every bit of the requested direction must be set on this field, so a ToObject request
      // matches both ToObject fields and two-way fields.
      return (Direction & direction) == direction && Matches(name);
    }

    public bool Matches(string name)
    {
      // Equal length plus a match at index 0 amounts to full equality, ordinal or case-insensitive
      // depending on IgnoreCaseOnFieldSearch. For example, "ID" matches "id" only when that flag
      // is set.
      return (name.Length == Name.Length
          && name.IndexOf(
              Name,
              ((Flags & FieldFlags.IgnoreCaseOnFieldSearch)
               == FieldFlags.IgnoreCaseOnFieldSearch) ?
                  StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0);
    }
  }
}
