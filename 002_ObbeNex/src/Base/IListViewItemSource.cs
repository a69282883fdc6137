/*
 * Declares a list source over items that must answer a string match, with sorting by a column name
 * and a direction flag.
 */
using ObbeNex.Controls;

namespace ObbeNex.Base
{
    public interface IListViewItemSource<T> where T : IMatchSuchbegriff
    {
        void SetItemSource(MFListViewMitSuche<T> lv);
        bool HasData();
        void AnwendenSortierung(List<T> Array, string Spalte, bool bAufsteigend);
        List<T> GetGesamtArray();
    }

    public interface IMatchSuchbegriff
    {
        bool Match(string Suchbegriff);
    }
}
