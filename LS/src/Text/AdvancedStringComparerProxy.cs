/*
 * Wraps a string getter so a value can be sorted by AdvancedStringComparer wherever IComparable is
 * used. The string is fetched again on each access, so the order follows the current value.
 */
using System;

namespace de.BrileTia.Core.Text
{
  public class AdvancedStringComparerProxy : IComparable<string>, IComparable
  {
    readonly Func<string> getString;
    public AdvancedStringComparerProxy(Func<string> getString)
    {
      this.getString = getString;
    }

    public string String => getString();

    public static implicit operator string(AdvancedStringComparerProxy proxy)
    {
      return proxy.String;
    }

    public int CompareTo(string other)
    {
      return AdvancedStringComparer.Instance.Compare(String, other);
    }

    public int CompareTo(object obj)
    {
      if(obj is string strObj)
      {
        return CompareTo(strObj);
      }
      if(obj is AdvancedStringComparerProxy asProxy)
      {
        return CompareTo(asProxy.String);
      }

      // Any other object, null included, sorts before this instance.
      return 1;
    }
  }
}
