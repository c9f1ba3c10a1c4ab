/*
 * Reads each field's value from one object and returns the values in the same order as the
 * FieldInfo array; static fields ignore obj.
 */
using System.Reflection;

namespace de.BrileTia.Core
{
    public static class FieldInfoExtension
    {
        public static object[] GetValues(this FieldInfo[] infos, object obj)
        {
            var values = new object[infos.Length];
            for (int i = 0; i < infos.Length; i++)
                values[i] = infos[i].GetValue(obj);

            return values;
        }
    }
}
