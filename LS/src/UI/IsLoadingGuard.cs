/*
 * Resets IsLoading to false on the wrapped object when its Dispose override runs, so it fits a
 * using block around loading work. If a cancellation token was given and cancellation has been
 * requested by then, the flag is left as it is. Subclasses can change how the flag is reset
 * through SetLoadingToFalse.
 */
using System.Threading;

namespace de.BrileTia.Core.UI
{
  public class IsLoadingGuard : DisposableGuard<IIsLoading>
  {
    public IsLoadingGuard(IIsLoading isloading)
      :this(null,isloading)
    {
    }

    public IsLoadingGuard(CancellationToken cancelToken,IIsLoading isloading)
      : this(new CancellationToken?(cancelToken),isloading)
    {
    }

    /// <summary>
    /// A null token means no cancellation check; the two public constructors choose between the
    /// forms.
    /// </summary>
    private IsLoadingGuard(CancellationToken? cancelToken, IIsLoading isloading) 
      : base(isloading)
    {
      Token = cancelToken;
    }

    public CancellationToken? Token { get; }

    protected override void Dispose(bool disposing, IIsLoading value)
    {
      if (Token != null)
      {
        if (Token.Value.IsCancellationRequested)
        {
          return;
        }
      }

      SetLoadingToFalse(value);
    }

    protected virtual void SetLoadingToFalse(IIsLoading value)
    {
      value.IsLoading = false;
    }
  }
}
