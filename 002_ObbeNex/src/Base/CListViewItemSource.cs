/*
 * Holds a list of searchable items, hands it to a list view with search, and sorts it by column
 * name through a comparer that subclasses supply.
 */
using ObbeNex.Controls;

namespace ObbeNex.Base
{
    public class CListViewItemSource<T> : IListViewItemSource<T> where T : IMatchSuchbegriff
    {
        List<T> m_ItemSource;

        public CListViewItemSource(List<T> _ItemSource)
        {
            m_ItemSource = _ItemSource;
        }
        public List<T> GetGesamtArray()
        {
            return m_ItemSource;
        }

        public void SetItemSource(MFListViewMitSuche<T> lv)
        {
            lv.SetGesamtArray(m_ItemSource, null);
        }

        public bool HasData()
        {
            return m_ItemSource != null && m_ItemSource.Count() > 0;
        }

        /// <summary>
        /// Returns null here, so AnwendenSortierung leaves the list unsorted until a subclass
        /// overrides this.
        /// </summary>
        protected virtual IComparer<T> GetComperator(string Spalte)
        {
            return null;
        }

        /// <summary>
        /// Sorts the passed list in place, and descending order comes from reversing the ascending
        /// result. A blank column name or a missing comparer leaves the list untouched.
        /// </summary>
        public void AnwendenSortierung(List<T> Array, string Spalte, Boolean bAufsteigend)
        {
            if (string.IsNullOrWhiteSpace(Spalte))
            {
                return ;
            }
            IComparer<T> Comperator = GetComperator(Spalte);
            if (Comperator == null)
            {
                return ;
            }
            Array.Sort(Comperator);
            if (bAufsteigend == false)
            {
                Array.Reverse();
            }
        }

    }
}
