/*
 * Base for master-data items shown in list views, adding a list index and a background color that
 * notifies bindings when it is set. Matching, tree assignment and comparison are left to
 * subclasses.
 */
using ObbeNex.XMLHelper;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Maui.Graphics;
#pragma warning disable CS8674

namespace ObbeNex.Base
{
    public abstract class CStammdatenListViewItem : XmlElementComplexData, IMatchSuchbegriff, IItemMitStrukturbaum, IListViewItem, ICompareItem, INotifyPropertyChanged
    {
        public int m_CurIndexInList { get => _CurIndexInList; set => _CurIndexInList = value; }
        public abstract bool Match(string Suchbegriff);
        public abstract void GetStrukturbaumZuordnung(List<string> Array);
        /// <summary>
        /// Stays -1 until the item is given a position in a list.
        /// </summary>
        int _CurIndexInList = -1; // für die Sortierung und für die Selektion
        public event PropertyChangedEventHandler? PropertyChanged;  // damit wird der BkColor ermittelt, gesteuert durch das ViewModel
        Color _BkColor = Colors.Transparent;

        public CStammdatenListViewItem(string _Name) : base(_Name) { }
        /// <summary>
        /// Setting goes through the overridable setter, which raises PropertyChanged so that a
        /// bound row updates its background; an override that skips raising it leaves the row
        /// unchanged.
        /// </summary>
        public Color BkColor
        {
            get => _BkColor;
            set => SetListViewItemBkColor(value);
        }

        protected virtual void SetListViewItemBkColor(Color value)
        {
            _BkColor = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BkColor)));
        }
        public virtual CBitArray? GetBitArray() { return null; }


        #region IListViewItem
        public abstract int Compare(ICompareItem rhs);
        #endregion
    }
}
