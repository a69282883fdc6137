/*
 * Declares a parent callback that takes a select-all mode and returns a page.
 */
using ObbeNex.DataTemplates;
using ObbeNex.Pages;

namespace ObbeNex.Controls
{
    public interface ILabelCurrentSelectionsParent
    {
        void OnSelectAll(T_SelectAll Mode);
        PageBaseWithProgress GetParent();
    }
}
