/*
 * A time-range filter. It offers a list of preset ranges followed by a free-entry range, and it
 * owns two date sub-filters bound to that free range. AddFilter puts the sub-filters right after
 * it in the filter list. They are shown only while the free entry is selected. Choosing a preset
 * copies its start and end into the free range and refreshes both date buttons, so switching to
 * free entry starts from the last preset chosen. Enthaelt tests a date against the selected range.
 */
namespace ObbeNex.Base;

public class CFilterItemView_Zeit : CFilterItemView_StringPicker
{
    private CZeitbereich m_FreieEingabe;

    private CFilterItemView_DatePicker_FreieEingabeVon m_FilterZeitFreieEingabeVon;

    private CFilterItemView_DatePicker_FreieEingabeBis m_FilterZeitFreieEingabeBis;

    List<CZeitbereich> m_Zeitbereiche = new List<CZeitbereich>();

    public CFilterItemView_Zeit(ObbeNex.Pages.PageBaseWithProgress _Parent) : base(_Parent, "Zeitbereich")
    {
        // This single object is shared by both date sub-filters and is the last item in the list,
        // so their edits change the selectable range directly.
        m_FreieEingabe = CZeitbereich.FreieEingabe();
        m_FilterZeitFreieEingabeVon = new CFilterItemView_DatePicker_FreieEingabeVon(_Parent, m_FreieEingabe);
        m_FilterZeitFreieEingabeBis = new CFilterItemView_DatePicker_FreieEingabeBis(_Parent, m_FreieEingabe);

        m_Zeitbereiche.Add(CZeitbereich.Gesamt());
        m_Zeitbereiche.Add(CZeitbereich.Heute());
        m_Zeitbereiche.Add(CZeitbereich.Gestern());
        m_Zeitbereiche.Add(CZeitbereich.DieseWoche());
        m_Zeitbereiche.Add(CZeitbereich.LetzteWoche());
        m_Zeitbereiche.Add(CZeitbereich.DieserMonat());
        m_Zeitbereiche.Add(CZeitbereich.LetzterMonat());
        m_Zeitbereiche.Add(CZeitbereich.DiesesQuartal());
        m_Zeitbereiche.Add(CZeitbereich.LetztesQuartal());
        m_Zeitbereiche.Add(CZeitbereich.DiesesJahr());
        m_Zeitbereiche.Add(CZeitbereich.LetztesJahr());
        m_Zeitbereiche.Add(m_FreieEingabe);
    }

    /// <summary>
    /// The texts are added in the same order as m_Zeitbereiche, so a picker index maps straight
    /// onto a range.
    /// </summary>
    protected override void AddValues(List<String> Array)
    {
        foreach (var z in m_Zeitbereiche)
        {
            Array.Add(z.m_Text);
        }

    }

    private CZeitbereich GetCurBereich()
    {
        if ((this.m_SelectedIndex < 0) || (this.m_SelectedIndex >= m_Zeitbereiche.Count))
            return null;

        return m_Zeitbereiche[this.m_SelectedIndex];
    }

    protected override void OnSelectedValueChanged()
    {
        var Bereich = GetCurBereich();

        if (Bereich == null)
            return;

        // Choosing the free entry leaves its dates as they are, so earlier manual dates or copied
        // preset dates stay.
        if (!Bereich.m_IstFreieEingabe)
        {
            m_FreieEingabe.m_Von.InitFrom(Bereich.m_Von);
            m_FreieEingabe.m_Bis.InitFrom(Bereich.m_Bis);

            // The date buttons are refreshed here because InitFrom changed the shared dates
            // without going through them.
            m_FilterZeitFreieEingabeBis.UpdateText();
            m_FilterZeitFreieEingabeVon.UpdateText();
        }

        OnShowZeitbereich();
    }

    private void OnShowZeitbereich()
    {
        Boolean bShow = false;
        var bereich= GetCurBereich();
        if (bereich != null)
            bShow = bereich.m_IstFreieEingabe;

        m_FilterZeitFreieEingabeVon.ShowFilter(bShow);
        m_FilterZeitFreieEingabeBis.ShowFilter(bShow);
    }

    public override void AddFilter(List<CFilterItemView> FilterArray)
    {
        // The order is this filter, then von, then bis, which gives three grid rows in that order.
        base.AddFilter(FilterArray);
        m_FilterZeitFreieEingabeVon.AddFilter(FilterArray);
        m_FilterZeitFreieEingabeBis.AddFilter(FilterArray);
    }

    public override void CreateUI()
    {
        base.CreateUI();
        // The sub-filters' visibility must match the current selection once the rows exist,
        // because index 0 (a preset) is selected by default.
        OnShowZeitbereich();    
    }


    public Boolean Enthaelt(T_Datum Datum)
    {
        var Bereich = GetCurBereich();
        // With no valid selection, every date passes the filter.
        if (Bereich==null)
            return true;

        return Bereich.Enthaelt(Datum);
    }
}
