/*
 * Declares a filter tab that can be reparented, can return its tab, and can save or restore state.
 */
using ObbeNex.Base;
using ObbeNex.Controls;

namespace ObbeNex.Pages
{
    public interface IFilterMainPage
    {
        void SetNewPageParent(PageBaseWithProgress Page);
        CTabHeaderCtrlItem GetTab();
        void SaveState();
        void ResetFromSavedState();
    }
}
