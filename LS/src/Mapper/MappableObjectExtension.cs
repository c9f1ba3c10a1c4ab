using System;
using System.Collections.Generic;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// Extensions for MappableObjectBase objects
    /// </summary>
    public static class MappableObjectExtension
    {
        /// <summary>
        /// Gets changed values between this IMappable object and a other one with same type
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="includePK"></param>
        /// <returns></returns>
        public static Dictionary<string, object> GetChanged(this IMappable left, IMappable right, bool includePK)
        {
            Dictionary<string, object> changes = new Dictionary<string, object>();
            // Keys missing on the right are treated as null.
            var rightValues = right.GetValues(includePK);
            foreach (var targetItem in left.GetValues(includePK))
            {
                object v = null;
                if (rightValues.ContainsKey(targetItem.Key))
                    v = rightValues[targetItem.Key];
                // Two nulls count as equal. Otherwise a pair is compared with the left value's
                // Equals, so boxed 5 and boxed 5 count as unchanged.
                if (targetItem.Value != null || v != null)
                {
                    if ((targetItem.Value == null && v != null) ||
                        (targetItem.Value != null && v == null) || !targetItem.Value.Equals(v))
                    {
                        // The right value is recorded, so the result holds what left would have to
                        // become to match right. Keys that exist only on the right are never
                        // reported.
                        changes.Add(targetItem.Key, v);
                    }
                }
            }
            return changes;
        }

        /// <summary>
        /// Gets the TypeMap of the IMappable object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static TypeMap GetMap(this IMappable obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            return MappableObject.GetMap(obj.GetType());
        }
    }
}
