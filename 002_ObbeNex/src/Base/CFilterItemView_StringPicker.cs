/*
 * A filter that picks one string from a list that subclasses fill through AddValues. A button
 * shows the selected string. Tapping it opens a picker dialog, and the chosen index marks the
 * filter as changed, calls the OnSelectedValueChanged hook, updates the label and refreshes the
 * page's data. SaveState stores only the index.
 */
using ObbeNex.Pages;

namespace ObbeNex.Base;

public abstract class CFilterItemView_StringPicker : CFilterItemView
{
    protected abstract void AddValues(List<String> Array);

    /// <summary>
    /// The index starts at 0, so the first value is selected until the user picks another.
    /// </summary>
    public int m_SelectedIndex;

    CStartButton m_Btn;
    List<String> _Values;
    int m_SavedIndex;

    protected List<String> m_Values
    {
        get
        {
            // AddValues runs only once, on first access, and the same list is reused after that.
            if (_Values == null)
            {
                _Values = new List<String>();
                AddValues(_Values);
            }

            return _Values;
        }
    }

    public CFilterItemView_StringPicker(ObbeNex.Pages.PageBaseWithProgress _Parent, String _Title) : base(_Parent, _Title)
    {
    }

    public override View CreateContent()
    {
        m_Btn = new CStartButton("", DoSelString, null);
        UpdateText();
        return m_Btn.GetMainView(null);
    }

   

    /// <summary>
    /// The index is stored before the hook runs, so subclasses read the new selection in
    /// OnSelectedValueChanged.
    /// </summary>
    private void OnSelectedIndexChanged(object sender, int Index)
    {
        m_SelectedIndex = Index;
        this.m_bFilterChanged = true;
        OnSelectedValueChanged();
        UpdateText();
        m_ParentPageBaseWithProgress.ShowData();
    }


    void DoSelString()
    {
        CDialogStringPicker CDialogStringPicker = new CDialogStringPicker(m_Values, m_Title, m_SelectedIndex);
        CDialogStringPicker.OnSelItem += OnSelectedIndexChanged;

        m_ParentPageBaseWithProgress.ShowDialog(CDialogStringPicker);
    }

    void UpdateText()
    {
        // An index outside the list, such as -1 or an index into an empty list, shows "..."
        // instead of a value.
        if ((m_SelectedIndex >= 0) && (m_SelectedIndex < m_Values.Count))
        {
            m_Btn.m_Bezeichnung = m_Values[m_SelectedIndex];
        }
        else
        {
            m_Btn.m_Bezeichnung = "...";
        }
    }

    protected virtual void OnSelectedValueChanged()
    {

    }

    public override void SaveState()
    {
        m_SavedIndex = m_SelectedIndex;
    }

    /// <summary>
    /// Restoring calls the hook and updates the label, but it does not mark a change or refresh the
    /// data.
    /// </summary>
    public override void ResetFromSavedState()
    {
        m_SelectedIndex = m_SavedIndex;
        this.OnSelectedValueChanged();
        this.UpdateText();
    }

}
