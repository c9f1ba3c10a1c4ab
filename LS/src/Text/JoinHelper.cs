/*
 * Walks a sequence and calls the separator callback only between items. Three items give value,
 * separator, value, separator, value, and an empty sequence writes nothing.
 */
using System;
using System.Collections.Generic;

namespace de.BrileTia.Core.Text
{
  public static class JoinHelper
  {
    public static void Join<T>(this IEnumerable<T> list,Action writeSeperator,Action<T> writeValue)
    {
      using (var it = list.GetEnumerator())
      {
        if (!it.MoveNext())
          return;

        writeValue(it.Current);

        while (it.MoveNext())
        {
          writeSeperator();
          writeValue(it.Current);
        }
      }
    }
  }
}
