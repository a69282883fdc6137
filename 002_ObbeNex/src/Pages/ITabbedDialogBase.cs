namespace ObbeNex.Pages
{
    public interface ITabbedDialogBase
    {
        CDialogSuccessResult HasData();

        /// <summary>
        /// True when the dialog cannot finish without data from this tab.
        /// </summary>
        //Keine Daten mit OK wird durch  NeedData=false  simuliert
        bool NeedData();
    }

    /// <summary>
    /// A tab of a dialog or wizard that checks its input before saving or moving on.
    /// </summary>
    public interface ITabbedDialogBaseTab : ITabbedDialogBase
    {
        Controls.CTabHeaderCtrlItem GetTab();
    }
}
