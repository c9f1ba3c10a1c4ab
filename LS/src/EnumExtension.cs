/*
 * Finds an enum value's field by its name and returns the description that GetLSDescription reads
 * from it.
 */
using System;
using System.Reflection;

namespace de.BrileTia.Core
{
    public static class EnumExtension
    {
        public static string GetDescription(this Enum source)
        {
            if (source == null)
                throw new ArgumentNullException();

            var type = source.GetType();
            // For undefined values or flag combinations, ToString names no single field, so field
            // is null.
            var field = type.GetField(source.ToString());

            return field.GetLSDescription();
        }
    }
}
