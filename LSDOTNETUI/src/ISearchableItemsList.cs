using de.BrileTia.Core.UI;

namespace de.BrileTia.UI
{
    /// <summary>
    /// Eine Itemliste, die durchsucht werden kann
    /// </summary>
    public interface ISearchableItemsList : IItemsList
    {
    }

    /// <summary>
    /// Eine editierbare Itemliste, die durchsucht werden kann
    /// </summary>
    public interface ISearchableItemsEditList : ISearchableItemsList, IItemsEditList
    {
    }
}
