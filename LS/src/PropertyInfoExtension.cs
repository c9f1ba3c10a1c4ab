/*
 * Reads each given property from one object into an array whose slots follow the order of the
 * PropertyInfo array.
 */
using System.Reflection;

namespace de.BrileTia.Core
{
    public static class PropertyInfoExtension
    {
        /// <summary>
        /// Returns all values from a property infos
        /// </summary>
        public static object[] GetValues(this PropertyInfo[] infos, object obj)
        {
            object[] values = new object[infos.Length];
            for (int i = 0; i < infos.Length; i++)
                values[i] = infos[i].GetValue(obj);
            return values;
        }


    }
}
