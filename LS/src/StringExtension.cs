using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using de.BrileTia.Core.IO;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.Parser;

namespace de.BrileTia.Core
{
    public static class StringExtension
    {
        /// <summary>
        /// Add <paramref name="add"/> <paramref name="times"/> times at the end of the source string
        /// </summary>
        public static string Add(this string source, char add, int times)
        {
            return source.Add(add.ToString(), times);
        }

        /// <summary>
        /// Add <paramref name="add"/> <paramref name="times"/> times at the end of the source string
        /// </summary>
        public static string Add(this string source, string add, int times)
        {
            // The capacity only reserves room for the appended part. Example: "ab".Add("-", 3)
            // gives "ab---", and times 0 returns source unchanged.
            StringBuilder builder = new StringBuilder(source, add.Length * times);
            for (int i = 0; i < times; i++)
                builder.Append(add);
            return builder.ToString();
        }


        /// <summary>
        /// Safly clamps the string length to the given string.
        /// Throws <see cref="ArgumentOutOfRangeException"/> when <paramref name="maxlength"/> is smaller 0.
        /// </summary>
        public static string ClampStringLength(this string str, int maxlength)
        {
            // Strings at or below maxlength are returned as is. A negative maxlength always
            // reaches Substring, which throws.
            if (str.Length > maxlength)
                str = str.Substring(0, maxlength);
            return str;
        }

        /// <summary>
        /// Checks if this string is mappable to the target object. Throws InvalidMapperPropertyException when no mapper was found.
        /// </summary>
        /// <param name="obj">
        /// If a mappable object is passed in this function we can find out the correct <see cref="FieldInfo"/>
        /// </param>
        /// <param name="nameProperty">
        /// Name of the property
        /// </param>
        public static string ClampStringLengthToMappableMaxLength(this string str, MappableObject obj, [CallerMemberName] string nameProperty = "")
        {
            // Null passes through before any argument check, so a null obj goes unreported when
            // str is null.
            if (str == null)
                return null;
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            // Filled by CallerMemberName, so inside a property setter this is that property's
            // name.
            if (string.IsNullOrEmpty(nameProperty))
                throw new ArgumentNullException(nameof(nameProperty));
            var field = MappableObject.GetMap(obj.GetType()).FindFieldByPropertyName(nameProperty);
            if (field == null)
                throw new System.NullReferenceException("Property " + nameProperty + " not found on Type " + obj.GetType().FullName);
            // -1 means no length limit on the mapped field.
            if (field.MaxStringLength == -1)
                return str;
            return str.ClampStringLength(field.MaxStringLength);
        }

        /// <summary>
        /// Überprüft ob source den angegebenen Suchbegriff enhält.
        /// </summary>
        public static bool Contains(this string source, string search, StringComparison options)
        {
            // An empty search is found at index 0, so it always returns true.
            return source.IndexOf(search, options) >= 0;
        }

        /// <summary>
        /// Überprüft ob source einen der angegebenen Suchbegriffe enhält.
        /// </summary>
        public static bool Contains(this string source, string[] searches, StringComparison options)
        {
            // An empty searches array returns false.
            for (int i = 0; i < searches.Length; i++)
                if (source.Contains(searches[i], options))
                    return true;
            return false;
        }

        /// <summary>
        /// Die Angegebenen Anzahl eines bestimmten Buchstaben (zeichen) zählen.
        /// </summary>
        public static int CountChar(this string source, char zeichen)
        {
            int counter = 0;
            for (int i = 0; i < source.Length; i++)
                if (source[i] == zeichen)
                    counter++;
            return counter;
        }

        /// <summary>
        /// Returns how often each char is in the string
        /// </summary>
        public static Dictionary<char, int> CountChars(this string source)
        {
            Dictionary<char, int> chars = new Dictionary<char, int>();
            // Counts by UTF-16 char and case-sensitively, so a surrogate pair counts as two
            // separate chars.
            for (int i = 0; i < source.Length; i++)
                if (chars.ContainsKey(source[i]))
                    chars[source[i]]++;
                else
                    chars.Add(source[i], 1);
            return chars;
        }

        /// <summary>
        /// Zählt die Zeilen im string. Wenn der String 2 Zeilenumbrüche hat, so wird 2 zurück geliefert.
        /// </summary>
        public static int CountLines(this string source)
        {
            int counter = 0;
            int index = 0;
            while (true)
            {
                // Only Environment.NewLine counts, and text after the last newline adds nothing.
                // Example on Windows: "a\r\nb" gives 1, and a lone "\n" is not counted.
                index = source.IndexOf(Environment.NewLine, index);
                if (index < 0)
                    return counter;
                counter++;
                // Skipping past the match keeps occurrences from overlapping.
                index += Environment.NewLine.Length;
            }
        }


        /// <summary>
        /// Returns tru if the string's end matches one of the suffixes
        /// </summary>
        public static bool EndsWith(this string source, StringComparison comparison, params string[] ends)
        {
            // An empty ends array returns false.
            for (int i = 0; i < ends.Length; i++)
                if (source.EndsWith(ends[i], comparison))
                    return true;
            return false;
        }

        /// <summary>
        /// Escapet den String für CSV
        /// </summary>
        public static string EscapeCSV(this string str, char seperator)
        {
            return CSVUtility.Escape(str, seperator);
        }

        /// <summary>
        /// Returns a byte array given on the source and coding
        /// </summary>
        public static byte[] GetBytes(this string source, Encoding encoding)
        {
            return encoding.GetBytes(source);
        }

        public static Regex GetIsMailRegex()
        {
            // A new Regex is built on every call. Local part and domain are letter and digit runs
            // joined by single separators. The domain must end in a dot and at least two letters.
            // IgnoreCase lets uppercase through.
            return new Regex(@"^([a-z0-9]+(?:[._-][a-z0-9]+)*)@([a-z0-9]+(?:[.-][a-z0-9]+)*\.[a-z]{2,})$", RegexOptions.IgnoreCase);
        }

        public static byte[] GetMD5(this string str)
        {
            return str.GetMD5(Encoding.UTF8);
        }

        public static byte[] GetMD5(this string str, Encoding encoding)
        {
            // Always 16 bytes. The same text hashed under different encodings gives different
            // results.
            using (MD5 md5Hash = MD5.Create())
                return md5Hash.ComputeHash(encoding.GetBytes(str));
        }

        /// <summary>
        /// Returns a byte array representing the given string as utf8
        /// </summary>
        public static byte[] GetUTF8Bytes(this string source)
        {
            return source.GetBytes(Encoding.UTF8);
        }


        /// <summary>
        /// Gibt den Index direkt nach dem x-ten Vorkommen des Parameters zurück.
        /// Keine Überladung von IndexOf, da dieses sonst Probleme mit einem int overload gibt, da hier x Null sein kann
        /// Gibt -1 zurück wenn nicht das x-mal vorhanden ist
        /// </summary>
        public static int IndexXOf(this string str, string search, int x)
        {
            // Example: "a,b,c".IndexXOf(",", 2) returns 4, the index just after the second comma.
            // x of 0 or less returns 0. Once a search fails, -1 stays and the loop ends.
            int index = 0;
            while (index >= 0 && x > 0)
            {
                index = str.IndexOf(search, index);
                if (index >= 0)
                    index += search.Length;
                x--;
            }
            return index;
        }

        /// <summary>
        /// Gibt zurück, ob der String eine Mail repräsentiert
        /// </summary>
        public static bool IsMail(this string str)
        {
            // Null and whitespace-only input are rejected before the regex runs.
            if (string.IsNullOrWhiteSpace(str))
                return false;
            return GetIsMailRegex().IsMatch(str);
        }

        /// <summary>
        /// Gibt zurück, ob der String nur aus Whitespace Zeichen besteht
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// Überprüft, ob str eine Webadresse repräsentiert
        /// </summary>
        public static bool IsWebAdresse(this string str)
        {
            Uri url;
            // Only absolute http and https addresses pass. Relative paths and other schemes such
            // as ftp return false.
            return Uri.TryCreate(str, UriKind.Absolute, out url) && (url.Scheme == Uri.UriSchemeHttp || url.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Returns the length of the longest string in the array
        /// </summary>
        public static int MaxLength(this string[] source)
        {
            // An empty array returns 0. A null element throws.
            int max = 0;
            for (int i = 0; i < source.Length; i++)
            {
                int strLength = source[i].Length;
                if (strLength > max)
                    max = strLength;
            }
            return max;
        }

        /// <summary>
        /// Replaces all white space chars with spaces and removes duplicates.
        /// 
        /// Example:
        /// input: abc     d
        /// output: abc d
        /// </summary>
        public static string ReplaceWhiteSpaceCharsWithSpace(this string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);
            // Starting as true drops leading whitespace. A trailing run still becomes one space.
            // Example: "  a \t\n b " gives "a b ".
            bool lastWasWhiteSpace = true;
            for (int i = 0; i < str.Length; i++)
            {
                if (ParserHelpers.IsWhitespaceChar(str[i]))
                {
                    if (!lastWasWhiteSpace)
                        sb.Append(' ');
                    lastWasWhiteSpace = true;
                }
                else
                {
                    sb.Append(str[i]);
                    lastWasWhiteSpace = false;
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// Gib einen Substring einer festen länge zurück, des source.
        /// </summary>
        public static string SafeSubstring(this string source, int maxLength)
        {
            // A negative maxLength reaches Substring, which throws.
            if (maxLength > source.Length)
                return source;
            return source.Substring(0, maxLength);
        }
    }
}
