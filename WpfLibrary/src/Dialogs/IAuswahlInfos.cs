/*
 * Exposes an ISearchableItemsList through its ViewModel property.
 */
using de.BrileTia.UI;

namespace de.BrileTia.Metro.Dialogs
{
    public interface IAuswahlInfos
    {
        ISearchableItemsList ViewModel { get; }
    }
}
