/*
 * Declares how an item supplies reference data, an icon id, and line text with a bold flag.
 */
using System.Text;

namespace ObbeNex.Widgets
{
    public interface IItemMitWidgetView
    {
        string GetItemRefData();
        int GetWidgetItemIcon();
        StringBuilder GetWidgetZeilenInfo(out bool bBold);
    }
}
