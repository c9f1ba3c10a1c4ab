using System;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Extensions for IMappable
    /// </summary>
    public static class IMappableExtension
    {
        /// <summary>
        /// Gets a value from a IMappable by the field name in GetValues
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static object GetValue(this IMappable obj, string fieldName)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Primary keys are included so their fields can be looked up as well.
            var values = obj.GetValues(true);
            foreach (var item in values)
            {
                // Exact, case-sensitive match against the keys that GetValues returns.
                if (item.Key == fieldName)
                {
                    return item.Value;
                }
            }
            // Throws instead of returning null, so a missing field stays distinct from a field
            // whose value is null.
            throw new InvalidOperationException("Field " + fieldName + " not found on IMappable of type " + obj.GetType().FullName);
        }

        /// <summary>
        /// Maps a value from a IMappable by the field name
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        public static void Map(this IMappable obj, string fieldName, object value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Wraps the single pair so it takes the same Map path as a full dictionary.
            var values = new Dictionary<string, object>()
            {
                { fieldName, value }
            };
            obj.Map(values);
        }
    }
}
