using Android.Content;
using Android.Database;
using Microsoft.Maui.ApplicationModel;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using PlattformSpecific.Android;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRen.CalendarFromOS
{
	/// <summary>
	/// One calendar of the Android calendar provider: its id, display name and account; stored in the
	/// chosen-calendar document, and matched again by id and account.
	/// </summary>
	public class CAndroidCalendar : CBaseCalendar
	{
		public XmlElementDataValueString m_XmlID = new XmlElementDataValueString("ID");
		public XmlElementDataValueString m_XmlName = new XmlElementDataValueString("N");
		public XmlElementDataValueString m_XmlKonto = new XmlElementDataValueString("K");

		public override string GetDisplayName()
		{
			return string.IsNullOrEmpty(m_XmlKonto.Value) || m_XmlKonto.Value == m_XmlName.Value
				? m_XmlName.Value
				: string.Format("{0} ({1})", m_XmlName.Value, m_XmlKonto.Value);
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlID);
			AddXmlElement(m_XmlName);
			AddXmlElement(m_XmlKonto);
		}

		public override bool IstAehnlich(CBaseCalendar _Other)
		{
			return _Other is CAndroidCalendar Other
				&& Other.m_XmlID.Value == m_XmlID.Value
				&& Other.m_XmlKonto.Value == m_XmlKonto.Value;
		}
	}

	/// <summary>
	/// Android access to the device calendars: reads calendars and events through the content
	/// resolver from the calendar provider (content://com.android.calendar) and opens the OS
	/// calendar app. Set at the app's start with CCalendarFromOSAccess.InitialisierePlattform.
	/// </summary>
	public class CCalendarFromOSAccess_Android : ICalendarFromOSAccess
	{
		// CalendarContract.Calendars / Events (content uris and column names of the Android calendar provider)
		const string UriCalendars = "content://com.android.calendar/calendars";
		const string UriEvents = "content://com.android.calendar/events";
		const string UriTime = "content://com.android.calendar/time/";
		const string Spalte_ID = "_id";
		const string Spalte_DisplayName = "calendar_displayName";
		const string Spalte_AccountName = "account_name";
		const string Spalte_CalendarID = "calendar_id";
		const string Spalte_Title = "title";
		const string Spalte_Description = "description";
		const string Spalte_Location = "eventLocation";
		const string Spalte_DtStart = "dtstart";
		const string Spalte_DtEnd = "dtend";
		const string Spalte_AllDay = "allDay";
		const string Permission_ReadCalendar = "android.permission.READ_CALENDAR";
		const string Action_View = "android.intent.action.VIEW";

		public string GetName()
		{
			return "Android Kalender";
		}

		public CBaseCalendar CreateNew()
		{
			return new CAndroidCalendar();
		}

		/// <summary>
		/// Answers the page at once when the permission is already granted, otherwise after the
		/// user's answer to the request.
		/// </summary>
		public void AskForCalendarPermission(PageCalendarFromOS Parent)
		{
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			if (ctx != null && ctx.CheckSelfPermission(Permission_ReadCalendar) == global::Android.Content.PM.Permission.Granted)
			{
				Parent.OnDoneRequestPermissions(true);
				return;
			}
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				PermissionStatus Status = await Permissions.RequestAsync<Permissions.CalendarRead>();
				Parent.OnDoneRequestPermissions(Status == PermissionStatus.Granted);
			});
		}

		public bool GetCalendars(List<CBaseCalendar> Result, out string Fehlermeldung)
		{
			Result.Clear();
			ICursor Cur = Abfrage(UriCalendars, new[] { Spalte_ID, Spalte_DisplayName, Spalte_AccountName }, out Fehlermeldung);
			if (Cur == null)
			{
				return false;
			}
			using (Cur)
			{
				while (Cur.MoveToNext())
				{
					CAndroidCalendar C = new CAndroidCalendar();
					C.m_XmlID.Value = Cur.GetString(0) ?? "";
					C.m_XmlName.Value = Cur.GetString(1) ?? "";
					C.m_XmlKonto.Value = Cur.GetString(2) ?? "";
					Result.Add(C);
				}
			}
			return true;
		}

		/// <summary>
		/// Events of the given calendars that overlap DatumStart 00:00 to DatumEnde 24:00 (local time).
		/// All-day events are stored by Android in UTC from midnight to the next midnight; they end
		/// the day before that.
		/// </summary>
		public bool GetCalendarItems(List<CBaseCalendar> Calender, T_Datum DatumStart, T_Datum DatumEnde, List<CBaseCalendarItem> Result, out string Fehlermeldung)
		{
			HashSet<string> IDs = new HashSet<string>(Calender.OfType<CAndroidCalendar>().Select(c => c.m_XmlID.Value));
			if (IDs.Count == 0)
			{
				Fehlermeldung = "";
				return true;
			}
			ICursor Cur = Abfrage(UriEvents, new[] { Spalte_CalendarID, Spalte_Title, Spalte_Description, Spalte_Location, Spalte_DtStart, Spalte_DtEnd, Spalte_AllDay }, out Fehlermeldung);
			if (Cur == null)
			{
				return false;
			}
			DateTime Von = new DateTime(DatumStart.Jahr, DatumStart.Monat, DatumStart.Tag);
			DateTime Bis = new DateTime(DatumEnde.Jahr, DatumEnde.Monat, DatumEnde.Tag).AddDays(1);
			using (Cur)
			{
				while (Cur.MoveToNext())
				{
					if (!IDs.Contains(Cur.GetString(0) ?? "") || Cur.IsNull(4))
					{
						continue;
					}
					bool bGanzerTag = !Cur.IsNull(6) && Cur.GetInt(6) != 0;
					long StartMs = Cur.GetLong(4);
					long EndeMs = Cur.IsNull(5) ? StartMs : Cur.GetLong(5);
					DateTime Start = bGanzerTag ? DateTimeOffset.FromUnixTimeMilliseconds(StartMs).UtcDateTime : DateTimeOffset.FromUnixTimeMilliseconds(StartMs).LocalDateTime;
					DateTime Ende = bGanzerTag ? DateTimeOffset.FromUnixTimeMilliseconds(EndeMs).UtcDateTime.AddSeconds(-1) : DateTimeOffset.FromUnixTimeMilliseconds(EndeMs).LocalDateTime;
					if (Ende < Start)
					{
						Ende = Start;
					}
					if (Start >= Bis || Ende < Von)
					{
						continue;
					}
					CBaseCalendarItem Item = new CBaseCalendarItem();
					Item.m_Title = Cur.GetString(1) ?? "";
					Item.m_Notiz = Cur.GetString(2) ?? "";
					Item.m_Ort = Cur.GetString(3) ?? "";
					Item.InitStartEndezeit(Start, Ende);
					Result.Add(Item);
				}
			}
			return true;
		}

		public bool HasOpenOSCalendar()
		{
			return true;
		}

		/// <summary>
		/// Opens the OS calendar app at today (ACTION_VIEW on the provider's time uri).
		/// </summary>
		public void OpenOSCalendar()
		{
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			Intent intent = new Intent(Action_View).SetData(global::Android.Net.Uri.Parse(UriTime + DateTimeOffset.Now.ToUnixTimeMilliseconds()));
			intent.AddFlags(ActivityFlags.NewTask);
			ctx?.StartActivity(intent);
		}

		static ICursor Abfrage(string Uri, string[] Spalten, out string Fehlermeldung)
		{
			Fehlermeldung = "";
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			if (ctx == null)
			{
				Fehlermeldung = "GetLastContext nicht gesetzt.";
				return null;
			}
			ICursor Cur = ctx.ContentResolver.Query(global::Android.Net.Uri.Parse(Uri), Spalten, null, null, null);
			if (Cur == null)
			{
				Fehlermeldung = "Kalender-Provider nicht gefunden.";
			}
			return Cur;
		}
	}
}
