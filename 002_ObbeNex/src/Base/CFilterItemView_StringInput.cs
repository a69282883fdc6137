/*
 * A free-text filter. The Entry is created in the constructor, so Text, SaveState and
 * ResetFromSavedState work even before CreateContent. Every edit marks the filter as changed.
 */
namespace ObbeNex.Base;

public class CFilterItemView_StringInput : CFilterItemView
{
    Entry m_Entry;

    public String Text
    {
        get { return m_Entry == null ? "" : m_Entry.Text; }
        set { if (m_Entry != null) { m_Entry.Text = value; } }
    }

    public CFilterItemView_StringInput(ObbeNex.Pages.PageBaseWithProgress _Parent, String _Title) : base(_Parent, _Title)
    {
        m_Entry = CCommon.CreateEntry("");
        // A change made through the Text property or by ResetFromSavedState also raises
        // TextChanged, so it sets the changed flag too.
        m_Entry.TextChanged += OnEditorTextChanged;
    }

    private void OnEditorTextChanged(object sender, TextChangedEventArgs e)
    {
        this.m_bFilterChanged = true;
    }

    public override View CreateContent()
    {
        return m_Entry;
    }

    private String m_SavedValue;
    public override void SaveState()
    {
        m_SavedValue = m_Entry.Text;
    }

    public override void ResetFromSavedState()
    {
        m_Entry.Text = m_SavedValue;
    }
}
