using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace de.BrileTia.Core.Mapper
{
    /// <summary>
    /// MappableObject with INotifyPropertyChanged implementation
    /// </summary>
    [Serializable]
    public abstract class MappableNotifyBase : MappableObject, IMappableNotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property is changed
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        
        /// <summary>
        /// Raises PropertyChanged event handler
        /// </summary>
        /// <param name="name"></param>
        public virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // The event's backing field is NonSerialized, so subscribers are not serialized with
            // the object. After deserialization the field is null and the ?. skips raising.
            // CallerMemberName fills name with the calling member.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
