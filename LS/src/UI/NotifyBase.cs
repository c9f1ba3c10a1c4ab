using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace de.BrileTia.Core.UI
{
  /// <summary>
  /// Basic Notify Class which implements RaisePropertyChanged and BeginInit logic (without performance impact)
  /// </summary>
  [Serializable]
  public abstract class NotifyBase : INotifyPropertyChanged
  {
    /// <summary>
    /// BeginInit Method. Used for an "using (BeginInit())" pattern.
    /// Raise no PropertyChanged Event during an running init.
    /// The last EndInit Raising an PropertChanged with Empty (all Properties Changed event).
    /// </summary>
    public NotifyBaseInit BeginInit()
    {
      // Inits do not nest; a second BeginInit before the first ends throws.
      if (currentInit != null)
      {
        throw new InvalidOperationException("A Init is already running!");
      }
      currentInit = new NotifyBaseInit(InternalEndInit);
      return currentInit;
    }

    /// <summary>
    /// Using the IDisposible Method from an other point in your program.
    /// </summary>
    public void EndInit()
    {
      // Throws NullReferenceException when no init is running.
      currentInit.Dispose();
    }

    /// <summary>
    /// Call PropertyChanged Events if currentInit is null
    /// </summary>
    /// <param name="name">The Propertyname raising this event; Set by default</param>
    public virtual void RaisePropertyChanged([CallerMemberName]string name = "")
    {
      if (currentInit == null && PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(name));
      }
    }

    private void InternalEndInit()
    {
      // Must be cleared first; otherwise RaisePropertyChanged would still suppress the event. An
      // empty name means all properties changed.
      currentInit = null;
      RaisePropertyChanged(string.Empty);
    }

    /// <summary>
    /// See INotifyPropertyChanged
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Not serialized, so a deserialized object has no init running.
    /// </summary>
    [NonSerialized]
    NotifyBaseInit currentInit;
  }

  public class NotifyBaseInit : IDisposable
  {
    readonly Action disposecbCallback;
    internal NotifyBaseInit(Action disposecb)
    {
      this.disposecbCallback = disposecb;
    }

    /// <summary>
    /// Every call runs the callback again. A second Dispose therefore raises another all-properties
    /// event and clears any init started meanwhile.
    /// </summary>
    public void Dispose()
    {
      disposecbCallback();
    }
  }
}
