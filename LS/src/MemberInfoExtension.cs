/*
 * Attaches a description string to members through LSDescriptionAttribute and reads it back. When
 * the attribute is absent, it returns the member name or throws, as the caller chooses.
 */
using System;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.Core
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class LSDescriptionAttribute:Attribute 
    {
        public LSDescriptionAttribute(string description)
        {
            this.Description = description;
        }

        /// <summary>
        /// Leaves Description null, so a subclass can supply its text by overriding the virtual
        /// Description.
        /// </summary>
        protected LSDescriptionAttribute() { }

        public virtual string Description { get; private set; }
    }

    public static class MemberInfoExtension
    {
        /// <summary>
        /// Returns the wrapped description of the attribute [LSDescriptionAttribute]
        /// </summary>
        public static string GetLSDescription(this MemberInfo info)
        {
            return info.GetLSDescription(false);
        }

        /// <summary>
        /// Returns the wrapped description of the attribute [LSDescriptionAttribute]
        /// </summary>
        public static string GetLSDescription(this MemberInfo info, bool throwOnNotFound)
        {
            LSDescriptionAttribute attribute;
            // The lookup also accepts subclasses of LSDescriptionAttribute and, by default,
            // searches inherited members.
            if ((attribute = Attribute.GetCustomAttribute(info, typeof(LSDescriptionAttribute)) as LSDescriptionAttribute) == null)
            {
                // DeclaringType is null for top-level types, so in that case the message starts
                // the member part with a bare dot.
                string message = "Attribute " + typeof(LSDescriptionAttribute).FullName + " was not found on " + info.DeclaringType?.FullName + "." + info.Name;
                if (throwOnNotFound)
                    throw new InvalidOperationException(message);
                else
                    return info.Name;
            }
            return attribute.Description;
        }
    }

}
