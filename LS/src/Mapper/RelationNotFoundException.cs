using System;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Exception when no relation exists between two types
    /// </summary>
    public class RelationNotFoundException : LSException
    {
        /// <summary>
        /// Creates a new instance of RelationNotFoundException
        /// </summary>
        public RelationNotFoundException(Type left, Type right)
            : base($"No relation found between {left.FullName} and {right.FullName}")
        {
        }
    }
}
