/*
 * Stores the user's choice of device calendars. The document saves only the chosen list. When it
 * is opened, it also loads the device's full calendar list and rebuilds the selection from it.
 * Selection pages read m_GesamtCalendarList and write m_ChoosenCalendars before saving.
 */
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using System.Collections.Generic;

namespace PelbeRen.CalendarFromOS
{
    public class CXmlBaseCalendarList : XmlElementValueList_ComplexData<CBaseCalendar>
    {
        public CXmlBaseCalendarList() : base("A", "")
        {

        }

        /// <summary>
        /// Elements come from the platform implementation, so the stored entries are of its
        /// calendar type; with no implementation registered this returns null.
        /// </summary>
        protected override CBaseCalendar CreateNew()
        {
            return CCalendarFromOSAccess.CreateNew();
        }
    }

    public class CChoosenCalendarDoc : CSimpleOnlyDataDocument
    {
        public CXmlBaseCalendarList m_ChoosenCalendars = new CXmlBaseCalendarList();
        public List<CBaseCalendar> m_GesamtCalendarList = new List<CBaseCalendar>();
        public bool m_bHasGesamtCalendarList = false;
        public string m_GesamtCalendarListFehlermeldung = ""; 

        public CChoosenCalendarDoc() : base("xini", "system", "ChoosenCalendar")
        {
        }

        public override string GetProjektTitle()
        {
            return "";
        }

        /// <summary>
        /// The same element is registered for both loading and saving.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_ChoosenCalendars);
        }

        /// <summary>
        /// Compares with IstAehnlich, not by reference; with the plain CBaseCalendar nothing ever
        /// matches.
        /// </summary>
        private bool HasCalendar(List<CBaseCalendar> Array, CBaseCalendar Other)
        {
            foreach (CBaseCalendar xaktC in Array)
            {
                if (xaktC.IstAehnlich(Other))
                {
                    return true;
                }
            }
            return false;
        }

        public override CSuccessResult OnOpenDocumentNow()
        {
            CSuccessResult result = base.OnOpenDocumentNow();

            // The device list is read even when loading failed; its success flag and error message
            // are kept for the page to show.
            m_bHasGesamtCalendarList = CCalendarFromOSAccess.GetCalendars(m_GesamtCalendarList, out m_GesamtCalendarListFehlermeldung);

            // Nur jene Kalender anzeigen, die aktuell gewählt sind.
            // Hier: Prüfen, ob GeamtCalendarList noch alle Kalender aus dem M_ChoosenCalendarList enthält
            // überflüssige rauswerfen
            if (m_bHasGesamtCalendarList && CSuccessResult.Success(result) && m_ChoosenCalendars.GetList().Count > 0 && m_GesamtCalendarList.Count > 0)
            {
                // Replaces the stored entries with the matching device calendars, in device order,
                // so stored calendars that are no longer on the device drop out. Example: stored A
                // and B with device calendars A and C leave only the device's A. The selection
                // stays unchanged when nothing is stored, a read failed or the device list is
                // empty.
                List<CBaseCalendar> OldList = new List<CBaseCalendar>();
                OldList.AddRange(m_ChoosenCalendars.GetList());

                m_ChoosenCalendars.GetList().Clear();
                m_ChoosenCalendars.GetList().AddRange(m_GesamtCalendarList);

                for (int i = m_ChoosenCalendars.GetList().Count - 1; i >= 0; i--)
                {
                    // existieren noch die vorher ausgewählten Elemente
                    if (!HasCalendar(OldList, m_ChoosenCalendars.GetList()[i]))
                    {
                        m_ChoosenCalendars.GetList().RemoveAt(i);
                    }
                }
            }
            return result;
        }
    }
}
