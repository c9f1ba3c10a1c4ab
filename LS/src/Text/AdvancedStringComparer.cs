/*
 * Orders strings by a leading integer when one is present. A string that starts with a number
 * sorts after one that doesn't. Two leading numbers compare by value, and ties, as well as pairs
 * without numbers, fall back to culture-sensitive String.Compare.
 */
using System;
using System.Collections.Generic;
using de.BrileTia.Core.Parser;

namespace de.BrileTia.Core.Text
{
  public class AdvancedStringComparer : IComparer<string>
  {
    public static readonly AdvancedStringComparer Instance = new AdvancedStringComparer();

    public int Compare(string a, string b)
    {
      var aIndex = 0;
      var bIndex = 0;

      var aNumber = ParserHelpers.ParseNumber(a, ref aIndex);
      var bNumber = ParserHelpers.ParseNumber(b, ref bIndex);

      // A lone leading minus also moves the index, so "-x" counts as starting with the number 0.
      var aHasNumbers = aIndex > 0;
      var bHasNumbers = bIndex > 0;

      if (aHasNumbers && !bHasNumbers)
      {
        return 1;
      }
      if (!aHasNumbers && bHasNumbers)
      {
        return -1;
      }

      //Both have Numbers or both have no numbers
    if(aHasNumbers && bHasNumbers)
      {
        // Comparing by value puts "9a" before "10a", unlike plain text order. Equal numbers
        // compare the text that follows them; for example, "5b" against "5a" compares "b" with
        // "a".
        var result = aNumber.CompareTo(bNumber);
        if(result == 0)
        {
          var aRest = a.Substring(aIndex);
          var bRest = b.Substring(bIndex);
          return String.Compare(aRest, bRest);
        }
        return result;
      }

      return String.Compare(a, b);
    }
  }
}
