/*
 * Converts an event read from a device calendar into the planner's appointment entries. AddTermine
 * splits the event into one XmlElementTermin per calendar day. Each wrapper keeps a reference to
 * the whole event, so executing any of its days opens PageContentOSTermin for the full event.
 */
using PelbeRen.Termine.Base;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace PelbeRen.CalendarFromOS
{
    internal class XmlElementTerminFromOSCalendarItem : XmlElementTermin
    {
        private CBaseCalendarItem m_From;

        public XmlElementTerminFromOSCalendarItem(CBaseCalendarItem _From)
        {
            m_From = _From;
        }

        public override Task Execute(ObbeNex.Pages.PageBaseWithProgress page, PelbeRen.Termine.DocView.CTerminView TerminView, PelbeRen.Termine.DocView.CTerminDoc TerminDoc)
        {
            return m_From.Execute(page);
        }

        protected override bool HasZeitstempelAlsText()
        {
            return true;
        }
    }

    public class CBaseCalendarItem
    {
        public string m_Title = "";
        public string m_Notiz = "";
        public string m_Ort = "";
        public List<double> m_AlarmeInSekunden = new List<double>();
        public T_Datum m_DatumStart = new T_Datum();
        public T_Datum m_DatumEnde = new T_Datum();
        public T_Zeit m_Start = new T_Zeit();
        public T_Zeit m_Ende = new T_Zeit();

        public CBaseCalendarItem()
        {
        }

        /// <summary>
        /// Splits each DateTime into a time of day and a date; AddTermine and the detail page read
        /// these four fields.
        /// </summary>
        public void InitStartEndezeit(DateTime dtStart, DateTime dtEnde)
        {
            m_Start.InitFromDateTime(dtStart);
            m_Ende.InitFromDateTime(dtEnde);
            m_DatumStart.InitFrom(dtStart);
            m_DatumEnde.InitFrom(dtEnde);
        }

        public virtual Task Execute(ObbeNex.Pages.PageBaseWithProgress page)
        {
            return page.StartNewPage(new PageContentOSTermin(this));
        }

        /// <summary>
        /// Walks from the start date to the end date inclusive: the first day starts at m_Start,
        /// the last day ends at m_Ende, and the days in between run from 00:00:00 to 23:59:59.
        /// Example: an event from the 3rd at 14:00 to the 5th at 10:00 gives three entries: 3rd
        /// 14:00–23:59:59, 4th 00:00:00–23:59:59 and 5th 00:00:00–10:00. A one-day event keeps both
        /// of its own times, and an end date before the start date adds nothing.
        /// </summary>
        public void AddTermine(List<PelbeRen.Termine.XMLElement.XmlElementTermin> Temine)
        {
            T_Datum Datum = new T_Datum(m_DatumStart);
            while (Datum.Compare(m_DatumEnde) <= 0)
            {
                XmlElementTerminFromOSCalendarItem W = new XmlElementTerminFromOSCalendarItem(this);
                W.bTempMarkierungIstKeinPlanerItem = true;

                StringBuilder Anlass = new StringBuilder("");
                // Title and note are joined with a newline to form the appointment's occasion
                // text.
                CCommon.AppendText(Anlass, m_Title, "\n");
                CCommon.AppendText(Anlass, m_Notiz, "\n");
                W.m_XmlAnlass.Value = Anlass.ToString();

                T_Zeit Start = new T_Zeit();
                Start.CopyFrom(Datum.Compare(m_DatumStart) == 0? m_Start : new T_Zeit(0, 0, 0));
                T_Zeit Ende = new T_Zeit();
                Ende.CopyFrom(Datum.Compare(m_DatumEnde)==0? m_Ende: new T_Zeit(23, 59, 59));
                W.m_XmlZeitstempel.Value = CZeitstempelHelper.GetFromDateTime(Datum, Start);
                W.m_XmlEnde.Value.CopyFrom(Ende);
                W.m_XmlStatus.Value = XmlElementTermin.STATUS_FEST;
                W.m_XmlKategorie.Value = XmlElementTermin.TERMINTYP_NORMALER_TERMIN;
                
                Temine.Add(W);
                Datum.Incr();
            }            
        }
    }
}
