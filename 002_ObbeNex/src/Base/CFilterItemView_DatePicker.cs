/*
 * A filter shown as a button labelled with a date from a shared CZeitbereich. Tapping the button
 * opens a date dialog. A chosen date marks the filter as changed, is written through the abstract
 * OnDateSelected, refreshes the label and asks the page to show its data again. The two subclasses
 * bind to m_Bis and m_Von of the same range object. SaveState stores the current date, and
 * ResetFromSavedState writes it back.
 */
using ObbeNex.Pages;

namespace ObbeNex.Base;

public abstract class CFilterItemView_DatePicker : CFilterItemView
{
    protected CZeitbereich m_FreieEingabe;

    CStartButton m_Btn;

    protected abstract void OnDateSelected(T_Datum NewDate);
    protected abstract T_Datum GetCurrentValue();


    public CFilterItemView_DatePicker(ObbeNex.Pages.PageBaseWithProgress _Parent, CZeitbereich _FreieEingabe, String _Title) : base(_Parent, _Title)
    {
        m_FreieEingabe = _FreieEingabe;
    }

    public override View CreateContent()
    {
        // The button exists only after CreateContent, so UpdateText must not be called before
        // this.
        m_Btn = new CStartButton("", DoSelDate, null);

        UpdateText();

        return m_Btn.GetMainView(null);
    }

    public void UpdateText()
    {
        m_Btn.m_Bezeichnung = GetCurrentValue().ToString();
    }

    void DoSelDate()
    {
        CDialogDatePicker CDialogDatePicker = new CDialogDatePicker(m_ParentPageBaseWithProgress, GetCurrentValue(), m_Title);
        // This subscribes the private two-argument handler, which then calls the abstract
        // one-argument overload.
        CDialogDatePicker.OnChangedDate += OnDateSelected;

        m_ParentPageBaseWithProgress.ShowDialog(CDialogDatePicker);

    }


    private void OnDateSelected(object sender, T_Datum NewDate)
    {
        // The filter is marked as changed before the value is written, and the page's data is
        // refreshed last, after the label.
        this.m_bFilterChanged = true;
        OnDateSelected(NewDate);
        UpdateText();
        m_ParentPageBaseWithProgress.ShowData();
    }


    T_Datum m_SavedDatum;
    public override void SaveState()
    {
        // A separate T_Datum object is built instead of keeping a reference to m_Von or m_Bis,
        // because those objects are changed in place by InitFrom.
        m_SavedDatum = new T_Datum(GetCurrentValue());
    }

    public override void ResetFromSavedState()
    {
        // Restoring does not mark the filter as changed and does not call ShowData, unlike
        // choosing a date in the dialog.
        OnDateSelected(m_SavedDatum);
        UpdateText();
    }
}

public class CFilterItemView_DatePicker_FreieEingabeBis : CFilterItemView_DatePicker
{
    public CFilterItemView_DatePicker_FreieEingabeBis(ObbeNex.Pages.PageBaseWithProgress _Parent, CZeitbereich _FreieEingabe) : base(_Parent,_FreieEingabe, "bis")
    {

    }

    protected override T_Datum GetCurrentValue()
    {
        return m_FreieEingabe.m_Bis;
    }

    protected override void OnDateSelected(T_Datum NewDate)
    {
        // InitFrom updates the existing object, so the range shared with the time-range filter
        // sees the new end date.
        m_FreieEingabe.m_Bis.InitFrom(NewDate);
    }
}

public class CFilterItemView_DatePicker_FreieEingabeVon : CFilterItemView_DatePicker
{
    public CFilterItemView_DatePicker_FreieEingabeVon(ObbeNex.Pages.PageBaseWithProgress _Parent, CZeitbereich _FreieEingabe) : base(_Parent,_FreieEingabe, "von")
    {

    }
    protected override T_Datum GetCurrentValue()
    {
        return m_FreieEingabe.m_Von;
    }

    protected override void OnDateSelected(T_Datum NewDate)
    {
        // The start date is updated in place in the shared range object.
        m_FreieEingabe.m_Von.InitFrom(NewDate);
    }
}
