/*
 * Collects the appointment entries of one month from the chosen device calendars. LeseTermine
 * queries the platform from the month's first day to its last day on a thread-pool task and
 * expands each returned item into per-day entries in m_Temine.
 */
using PelbeRen.Termine.Base;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.CalendarFromOS
{
    public class COSTerminMonatData
    {
        public CMonatJahr m_MonatJahr;
        public List<XmlElementTermin> m_Temine = new List<XmlElementTermin>();
        private CChoosenCalendarDoc m_ChoosenCalendarDoc;

        public COSTerminMonatData(CMonatJahr _MonatJahr, 
            CChoosenCalendarDoc _ChoosenCalendarDoc)
        {
            m_MonatJahr = new CMonatJahr(_MonatJahr);
            m_ChoosenCalendarDoc = _ChoosenCalendarDoc;
        }

        public Task LeseTermine()
        {
            // m_Temine is cleared and filled inside the task, so read it only after the task
            // completes; a failed query leaves it empty and drops its message. Items are not
            // clipped to the month, so an event that runs into the next month adds entries for
            // those days too.
            return Task.Run(() =>
            {
                m_Temine.Clear();

                string Fehlermeldung;

                List<CBaseCalendarItem> l = new List<CBaseCalendarItem>();

                if (CCalendarFromOSAccess.GetCalendarItems(m_ChoosenCalendarDoc.m_ChoosenCalendars.GetList(),
                     new T_Datum(1, m_MonatJahr.m_Monat, m_MonatJahr.m_Jahr),
                     new T_Datum(T_Datum.GetAnzahlTageMonat(m_MonatJahr.m_Monat, m_MonatJahr.m_Jahr),
                        m_MonatJahr.m_Monat, m_MonatJahr.m_Jahr), l, out Fehlermeldung))
                {
                    foreach (CBaseCalendarItem xaktI in l)
                    {
                        xaktI.AddTermine(m_Temine);
                    }
                }
            });
        }
    }
}
