/*
 * Static gateway to the device calendar: a platform registers one ICalendarFromOSAccess, and each
 * call forwards to it. Without a registration the calls fall back instead of throwing: queries
 * return false with the message "nicht implementiert", the name is a fixed text, CreateNew yields
 * null, opening the calendar does nothing, and the permission request only shows an alert.
 */
using System.Collections.Generic;
using ObbeNex.Base;

namespace PelbeRen.CalendarFromOS
{
    public static class CCalendarFromOSAccess
    {
        private static ICalendarFromOSAccess m_Impl;

        /// <summary>
        /// Replaces any implementation registered before.
        /// </summary>
        public static void InitialisierePlattform(ICalendarFromOSAccess _Impl)
        {
            m_Impl = _Impl;
        }

        /// <summary>
        /// Registers only when none is set yet, so an earlier registration wins.
        /// </summary>
        public static void InitialisierePlattformBeiBedarf(ICalendarFromOSAccess _Impl)
        {
            if (m_Impl == null)
            {
                m_Impl = _Impl;
            }
        }

        public static bool HasCalendarFromOSAccess()
        {
            return m_Impl != null;
        }

        public static bool GetCalendars(List<CBaseCalendar> Result, out string Fehlermeldung)
        {
            if (m_Impl == null)
            {
                Fehlermeldung = "nicht implementiert";
                return false;
            }
            return m_Impl.GetCalendars(Result, out Fehlermeldung);
        }


        public static string GetName()
        {
            if (m_Impl == null)
            {
                return "Unbekannter Kalender";
            }
            return m_Impl.GetName();
        }

        /// <summary>
        /// The branch without an implementation never calls the page's OnDoneRequestPermissions.
        /// </summary>
        public static void AskForCalendarPermission(PageCalendarFromOS Parent)
        {
            if (m_Impl == null)
            {
                Parent.DisplayAlert("Information", "Kein Kalender gefunden", "OK");
            }
            else
            {
                m_Impl.AskForCalendarPermission(Parent);
            }
        }

        public static CBaseCalendar CreateNew()
        {
            return m_Impl?.CreateNew();
        }

        /// <summary>
        /// Result is filled only by the implementation; when none is registered, the list is left
        /// untouched.
        /// </summary>
        public static bool GetCalendarItems(List<CBaseCalendar> Calender,
            T_Datum DatumStart,
            T_Datum DatumEnde,
            List<CBaseCalendarItem> Result, out string Fehlermeldung)
        {
            if (m_Impl == null)
            {
                Fehlermeldung = "nicht implementiert";
                return false;
            }
            return m_Impl.GetCalendarItems(Calender,
                DatumStart, DatumEnde, Result, out Fehlermeldung);
        }

        public static bool HasOpenOSCalendar()
        {
            if (m_Impl == null)
            {
                return false;
            }
            return m_Impl.HasOpenOSCalendar();
        }

        public static void OpenOSCalendar()
        {
            m_Impl?.OpenOSCalendar();                  
        }
    }
}
