/*
 * Declares what a platform supplies to read system calendars and their items between two dates,
 * ask for permission and open the calendar. The reads return false plus a message on failure.
 */
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace PelbeRen.CalendarFromOS
{
    public interface ICalendarFromOSAccess
    {
        string GetName();
        bool GetCalendars(List<CBaseCalendar> Result, out string Fehlermeldung);
        bool GetCalendarItems(List<CBaseCalendar> Calender, T_Datum DatumStart, T_Datum DatumEnde, List<CBaseCalendarItem> Result, out string Fehlermeldung);
        void AskForCalendarPermission(PageCalendarFromOS Parent);
        CBaseCalendar CreateNew();
        bool HasOpenOSCalendar();
        void OpenOSCalendar();
    }
}
