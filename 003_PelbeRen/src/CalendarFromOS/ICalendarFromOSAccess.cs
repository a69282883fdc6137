/*
 * Abstracts access to the operating system's calendars: listing calendars, reading items in a date
 * range, requesting permission, creating a calendar and opening the native calendar. Query methods
 * report success as a bool and return an error message through an out parameter.
 */
using PelbeRen.Pages;
using ObbeNex.Base;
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
