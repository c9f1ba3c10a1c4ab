using System;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Exception when a string is too long to map into this field
    /// </summary>
    public class ValidateStringLengthException : LSException
    {
        /// <summary>
        /// Creates a new instance of ValidateStringLengthException
        /// </summary>
        /// <param name="item">Affected FieldInfo</param>
        /// <param name="s">The string that is too long.</param>
        public ValidateStringLengthException(FieldInfo item, string s)
        {
            // ValidateStringLengths only raises this with a non-null string, so ActualLength can
            // read String.Length. A null passed in directly would make ActualLength throw.
            this.Field = item;
            this.String = s;
        }

        /// <summary>
        /// Gets the actual string length
        /// </summary>
        /// <returns></returns>
        public int ActualLength
        {
            get => String.Length;
        }

        /// <summary>
        /// Gets the FieldInfo that represents the affected data
        /// </summary>
        public FieldInfo Field { get; }

        /// <summary>
        /// Gets the value of the affected string.
        /// </summary>
        public string String { get; }
    }
}
