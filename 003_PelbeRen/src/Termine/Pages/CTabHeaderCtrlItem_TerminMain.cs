/*
 * Holds the editable time values of one appointment as public fields: date, start and end time,
 * reminder, repetition range and kind, category and status. The constructor registers one input
 * row per value, each with a text getter and a click handler. Each handler opens a picker dialog
 * and, when the user confirms, writes the result back into the fields and calls OnChanged.
 * InitFrom loads the fields from an XmlElementTermin, CheckData validates them, and OnUpdateData
 * writes them back. The time handlers keep the start no later than the end.
 */
#pragma warning disable IDE1006, RCS1090, CS1591
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Pages;
namespace PelbeRen.Termine.Pages
{
    internal class CTabHeaderCtrlItem_TerminMain : CTabHeaderCtrlItem_TerminDatumBase, ITabEditTerminItem
    {
        public T_Datum m_Datum = T_Datum.Now;
        public T_Zeit m_StartZeit = T_Zeit.Now;
        public T_Zeit m_EndeZeit = T_Zeit.Now;
        public bool m_bErinnerung = false;
        /// <summary>
        /// A zero span means the reminder fires at the start time, which GetTextErinnerung shows as
        /// "pünktlich".
        /// </summary>
        public T_ZeitCSpanne m_Erinnerungszeit = new T_ZeitCSpanne(0, 0, 0);
        public bool m_bWiederholung = false;
        public T_Datum m_DatumStart = T_Datum.Now;
        public T_Datum m_DatumEnde = T_Datum.Now;
        /// <summary>
        /// The default repetition kind 4 is also used in OnClickedWiederholung to prefill the
        /// dialog when repetition is off, so both values must be changed together.
        /// </summary>
        public int m_ArtWiederholung = 4;
        public int m_Kategorie = XmlElementTermin.TERMINTYP_NORMALER_TERMIN;
        public int m_Status = XmlElementTermin.STATUS_FEST;
        /// <summary>
        /// Only the Dauer and Ende rows get a visibility callback; the other rows are shown for
        /// every category.
        /// </summary>
        public CTabHeaderCtrlItem_TerminMain(PageBaseWithProgress _Parent) : base(_Parent, "Zeitraum", null)
        {
            AddInput("Start", GetTextDatum, OnClickedDatum);
            AddInput("Uhrzeit", GetTextUhrzeit, OnClickedUhrzeit);
            AddInput("Dauer", GetTextDauer, OnClickedDauer, ShowOnlyIfKategorieTermin);
            AddInput("Ende", GetTextEnde, OnClickedEnde, ShowOnlyIfKategorieTermin);
            AddInput("Erinnerung", GetTextErinnerung, OnClickedErinnerung);
            AddInput("Wiederholung", GetTextWiederholung, OnClickedWiederholung );
            AddInput("Kategorie", GetTextKategorie, OnClickedKategorie);
            AddInput("Status", GetTextStatus, OnClickedStatus);
        }

        /// <summary>
        /// This visibility check has a side effect. For any category other than a normal
        /// appointment it sets the end equal to the start, so the hidden duration is zero. As a
        /// result, the start-after-end check in CheckData passes and OnUpdateData stores the start
        /// as the end.
        /// </summary>
        private bool ShowOnlyIfKategorieTermin()
        {
            if (m_Kategorie == XmlElementTermin.TERMINTYP_NORMALER_TERMIN)
                return true;
            m_EndeZeit.CopyFrom(m_StartZeit);
            return false;
        }

        /// <summary>
        /// Returns the name of the first invalid field, or null when all checks pass. The
        /// repetition dates are validated only while repetition is switched on, so stale values are
        /// ignored when it is off.
        /// </summary>
        public override string? CheckData()
        {
            if (!m_Datum.IsValid())
                return "Start";
            if (m_StartZeit.Compare(m_EndeZeit) > 0)
                return "Start>Ende";

            if (m_bWiederholung)
            {
                if (!m_DatumStart.IsValid())
                    return "Wiederholung Start";
                if (!m_DatumEnde.IsValid())
                    return "Wiederholung Ende";
                if (m_DatumStart.Compare(m_DatumEnde) > 0)
                    return "Wiederholung Start>Wiederholung Ende";
            }

            return null;
        }

        private string GetTextDatum()
        {
            return m_Datum.ToString();
        }

        private string GetTextUhrzeit()
        {
            return m_StartZeit.ToString();
        }

        /// <summary>
        /// The duration is the end minus the start; for example, 09:30 to 11:00 gives a span of
        /// 1:30.
        /// </summary>
        private string GetTextDauer()
        {
            return m_EndeZeit.Sub(m_StartZeit).ToString();
        }

        private string GetTextEnde()
        {
            return m_EndeZeit.ToString();
        }

        /// <summary>
        /// There are three states: switched off, zero lead time ("pünktlich"), or the lead time
        /// followed by "vorher".
        /// </summary>
        protected string GetTextErinnerung()
        {
            if (!m_bErinnerung)
                return "aus";
            if (m_Erinnerungszeit.GetTotalSeconds() == 0)
                return "pünktlich";
            return String.Format("{0} vorher", m_Erinnerungszeit.ToString());
        }

        private string GetTextWiederholung()
        {
            if (!m_bWiederholung)
                return "aus";
            return XmlElementTermin.GetWiederholungAsString(m_ArtWiederholung);
        }

        protected string GetTextKategorie()
        {
            return XmlElementTermin.GetKategorieAsString(m_Kategorie);
        }

        protected string GetTextStatus()
        {
            return XmlElementTermin.GetStatusAsString(m_Status);
        }

        /// <summary>
        /// Unlike the other handlers, this one also calls m_Parent.ShowData before OnChanged after
        /// copying the picked date.
        /// </summary>
        private void OnClickedDatum()
        {
            CDialogDatePicker DateTimePicker = new CDialogDatePicker(m_Parent, m_Datum, "Datum wählen");
            DateTimePicker.OnChangedDate += (object? o, T_Datum e) =>
            {
                m_Datum.CopyFrom(e);
                m_Parent.ShowData();
                OnChanged();
            };
            m_Parent.ShowDialog(DateTimePicker);
        }

        /// <summary>
        /// The end is set to the start plus the duration. If the result compares earlier than the
        /// start, the end is clamped to 23:59:59. For example, a start of 22:00 with a duration of
        /// 3:00 that wraps to 01:00 becomes 23:59:59.
        /// </summary>
        private void SetDauer(T_ZeitCSpanne Dauer)
        {
            m_EndeZeit.CopyFrom(m_StartZeit);
            m_EndeZeit.Add(Dauer);

            if (m_StartZeit.Compare(m_EndeZeit) > 0)
            {
                m_EndeZeit.Stunde = 23;
                m_EndeZeit.Minute = 59;
                m_EndeZeit.Sekunde = 59;
            }
        }

        /// <summary>
        /// The old duration is measured before the start is overwritten, so moving the start also
        /// moves the end. For example, 09:00–10:30 with a new start of 14:00 becomes 14:00–15:30.
        /// </summary>
        private void OnClickedUhrzeit()
        {
            CDialogTimePicker DateTimePicker = new CDialogTimePicker(m_Parent, m_StartZeit, "Uhrzeit wählen");
            DateTimePicker.OnSelEndOKTime += (object? o, T_Zeit e) =>
            {
                T_ZeitCSpanne Dauer = m_EndeZeit.Sub(m_StartZeit);
                m_StartZeit.CopyFrom(e);

                SetDauer(Dauer);
                OnChanged();
            };
            m_Parent.ShowDialog(DateTimePicker);
        }
        /// <summary>
        /// The dialog opens with the current duration, and on OK the end is recomputed from the
        /// unchanged start through SetDauer, including its clamp.
        /// </summary>
        private void OnClickedDauer()
        {
            T_ZeitCSpanne Dauer = m_EndeZeit.Sub(m_StartZeit);
            CDialogTimeCSpanPicker DateTimePicker = new CDialogTimeCSpanPicker(m_Parent, Dauer, "Dauer wählen");
            DateTimePicker.OnSelEndOKTime += (object? o, T_ZeitCSpanne e) =>
            {
                SetDauer(e);
                OnChanged();
            };
            m_Parent.ShowDialog(DateTimePicker);
        }

        /// <summary>
        /// A new end earlier than the start pulls the start down to the end, which leaves a
        /// duration of zero instead of an invalid range.
        /// </summary>
        private void OnClickedEnde()
        {
            CDialogTimePicker DateTimePicker = new CDialogTimePicker(m_Parent, m_EndeZeit, "Endezeit wählen");
            DateTimePicker.OnSelEndOKTime += (object? o, T_Zeit e) =>
            {
                m_EndeZeit.CopyFrom(e);
                if (m_StartZeit.Compare(m_EndeZeit) > 0)
                    m_StartZeit.CopyFrom(m_EndeZeit);
                OnChanged();
            };
            m_Parent.ShowDialog(DateTimePicker);
        }
        /// <summary>
        /// The dialog works on copies of the reminder values, and the fields are overwritten only
        /// on OK, so cancelling leaves them unchanged.
        /// </summary>
        protected void OnClickedErinnerung()
        {
            CDialog_Erinnerung Picker = new CDialog_Erinnerung(m_Parent);
            Picker.m_Erinnerungszeit.CopyFrom(m_Erinnerungszeit);
            Picker.m_bErinnerung = m_bErinnerung;
            Picker.OnOK += () =>
            {
                m_Erinnerungszeit.CopyFrom(Picker.m_Erinnerungszeit);
                m_bErinnerung = Picker.m_bErinnerung;
                OnChanged();
            };
            m_Parent.ShowDialog(Picker);
        }

        /// <summary>
        /// When repetition is off, the dialog is prefilled with the appointment date as both the
        /// range start and end, plus the default kind 4. On OK all four values are copied back,
        /// even if repetition stays off.
        /// </summary>
        private void OnClickedWiederholung()
        {
            CDialog_Wiederholung Picker = new CDialog_Wiederholung(m_Parent);
            Picker.m_bWiederholung = m_bWiederholung;
            if (m_bWiederholung)
            {
                Picker.m_DatumStart.CopyFrom(m_DatumStart);
                Picker.m_DatumEnde.CopyFrom(m_DatumEnde);
                Picker.m_ArtWiederholung = m_ArtWiederholung;
            }
            else
            {
                Picker.m_DatumStart.CopyFrom(m_Datum);
                Picker.m_DatumEnde.CopyFrom(m_Datum);
                Picker.m_ArtWiederholung = 4;

            }
            Picker.OnOK += () =>
            {
                m_bWiederholung = Picker.m_bWiederholung;
                m_DatumStart.CopyFrom(Picker.m_DatumStart);
                m_DatumEnde.CopyFrom(Picker.m_DatumEnde);
                m_ArtWiederholung = Picker.m_ArtWiederholung;
                OnChanged();
            };
            m_Parent.ShowDialog(Picker);
        }

        /// <summary>
        /// The last delegate returns false only for TERMINTYP_FREIHALTEN; the selected value is
        /// written to m_Kategorie through the setter delegate.
        /// </summary>
        protected void OnClickedKategorie()
        {
            this.OnClickedHelper_StringPicker("Kategorie",
                                              XmlElementTermin.m_KategorieTextArray, XmlElementTermin.m_KategorieArray, m_Kategorie,
                                              (int v) => { m_Kategorie = v; },
                                              (int v) => { return v != XmlElementTermin.TERMINTYP_FREIHALTEN; });
        }

        /// <summary>
        /// Same picker helper as for the category, but without a filter delegate.
        /// </summary>
        protected void OnClickedStatus()
        {
            this.OnClickedHelper_StringPicker("Status",
                                              XmlElementTermin.m_StatusTextArray, XmlElementTermin.m_StatusArray, m_Status,
                                              (int v) => { m_Status = v; }
                                              );
        }

        /// <summary>
        /// The fields are loaded first and base.InitFrom is called last, so the base class sees the
        /// loaded values.
        /// </summary>
        public override void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
        {
            m_Datum.CopyFrom(InitalItem.GetDatum());
            m_StartZeit.CopyFrom(InitalItem.GetStartzeit());
            m_EndeZeit.CopyFrom(InitalItem.m_XmlEnde.Value);

            m_bErinnerung = InitalItem.m_XmlErinnerung.Value;
            m_Erinnerungszeit.CopyFrom(InitalItem.m_XmlErinnerungszeit.Value);
            m_bWiederholung = InitalItem.m_XmlTerminWiederholen.Value;
            m_DatumStart.CopyFrom(InitalItem.m_XmlDatumStart.Value);
            m_DatumEnde.CopyFrom(InitalItem.m_XmlDatumEnde.Value);
            m_ArtWiederholung = InitalItem.m_ArtWiederholung.Value;

            m_Kategorie = InitalItem.m_XmlKategorie.Value;
            m_Status = InitalItem.m_XmlStatus.Value;
            base.InitFrom(_Parent, InitalItem);
        }

        /// <summary>
        /// The date and start time are merged into a single timestamp, while the end and the other
        /// values are copied into the item's existing value objects. The method always returns OK,
        /// so validation depends on CheckData.
        /// </summary>
        public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
        {
            {
                Item.m_XmlZeitstempel.Value = CZeitstempelHelper.GetFromDateTime(m_Datum, m_StartZeit);
            }

            Item.m_XmlEnde.Value.CopyFrom(m_EndeZeit);

            Item.m_XmlErinnerung.Value = m_bErinnerung;
            Item.m_XmlErinnerungszeit.Value.CopyFrom(m_Erinnerungszeit);

            Item.m_XmlTerminWiederholen.Value = m_bWiederholung;
            Item.m_XmlDatumStart.Value.CopyFrom(m_DatumStart);
            Item.m_XmlDatumEnde.Value.CopyFrom(m_DatumEnde);
            Item.m_ArtWiederholung.Value = m_ArtWiederholung;

            Item.m_XmlKategorie.Value = m_Kategorie;
            Item.m_XmlStatus.Value = m_Status;

            return CSuccessResult.OK();
        }
    }
}
