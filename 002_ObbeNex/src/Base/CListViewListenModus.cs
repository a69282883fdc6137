/*
 * Base for a named list mode action whose command forwards the selected object to OnSelectItem.
 */
namespace ObbeNex.Base
{
    public abstract class CListViewListenModus<T> : CAction
    {
        public CListViewListenModus(string _Bezeichnung, string _strResIcon) : base(null, _Bezeichnung)
        {
            m_strResIcon = _strResIcon;
            m_Command = new Microsoft.Maui.Controls.Command(o => {
                OnBaseSelectItem(o);
            });
        }
        public abstract void OnSelectItem(T Item);
        /// <summary>
        /// Null parameters and objects of another type are ignored.
        /// </summary>
        public void OnBaseSelectItem(object Item)
        {
            if (Item == null)
            {
                return;
            }
            if (Item is T)
            {
                OnSelectItem((T)Item);
            }
        }
    }
}
