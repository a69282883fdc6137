/*
 * Detail page for one device calendar event: it builds a single action list with the event's time,
 * its title and note when present, and a button that opens the device calendar when the platform
 * supports it.
 */
using PelbeRen.Termine.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System.Collections.Generic;

namespace PelbeRen.CalendarFromOS
{
    public class PageContentOSTermin : CContentView
    {
        private CBaseCalendarItem m_Item;

        public PageContentOSTermin(CBaseCalendarItem _Item) : base()
        {
            m_Item = _Item;
        }

        /// <summary>
        /// All-day means a start of 00:00:00 and an end of 23:59:59, the same times AddTermine
        /// gives to full days; the dates are not checked here.
        /// </summary>
        private bool IstGanzerTag()
        {
            if (m_Item.m_Start.Stunde != 0) return false;
            if (m_Item.m_Start.Minute != 0) return false;
            if (m_Item.m_Start.Sekunde != 0) return false;
            if (m_Item.m_Ende.Stunde != 23) return false;
            if (m_Item.m_Ende.Minute != 59) return false;
            if (m_Item.m_Ende.Sekunde != 59) return false;
            return true;
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> l = new List<CFrameContent_ActionListItem>();

            string Zeit = "";
            // Four formats: a single date or a date range, each either marked as a whole day or
            // shown with its times. Example: the same day from 10:00 to 11:30 gives the date
            // followed by start and end time, while the 3rd at 14:00 to the 5th at 10:00 gives
            // start date and time, then end date and time.
            if (m_Item.m_DatumStart.Compare(m_Item.m_DatumEnde) == 0)
            {
                if (IstGanzerTag())
                {
                    Zeit = string.Format("{0} ganzer Tag", m_Item.m_DatumStart);
                }
                else
                {
                    Zeit = string.Format("{0} {1}-{2}", m_Item.m_DatumStart, m_Item.m_Start, m_Item.m_Ende);
                }
            }
            else
            {
                if (IstGanzerTag())
                {
                    Zeit = string.Format("{0}-{1} ganzer Tag", m_Item.m_DatumStart, m_Item.m_DatumEnde);
                }
                else
                {
                    Zeit = string.Format("{0} {1}-{2} {3}", m_Item.m_DatumStart, m_Item.m_Start,
                        m_Item.m_DatumEnde, m_Item.m_Ende);
                }
            }
            l.Add(new CFrameContent_ActionListItem("Zeit", Zeit));

            // Empty titles and notes get no row.
            if (!string.IsNullOrEmpty(m_Item.m_Title))
            {
                l.Add(new CFrameContent_ActionListItem("Titel", m_Item.m_Title));
            }

            if (!string.IsNullOrEmpty(m_Item.m_Notiz))
            {
                l.Add(new CFrameContent_ActionListItem("Notiz", m_Item.m_Notiz));
            }

            if (CCalendarFromOSAccess.HasOpenOSCalendar())
            {
                l.Add(new CFrameContent_ActionListItem(CCalendarFromOSAccess.GetName(), "starten", 
                    () =>CCalendarFromOSAccess.OpenOSCalendar()));
            }

            content.Add(
                            new CFrameContent_ActionList(this,
                            l,
                            "Termin von externem Kalender",
                            null));
        }
    }
}
