/*
 * Contract for list rows that carry a settable position in their list and a settable background
 * Color.
 */
namespace ObbeNex.Base;

using Microsoft.Maui.Graphics;


public interface IListViewItem
{
    public int m_CurIndexInList { get; set; }
    public Color BkColor { get; set; }
}
