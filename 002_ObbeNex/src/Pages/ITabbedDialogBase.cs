namespace ObbeNex.Pages
{
    public interface ITabbedDialogBase
    {
        CDialogSuccessResult HasData();

        /// <summary>
        /// True when the dialog cannot finish without data from this tab.
        /// </summary>
        bool NeedData();
    }

    public interface ITabbedDialogBaseTab : ITabbedDialogBase
    {
        Controls.CTabHeaderCtrlItem GetTab();
    }
}
