/*
 * Exposes an ISearchableItemsEditList through its ViewModel property.
 */
using System.Windows;
using MahApps.Metro.Controls;
using de.BrileTia.UI;

namespace de.BrileTia.Metro.Dialogs
{
    public interface IListBearbeitenInfos
    { 
        ISearchableItemsEditList ViewModel { get; }
    }
}
