/*
 * Declares a checkable list item with text and checked state, set by one of three select-all
 * modes.
 */
using ObbeNex.Base;

namespace ObbeNex.DataTemplates
{
    public interface IItemMitCheckBox
    {
        string m_ListItemText { get; set; }
        bool m_ListItemChecked { get; set; }
        void SetCheck(T_SelectAll Mode);
    }

    public enum T_SelectAll
    {
        SelectAll,
        DeselectAll,
        ToggleAll
    }
}
