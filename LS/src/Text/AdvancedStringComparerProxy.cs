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
      string str = String;

      return AdvancedStringComparer.Instance.Compare(str, other);
    }

    public int CompareTo(object obj)
    {
      if(obj is string strObj)
      {
        return CompareTo(strObj);
      }
      if(obj is AdvancedStringComparerProxy asProxy)
      {
        var str = asProxy.String;

        return CompareTo(str);
      }

      return 1;
    }
  }
}
