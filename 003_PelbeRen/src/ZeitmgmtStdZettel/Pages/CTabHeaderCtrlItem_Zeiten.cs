/*
 * The tab edits one time entry: date, start, pause and productive hours, plus optional rows for
 * Regie hours, overtime at 12.5% and 25%, two configurable free values and the Auslöse choice.
 * BuildInput registers each row as a text getter and a click handler. Optional rows appear only
 * when the current access rights in CZugangsrecht.Current allow them and, for the free values,
 * when the cached master data names them. The end time is never stored: GetEndeZeit derives it
 * from start plus productive plus pause, so each picker handler recalculates productive or pause
 * to keep that sum consistent. InitFrom loads an existing item, CheckData validates, and every
 * accepted change ends in OnChanged.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtStdZettel.DocView;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtStdZettel.Pages;

public class CTabHeaderCtrlItem_Zeiten : CTabHeaderCtrlItem_GridValueInput
{
    /// <summary>
    /// Setter callback that lets one shared free-input handler write into either m_FreierWert1 or
    /// m_FreierWert2.
    /// </summary>
    private delegate void T_SetValue(double NewValue);

    public T_Datum m_StartDatum = T_Datum.Now;

    public T_Zeit m_StartZeit = T_Zeit.Now;

    /// <summary>
    /// Productive hours as a decimal number. Together with m_Pause it fixes the derived end time.
    /// </summary>
    public double m_Produktiv;

    /// <summary>
    /// Part of the productive hours. CheckData rejects Regie plus both overtime values when their
    /// sum exceeds m_Produktiv.
    /// </summary>
    public double m_DavonRegie;

    public double m_Pause;

    public double m_FreierWert1;

    public double m_FreierWert2;

    public double m_Ueberstunden12;

    public double m_Ueberstunden25;

    /// <summary>
    /// Index into the three Auslöse texts that OnClickedAusloese offers (0 to 2).
    /// </summary>
    public int m_AusloeseIndex;

    /// <summary>
    /// Taken from the parent view. Used only by the date handler to chain the start from the day's
    /// last end time, which skips that step when this is null.
    /// </summary>
    private CStdZettelDoc m_StdZettelDoc;

    /// <summary>
    /// Pending-separator flag. It is set by AddAbstand and consumed by the next AddInput, so a
    /// separator is drawn only if some row actually follows it.
    /// </summary>
    private bool m_bAbstand;

    public CTabHeaderCtrlItem_Zeiten(CStdZettelView_EditBase _Parent)
        : base(_Parent, "Zeiten", null)
    {
        m_StdZettelDoc = _Parent.m_StdZettelDoc;
    }

    /// <summary>
    /// The row order here is the display order. Because AddAbstand only sets a flag, hidden groups
    /// collapse: if the Regie and both overtime rows are hidden, the two pending separators before
    /// free input 1 still produce a single line, and if the Auslöse row is hidden no trailing
    /// separator appears.
    /// </summary>
    public void BuildInput()
    {
        AddInput("Datum", GetTextDatum, OnClickedDatum);
        AddInput("Beginn", GetTextStartZeit, OnClickedStartZeit);
        AddInput("Ende", GetTextEndeZeit, OnClickedEndeZeit);
        AddInput("davon Pause", GetTextPause, OnClickedPause);
        AddInput("davon produktiv", GetTextProduktiv, OnClickedProduktiv);
        AddAbstand();
        AddInputRegie();
        AddInputU12();
        AddInputU25();
        AddAbstand();
        AddInputFreieEingabe1();
        AddInputFreieEingabe2();
        AddAbstand();
        AddInputAusloese();
    }

    protected virtual bool HabeInputRegie()
    {
        return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeRegiestunden;
    }

    protected virtual void AddInputRegie()
    {
        if (HabeInputRegie())
        {
            AddInput("davon Regie", GetTextRegie, OnClickedRegie);
        }
    }

    protected virtual bool HabeInputU25()
    {
        return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeU25;
    }

    protected virtual void AddInputU25()
    {
        if (HabeInputU25())
        {
            AddInput("davon ÜbStd 25%", GetTextUeberstunden25, OnClickedUeberstunden25);
        }
    }

    protected virtual bool HabeInputU12()
    {
        return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeU125;
    }

    protected virtual void AddInputU12()
    {
        if (HabeInputU12())
        {
            AddInput("davon ÜbStd 12.5%", GetTextUeberstunden12, OnClickedUeberstunden12);
        }
    }

    /// <summary>
    /// The row needs both the access right and a non-empty configured label text in the master
    /// data.
    /// </summary>
    protected virtual bool HabeInputFreieEingabe1()
    {
        if (!CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeFreieEingabe1)
        {
            return false;
        }
        return !string.IsNullOrEmpty(CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml.m_XmlFreieEingabe1Text.Value);
    }

    protected virtual void AddInputFreieEingabe1()
    {
        if (HabeInputFreieEingabe1())
        {
            CStammdatenZeitmgmtXml stammdatenZeitmgmtXml = CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml;
            // HabeInputFreieEingabe1 already demands non-empty text, so the fallback label is used
            // only when an override returns true for an empty text.
            AddInput(string.IsNullOrEmpty(stammdatenZeitmgmtXml.m_XmlFreieEingabe1Text.Value) ? "freie Eingabe 1" : stammdatenZeitmgmtXml.m_XmlFreieEingabe1Text.Value, GetTextFreieEingabe1, OnClickedFreieEingabe1);
        }
    }

    protected virtual bool HabeInputFreieEingabe2()
    {
        if (!CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeFreieEingabe2)
        {
            return false;
        }
        return !string.IsNullOrEmpty(CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml.m_XmlFreieEingabe2Text.Value);
    }

    protected virtual void AddInputFreieEingabe2()
    {
        if (HabeInputFreieEingabe2())
        {
            CStammdatenZeitmgmtXml stammdatenZeitmgmtXml = CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml;
            AddInput(string.IsNullOrEmpty(stammdatenZeitmgmtXml.m_XmlFreieEingabe2Text.Value) ? "freie Eingabe 2" : stammdatenZeitmgmtXml.m_XmlFreieEingabe2Text.Value, GetTextFreieEingabe2, OnClickedFreieEingabe2);
        }
    }

    protected virtual bool HabeInputAusloese()
    {
        return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeAusloese;
    }

    protected virtual void AddInputAusloese()
    {
        if (HabeInputAusloese())
        {
            AddInput("Auslöse", GetTextAusloese, OnClickedAusloese);
        }
    }

    private void AddAbstand()
    {
        m_bAbstand = true;
    }

    /// <summary>
    /// Draws the pending separator first and clears the flag, then delegates to the base AddInput.
    /// </summary>
    public CValueInputHelper AddInput(string _TitleLabel, T_GridValueInput_GetTextFct GetTextFct, T_StartAction OnClickedFct, T_GridValueInput_ShowInputFct _ShowInputFct = null)
    {
        if (m_bAbstand)
        {
            AddTrennungslinie(true, false);
            m_bAbstand = false;
        }
        return base.AddInput(_TitleLabel, GetTextFct, OnClickedFct, _ShowInputFct);
    }

    /// <summary>
    /// The productive hours come from the item's net time span, not a stored field. OnChanged fires
    /// once, after every field is copied.
    /// </summary>
    internal void InitFrom(XmlElementStdZettelItem InitalItem)
    {
        m_StartDatum = InitalItem.m_Zeitstempel_Datum;
        m_StartZeit = InitalItem.m_Zeitstempel_Zeit;
        m_Produktiv = InitalItem.GetNettoZeitCSpanne();
        m_DavonRegie = InitalItem.m_XmlRegie.Value;
        m_Pause = InitalItem.m_XmlPause.Value;
        m_FreierWert1 = InitalItem.m_XmlFreierWert1.Value;
        m_FreierWert2 = InitalItem.m_XmlFreierWert2.Value;
        m_Ueberstunden12 = InitalItem.m_XmlUeberstunden12.Value;
        m_Ueberstunden25 = InitalItem.m_XmlUeberstunden25.Value;
        m_AusloeseIndex = InitalItem.m_XmlAusloesungIndex.Value;
        OnChanged();
    }

    /// <summary>
    /// Returns null when the entry is valid, otherwise a short label naming the first failed check,
    /// in the order end, start, order of the two, signs, total and "davon" sum.
    /// </summary>
    public override string CheckData()
    {
        if (!GetEndeZeit().IsValid())
        {
            return "Endezeit";
        }
        if (!m_StartZeit.IsValid())
        {
            return "Startzeit";
        }
        if (m_StartZeit.Compare(GetEndeZeit()) > 0)
        {
            return "Startzeit größer Endezeit";
        }
        if (m_Produktiv < 0.0)
        {
            return "Produktiv";
        }
        if (m_Pause < 0.0)
        {
            return "Pause";
        }
        // Rejects an entry whose total length is below 0.01 hours (36 seconds), such as productive
        // 0 and pause 0.
        if (m_Produktiv + m_Pause < 0.01)
        {
            return "Produktiv+Pause";
        }
        // For example, Regie 3 + U12 1 + U25 0.5 against productive 4.5 passes. The sum is
        // compared through CCompare with 0.01 as the last argument.
        if (CCompare.Compare(m_DavonRegie + m_Ueberstunden12 + m_Ueberstunden25, m_Produktiv, 0.01) > 0)
        {
            return "\"Davon\" größer Produktiv";
        }
        return null;
    }

    /// <summary>
    /// Converts decimal hours into a T_ZeitCSpanne so every hour field is shown in the same
    /// time-span format.
    /// </summary>
    private string GetZeitText(double Val)
    {
        return new T_ZeitCSpanne(Val).ToString();
    }

    private string GetTextDatum()
    {
        return m_StartDatum.ToString();
    }

    private string GetTextStartZeit()
    {
        return m_StartZeit.ToString();
    }

    private string GetTextProduktiv()
    {
        return GetZeitText(m_Produktiv);
    }

    private string GetTextRegie()
    {
        return GetZeitText(m_DavonRegie);
    }

    private string GetTextUeberstunden12()
    {
        return GetZeitText(m_Ueberstunden12);
    }

    private string GetTextUeberstunden25()
    {
        return GetZeitText(m_Ueberstunden25);
    }

    private string GetTextAusloese()
    {
        return XmlElementZeitItemBase.GetAusloeseText(m_AusloeseIndex);
    }

    private string GetTextPause()
    {
        return GetZeitText(m_Pause);
    }

    /// <summary>
    /// A unit of "h" shows the value as a time span. Any other unit shows the number with two
    /// decimals followed by the unit text.
    /// </summary>
    private string GetTextFreieEingabe(double Value, string Einheit)
    {
        if (IstFreieEingabeStunden(Einheit))
        {
            return GetZeitText(Value);
        }
        return $"{CCommon.FormatLocale(Value, 2, true)} {Einheit}";
    }

    private string GetTextFreieEingabe1()
    {
        CStammdatenZeitmgmtXml stammdatenZeitmgmtXml = CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml;
        return GetTextFreieEingabe(m_FreierWert1, stammdatenZeitmgmtXml.m_XmlFreieEingabe1Einheit.Value);
    }

    private string GetTextFreieEingabe2()
    {
        CStammdatenZeitmgmtXml stammdatenZeitmgmtXml = CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml;
        return GetTextFreieEingabe(m_FreierWert2, stammdatenZeitmgmtXml.m_XmlFreieEingabe2Einheit.Value);
    }

    /// <summary>
    /// Works on a copy so that m_StartZeit is not changed. For example, start 07:00, productive 8
    /// and pause 0.5 give 15:30.
    /// </summary>
    public T_Zeit GetEndeZeit()
    {
        T_Zeit t_Zeit = new T_Zeit(m_StartZeit);
        t_Zeit.Add(m_Produktiv + m_Pause);
        return t_Zeit;
    }

    private string GetTextEndeZeit()
    {
        return GetEndeZeit().ToString();
    }

    /// <summary>
    /// The date handler may also prefill start, pause and productive from the regular working time
    /// for the chosen date.
    /// </summary>
    private void OnClickedDatum()
    {
        CDialogDatePicker cDialogDatePicker = new CDialogDatePicker(m_Parent, m_StartDatum, "Datum wählen");
        cDialogDatePicker.OnChangedDate += delegate(object? o, T_Datum e)
        {
            m_StartDatum.CopyFrom(e);
            // Prefilling happens only for a date other than today, and only when a document and a
            // regular working time exist.
            if (m_StartDatum.Compare(T_Datum.Now) != 0 && m_StdZettelDoc != null)
            {
                XmlElementRegelarbeitszeit regelarbeitszeit = CSeriennummernHelper.Current.GetRegelarbeitszeit(m_StartDatum);
                if (regelarbeitszeit != null)
                {
                    // If the day already has entries, the new entry starts where the latest one
                    // ended. A start at or after 12:00 gets no pause.
                    XmlElementStdZettelItem itemLetzteEndeZeitVon = m_StdZettelDoc.GetItemLetzteEndeZeitVon(m_StartDatum);
                    if (itemLetzteEndeZeitVon != null)
                    {
                        m_StartZeit = itemLetzteEndeZeitVon.GetEndeZeit();
                        if (m_StartZeit.Compare(new T_Zeit(12, 0, 0)) < 0)
                        {
                            m_Pause = regelarbeitszeit.m_XmlPausenzeit.Value;
                        }
                        else
                        {
                            m_Pause = 0.0;
                        }
                    }
                    else
                    {
                        m_StartZeit = new T_Zeit(regelarbeitszeit.m_XmlArbeitsbeginn.Value);
                        m_Pause = regelarbeitszeit.m_XmlPausenzeit.Value;
                    }
                    // The target end is the regular start plus the regular pause plus the regular
                    // hours. Example: with begin 07:00, pause 0.5 and 8 hours, the target is
                    // 15:30. A previous entry ending at 10:00 gives a span of 5.5, a pause of 0.5
                    // and productive 5.0. A start at 14:00 gives a span of 1.5, a pause of 0 and
                    // productive 1.5.
                    T_Zeit t_Zeit = new T_Zeit(regelarbeitszeit.m_XmlArbeitsbeginn.Value);
                    t_Zeit.Add(regelarbeitszeit.m_XmlPausenzeit.Value + regelarbeitszeit.m_XmlStunden.Value);
                    double num = t_Zeit.Sub(m_StartZeit).GetTotalSeconds() / 3600.0;
                    if (num < m_Pause)
                    {
                        m_Pause = 0.0;
                    }
                    m_Produktiv = num - m_Pause;
                    CRunden.RundeAufNachkommastellen(ref m_Produktiv, 2);
                }
            }
            // ShowData refreshes every row, because the date handler may have changed several
            // fields at once.
            m_Parent.ShowData();
            OnChanged();
        };
        m_Parent.ShowDialog(cDialogDatePicker);
    }

    /// <summary>
    /// Changing the start keeps the end time fixed and moves the productive hours instead.
    /// </summary>
    private void OnClickedStartZeit()
    {
        CDialogTimePicker cDialogTimePicker = new CDialogTimePicker(m_Parent, m_StartZeit, "Startzeit wählen");
        cDialogTimePicker.OnSelEndOKTime += delegate(object? o, T_Zeit e)
        {
            if (e.Compare(GetEndeZeit()) > 0)
            {
                m_Parent.DisplayAlert("Achtung", "Startzeit muss kleiner als Endezeit sein.", "OK");
            }
            else
            {
                // The end is captured before m_StartZeit changes, because GetEndeZeit depends on
                // it. Example: start 08:00, productive 7.5 and pause 0.5 end at 16:00. A new start
                // of 09:00 gives a span of 7 and productive 6.5. A span shorter than the pause
                // drops the pause.
                T_Zeit t_Zeit = new T_Zeit(GetEndeZeit());
                m_StartZeit.CopyFrom(e);
                double num = t_Zeit.Sub(m_StartZeit).GetTotalSeconds() / 3600.0;
                if (num < m_Pause)
                {
                    m_Pause = 0.0;
                }
                m_Produktiv = num - m_Pause;
                CRunden.RundeAufNachkommastellen(ref m_Produktiv, 2);
                OnChanged();
            }
        };
        m_Parent.ShowDialog(cDialogTimePicker);
    }

    /// <summary>
    /// Keeps the end fixed: productive is capped at the current span and the pause absorbs the
    /// rest. With a span of 8.5, entering 8 gives a pause of 0.5, and entering 10 gives productive
    /// 8.5 with a pause of 0.
    /// </summary>
    private void OnClickedProduktiv()
    {
        CDialogTimeCSpanPicker cDialogTimeCSpanPicker = new CDialogTimeCSpanPicker(m_Parent, new T_ZeitCSpanne(m_Produktiv), "produktiv");
        cDialogTimeCSpanPicker.OnSelEndOKTime += delegate(object? o, T_ZeitCSpanne e)
        {
            double num = GetEndeZeit().Sub(m_StartZeit).GetTotalSeconds() / 3600.0;
            m_Produktiv = Math.Min(num, e.GetTotalSeconds() / 3600.0);
            CRunden.RundeAufNachkommastellen(ref m_Produktiv, 2);
            m_Pause = Math.Max(num - m_Produktiv, 0.0);
            CRunden.RundeAufNachkommastellen(ref m_Pause, 2);
            OnChanged();
        };
        m_Parent.ShowDialog(cDialogTimeCSpanPicker);
    }

    /// <summary>
    /// The Regie value is not limited here. Only CheckData compares it with the productive hours.
    /// </summary>
    private void OnClickedRegie()
    {
        CDialogTimeCSpanPicker cDialogTimeCSpanPicker = new CDialogTimeCSpanPicker(m_Parent, new T_ZeitCSpanne(m_DavonRegie), "davon Regie");
        cDialogTimeCSpanPicker.OnSelEndOKTime += delegate(object? o, T_ZeitCSpanne e)
        {
            m_DavonRegie = e.GetTotalSeconds() / 3600.0;
            CRunden.RundeAufNachkommastellen(ref m_DavonRegie, 2);
            OnChanged();
        };
        m_Parent.ShowDialog(cDialogTimeCSpanPicker);
    }

    private void OnClickedUeberstunden12()
    {
        CDialogTimeCSpanPicker cDialogTimeCSpanPicker = new CDialogTimeCSpanPicker(m_Parent, new T_ZeitCSpanne(m_Ueberstunden12), "davon ÜbStd 12.5 %");
        cDialogTimeCSpanPicker.OnSelEndOKTime += delegate(object? o, T_ZeitCSpanne e)
        {
            m_Ueberstunden12 = e.GetTotalSeconds() / 3600.0;
            CRunden.RundeAufNachkommastellen(ref m_Ueberstunden12, 2);
            OnChanged();
        };
        m_Parent.ShowDialog(cDialogTimeCSpanPicker);
    }

    private void OnClickedUeberstunden25()
    {
        CDialogTimeCSpanPicker cDialogTimeCSpanPicker = new CDialogTimeCSpanPicker(m_Parent, new T_ZeitCSpanne(m_Ueberstunden25), "davon ÜbStd 25 %");
        cDialogTimeCSpanPicker.OnSelEndOKTime += delegate(object? o, T_ZeitCSpanne e)
        {
            m_Ueberstunden25 = e.GetTotalSeconds() / 3600.0;
            CRunden.RundeAufNachkommastellen(ref m_Ueberstunden25, 2);
            OnChanged();
        };
        m_Parent.ShowDialog(cDialogTimeCSpanPicker);
    }

    /// <summary>
    /// Productive becomes the span minus the new pause, floored at 0. With a span of 8.5, a pause
    /// of 1 gives 7.5. A pause of 10 gives productive 0, and the derived end moves to start + 10.
    /// </summary>
    private void OnClickedPause()
    {
        CDialogTimeCSpanPicker cDialogTimeCSpanPicker = new CDialogTimeCSpanPicker(m_Parent, new T_ZeitCSpanne(m_Pause), "Pausenzeit wählen");
        cDialogTimeCSpanPicker.OnSelEndOKTime += delegate(object? o, T_ZeitCSpanne e)
        {
            double num = GetEndeZeit().Sub(m_StartZeit).GetTotalSeconds() / 3600.0;
            m_Pause = e.GetTotalSeconds() / 3600.0;
            CRunden.RundeAufNachkommastellen(ref m_Pause, 2);
            m_Produktiv = Math.Max(num - m_Pause, 0.0);
            CRunden.RundeAufNachkommastellen(ref m_Produktiv, 2);
            OnChanged();
        };
        m_Parent.ShowDialog(cDialogTimeCSpanPicker);
    }

    /// <summary>
    /// A new end becomes productive hours of span minus pause. If the span is shorter than the
    /// current pause, the pause is cleared.
    /// </summary>
    private void OnClickedEndeZeit()
    {
        CDialogTimePicker cDialogTimePicker = new CDialogTimePicker(m_Parent, GetEndeZeit(), "Endezeit wählen");
        cDialogTimePicker.OnSelEndOKTime += delegate(object? o, T_Zeit e)
        {
            if (e.Compare(m_StartZeit) < 0)
            {
                m_Parent.DisplayAlert("Achtung", "Endezeit muss größer als Startzeit sein.", "OK");
            }
            else
            {
                double num = e.Sub(m_StartZeit).GetTotalSeconds() / 3600.0;
                if (num < m_Pause)
                {
                    m_Pause = 0.0;
                }
                m_Produktiv = num - m_Pause;
                CRunden.RundeAufNachkommastellen(ref m_Produktiv, 2);
                OnChanged();
            }
        };
        m_Parent.ShowDialog(cDialogTimePicker);
    }

    /// <summary>
    /// Rounds to two decimals before storing through the setter, so both dialog types store values
    /// the same way.
    /// </summary>
    private void OnNewValueFreieEingabe(double NewValue, T_SetValue SetValue)
    {
        CRunden.RundeAufNachkommastellen(ref NewValue, 2);
        SetValue(NewValue);
        OnChanged();
    }

    /// <summary>
    /// True only when the configured unit compares equal to "h". String.CompareTo uses a
    /// culture-sensitive comparison.
    /// </summary>
    private static bool IstFreieEingabeStunden(string Einheit)
    {
        return Einheit.CompareTo("h") == 0;
    }

    /// <summary>
    /// An "h" unit opens a time-span picker and converts the result to hours. Any other unit opens
    /// a numeric dialog that rejects negative input.
    /// </summary>
    private void OnClickedFreieEingabe(string Text, string Einheit, double CurValue, T_SetValue SetValue)
    {
        if (IstFreieEingabeStunden(Einheit))
        {
            CDialogTimeCSpanPicker cDialogTimeCSpanPicker = new CDialogTimeCSpanPicker(m_Parent, new T_ZeitCSpanne(CurValue), Text);
            cDialogTimeCSpanPicker.OnSelEndOKTime += delegate(object? o, T_ZeitCSpanne e)
            {
                OnNewValueFreieEingabe(e.GetTotalSeconds() / 3600.0, SetValue);
            };
            m_Parent.ShowDialog(cDialogTimeCSpanPicker);
        }
        else
        {
            double num = Math.Abs(CurValue);
            // A value near zero (below 0.001 in magnitude) opens the dialog with an empty field
            // instead of a zero.
            string text = ((num < 0.001) ? "" : CCommon.FormatLocale_OhneNullenAmEnde(CurValue, 2, TausenderGruppierung: false));
            CDialogDoubleInputDirect cDialogDoubleInputDirect = new CDialogDoubleInputDirect(Text, text, Einheit, "Wert eingeben", bNegativErlaubt: false);
            cDialogDoubleInputDirect.OnNewValue += delegate(object? o, double e)
            {
                OnNewValueFreieEingabe(e, SetValue);
            };
            m_Parent.ShowDialog(cDialogDoubleInputDirect);
        }
    }

    private void OnClickedFreieEingabe1()
    {
        CStammdatenZeitmgmtXml stammdatenZeitmgmtXml = CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml;
        // The lambda captures this instance, so the value picked later lands in m_FreierWert1.
        OnClickedFreieEingabe(stammdatenZeitmgmtXml.m_XmlFreieEingabe1Text.Value, stammdatenZeitmgmtXml.m_XmlFreieEingabe1Einheit.Value, m_FreierWert1, delegate(double v)
        {
            m_FreierWert1 = v;
        });
    }

    private void OnClickedFreieEingabe2()
    {
        CStammdatenZeitmgmtXml stammdatenZeitmgmtXml = CStammdatenZeitDoc.m_Cache.m_StammdatenZeitmgmtXml;
        OnClickedFreieEingabe(stammdatenZeitmgmtXml.m_XmlFreieEingabe2Text.Value, stammdatenZeitmgmtXml.m_XmlFreieEingabe2Einheit.Value, m_FreierWert2, delegate(double v)
        {
            m_FreierWert2 = v;
        });
    }

    /// <summary>
    /// Offers the three fixed Auslöse texts for indexes 0 to 2 and stores the selected index
    /// directly.
    /// </summary>
    private void OnClickedAusloese()
    {
        List<string> list = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            list.Add(XmlElementZeitItemBase.GetAusloeseText(i));
        }
        CDialogStringPicker cDialogStringPicker = new CDialogStringPicker(list, "Auslöse", m_AusloeseIndex);
        cDialogStringPicker.OnSelItem += delegate(object? o, int e)
        {
            m_AusloeseIndex = e;
            OnChanged();
            m_Parent.ShowData();
        };
        m_Parent.ShowDialog(cDialogStringPicker);
    }

    /// <summary>
    /// When the time master data failed to open, a red warning is placed above the normal content.
    /// The content is still added after it.
    /// </summary>
    public override void AddTabContent(CStackLayout m_Main)
    {
        if (!CSuccessResult.Success(CSeriennummernHelper.Current._StammdatenZeitFileHelper.ResultOpen))
        {
            CLabel cLabel = CCommon.CreateTextLabel("ACTHUNG:\nStammdaten für Zeiteingaben nicht vorhanden.\nBitte zuerst im Hauptmenü \"Aktualisieren\".");
            cLabel.TextColor = MFColors.m_GetRedColor;
            m_Main.Add(cLabel);
        }
        base.AddTabContent(m_Main);
    }

    /// <summary>
    /// Only forwards to the base class.
    /// </summary>
    public override void OnFirstEnterPage()
    {
        base.OnFirstEnterPage();
    }
}
