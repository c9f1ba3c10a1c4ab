/*
 * Character classification and number parsing for hand-written parsers, limited to ASCII letters,
 * decimal digits and hex digits. The pointer parsers read from a shared index and move it past
 * what they consumed, so callers can keep scanning from there. The string overloads pin the string
 * and forward to the pointer parsers. The TryParse forms report success when the index has moved.
 */
using System;
using System.Collections.Generic;

namespace de.BrileTia.Core.Parser
{
  public static class ParserHelpers
  {
    /// <summary>
    /// The shared signature of the pointer parsers, so one helper can pin a string and call any of
    /// them.
    /// </summary>
    private unsafe delegate T UnsafeToSafeHelperCallbackFunction<T>(char* ptr, ref int index);

    public static int? GetHexCharValue(char c)
    {
      if (IsNumber(c))
      {
        return c - '0';
      }
      else if (IsInRange(c, 'a', 'f'))
      {
        return c - 'a' + 10;
      }
      else if (IsInRange(c, 'A', 'F'))
      {
        return c - 'A' + 10;
      }
      return null;
    }

    public static bool IsAlpha(char c)
    {
      return IsInRange(c, 'A', 'Z') || IsInRange(c, 'a', 'z');
    }

    public static bool IsAlphaNumeric(char c)
    {
      return (IsAlpha(c) || IsNumber(c));
    }

    public static bool IsHexChar(char c)
    {
      return (IsNumber(c) || IsInRange(c, 'a', 'f') || IsInRange(c, 'A', 'F'));
    }

    public static bool IsIn(char c, IList<char> chars)
    {
      for (int i = 0; i < chars.Count; i++)
      {
        if (chars[i] == c)
        {
          return true;
        }
      }
      return false;
    }

    public static bool IsIn(char c, params char[] chars)
    {
      return IsIn(c, (IList<char>)chars);
    }

    public static bool IsInRange(char c, char start, char end)
    {
      return ((c >= start) && (c <= end));
    }
    public static bool IsNumber(char c)
    {
      return IsInRange(c, '0', '9');
    }

    public static bool IsWhitespaceChar(char c)
    {
      return char.IsWhiteSpace(c);
    }

    public static unsafe UInt64 ParseHexString(char* str, ref int i)
    {
      UInt64 result = 0;

      int? tmp;
      // The loop stops at the first character that isn't hex, and a pinned string's terminating
      // zero also ends it. For example, "1F" gives 1*16+15 = 31 and moves i forward by 2.
      while ((tmp = GetHexCharValue(str[i])).HasValue)
      {
        result = result * 16 + (uint)tmp;
        i++;
      }
      
      return result;
    }

    public static unsafe Int64 ParseNumber(string str, ref int i)
    {
      return UnsafeToSafeHelper<Int64>(str, ParserHelpers.ParseNumber, ref i);
    }

    public static unsafe Int64 ParseNumber(char* str, ref int i)
    {
      Int64 result = 0;

      var isNegativ = false;

      // A leading minus is consumed even when no digit follows, so "-" moves i to 1 and returns 0.
      if (str[i] == '-')
      {
        i++;
        isNegativ = true;
      }

      while (IsNumber(str[i]))
      {
        // For example, "-42x" builds 4, then 42, negates it to -42, and leaves i at 3, on the 'x'.
        result = result * 10 + str[i] - '0';
        i++;
      }

      if (isNegativ)
      {
        result *= -1;
      }

      return result;
    }

    public static unsafe bool TryParseHexString(string str, out UInt64 result)
    {
      return TryParseHelper(str,ParseHexString, out result);
    }

    public static unsafe bool TryParseNumer(string str, out Int64 result)
    {
      return TryParseHelper(str, ParseNumber, out result);
    }

    private static bool TryParseHelper<T>(string str, UnsafeToSafeHelperCallbackFunction<T> func, out T result)
    {
      var index = 0;
      result = UnsafeToSafeHelper(str, func, ref index);
      // Success means at least one character was consumed. A null string returns default with the
      // index still 0, hence false.
      return index > 0;
    }

    private static unsafe T UnsafeToSafeHelper<T>(string str, UnsafeToSafeHelperCallbackFunction<T> func, ref int index)
    {
      // Null returns default(T) without calling the parser and leaves the index unchanged.
      if (str == null)
      {
        return default(T);
      }
      fixed (char* p = str)
      {
        return func(p, ref index);
      }
    }
  }
}
