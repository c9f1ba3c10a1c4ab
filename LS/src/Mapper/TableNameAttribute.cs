using System;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Represents a the name of database table
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TableNameAttribute : Attribute
    {
        /// <summary>
        /// New instance of TableNameAttribute with a class name as database table name
        /// </summary>
        public TableNameAttribute()
        {
            // A null TableName makes TypeMap.Create fall back to the class name. Inherited is
            // true, so derived classes use the base table name unless they declare their own.
            TableName = null;
        }

        /// <summary>
        /// New Instance to specify the database table name
        /// </summary>
        /// <param name="tableName"></param>
        public TableNameAttribute(string tableName)
        {
            TableName = tableName;
        }

        /// <summary>
        /// The table name of the database
        /// </summary>
        public string TableName { get; }
    }
}
