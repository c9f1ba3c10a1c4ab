/*
 * Looks up columns of a data record by name, matched with the given comparison (case-insensitive
 * by default), and reads or converts their values. A missing column gives -1, false or default
 * instead of an exception.
 */
using System;
using System.Data;

namespace de.BrileTia.Core
{
    public static class IDataRecordExtension
    {
        public static int GetFieldIndex(this IDataRecord record, string fieldname, StringComparison comparison = StringComparison.InvariantCultureIgnoreCase)
        {
            for (int i = 0; i < record.FieldCount; i++)
            {
                string fn = record.GetName(i);
                // Equal lengths plus a match at position 0 make this a whole-name match. For
                // example, "id" finds "ID" but not "IDX", and the first matching column wins.
                if (fn.Length == fieldname.Length && fn.IndexOf(fieldname, comparison) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        public static bool TryGetField(this IDataRecord record, string fieldname, out object value, StringComparison comparison = StringComparison.InvariantCultureIgnoreCase)
        {
            var index = GetFieldIndex(record, fieldname, comparison);
            if (index == -1)
            {
                value = null;
                return false;
            }
            value = record.GetValue(index);
            return true;
        }

        public static T TryGetFieldAsValue<T>(this IDataRecord record, string fieldname, StringComparison comparison = StringComparison.InvariantCultureIgnoreCase)
        {
            object o;
            if (!record.TryGetField(fieldname, out o, comparison))
                return default(T);
            // Only a missing column gives default(T). A present value, including DBNull, goes
            // through ChangeType.
            return o.ChangeType<T>();
        }
    }
}
