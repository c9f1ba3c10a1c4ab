using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.Metro.Dialogs
{
    public interface IListBearbeitenInfos
    { 
        ISearchableItemsEditList ViewModel { get; }
    }
}
