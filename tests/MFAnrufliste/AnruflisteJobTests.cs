/*
 * Each test builds a fresh device folder with CAnruflisteGeraet.Anlegen, runs the host with
 * MFAnrufliste and a list of typed commands, and then checks the printed text or files the app
 * wrote into that folder. Nach cuts the output down to what followed the last echo of one command.
 * A test that types the same command twice therefore sees only the output of the second one.
 */
using Xunit;
using static Tests.MFAnrufliste.CAnruflisteGeraet;

namespace Tests.MFAnrufliste
{
	/// <summary>
	/// The jobs of MFAnrufliste, each started on the phone stand-in as the README does
	/// ("Host.dll MFAnrufliste --geraet DIR") and driven by typed commands.
	/// </summary>
	public class AnruflisteJobTests
	{
		/// <summary>The list comes from the device's call log (nothing stored yet) and is saved to Monitor/Handy.XINI.</summary>
		[Fact]
		public void U1_StartReadsTheCallLogIntoTheList()
		{
			// An empty stored list with the default call log (the two Gespeichert calls), so both
			// rows can only come from reading the call log.
			string Ordner = Anlegen(new CAnruf[0]);
			string Aus = Starten(Ordner);

			Assert.Contains("=== MFAnrufliste |  (MainPage) ===", Aus);
			Assert.Contains("list (2 rows):", Aus);
			Assert.Contains("heute | image ic_call_incoming.png | " + DateTime.Today.ToString("dd.MM.yy") + " 09:30   Meier | +49301234", Aus);
			Assert.Contains("gestern | image ic_call_missed.png | ", Aus);
			// The saved document keeps the number exactly as the call log gave it, including the
			// trailing "x".
			Assert.Contains("<RN>0171 55 66 77 x</RN>", File.ReadAllText(Path.Combine(Ordner, "apps", Paket, "files", "Monitor", "Handy.XINI")));
			// "!!" is the marker CTelefonLauf appends when the host times out.
			Assert.DoesNotContain("!!", Aus);
		}

		/// <summary>"Aktualisieren" adds the new call once; "Komplettdownload" builds the list anew from the call log (a stored call no longer there goes).</summary>
		[Fact]
		public void U2_AktualisierenAddsNewCallsOnceAndKomplettdownloadRebuilds()
		{
			var Alt = new CAnruf(9, "0228 999", "Alt", 5, 1, DateTime.Today.AddDays(-3));
			var Neu = new CAnruf(3, "0221 777", "", 30, 2, DateTime.Today.AddHours(8));
			// Stored list: Gespeichert plus Alt (3 calls). Call log: Gespeichert plus Neu (3
			// calls). Only Neu is new, and only Alt is missing from the log.
			string Ordner = Anlegen(Gespeichert.Append(Alt), Gespeichert.Append(Neu));
			// "tap #2" is typed only so that Nach has an echo marking the output after the first
			// Aktualisieren.
			string Aus = Starten(Ordner, "tap menu.png", "tap Aktualisieren", "tap #2", "tap menu.png", "tap Aktualisieren", "tap Komplettdownload");

			// 3 stored calls plus Neu make 4 rows.
			Assert.Contains("list (4 rows):", Nach(Aus, "tap #2"));
			// The rebuild takes the 3 call-log entries, so Alt disappears.
			Assert.Contains("list (3 rows):", Nach(Aus, "tap Komplettdownload"));
			Assert.DoesNotContain("0228 999", Nach(Aus, "tap Komplettdownload"));
			// Splitting on "<AI>" yields one more piece than there are elements, so 3 saved calls
			// give 4 pieces, minus 1.
			Assert.Equal(3, File.ReadAllText(Path.Combine(Ordner, "apps", Paket, "files", "Monitor", "Handy.XINI")).Split("<AI>").Length - 1);
		}

		[Fact]
		public void U3_SearchFromFortyRowsFiltersByNameOrNumber()
		{
			// 45 calls with numbers +49301001 to +49301045. Only i = 7 is named Meier, and only i
			// = 12 contains "301012".
			var Viele = Enumerable.Range(1, 45).Select(i => new CAnruf(i, "+4930" + (1000 + i), i == 7 ? "Meier" : "Kunde" + i, i, 1, DateTime.Today.AddDays(-i))).ToList();
			// All 45 are stored, while the call log holds just the first call, which is already in
			// the list.
			string Aus = Starten(Anlegen(Viele, Viele.Take(1)), "type Meier", "wait 2", "type 301012", "wait 2");

			Assert.Contains("#2 entry: [Suchen]", Aus);
			// Nach takes the last "wait 2", which is the output after the number search.
			Assert.Contains("list (1 rows):", Nach(Aus, "wait 2"));
			Assert.Contains("Kunde12 | +49301012", Nach(Aus, "wait 2"));
			// Everything before the number is typed covers the name search, which leaves only
			// Meier.
			Assert.Contains("list (1 rows):", Aus.Substring(0, Aus.LastIndexOf("type 301012")));
		}

		[Fact]
		public void U4_TapOnARowOpensTheCallDetails()
		{
			string Aus = Nach(Starten(Anlegen(), "tap Meier"), "tap Meier");

			Assert.Contains("(PageAnruflisteHandyContent)", Aus);
			Assert.Contains("eingehender Anruf", Aus);
			// Meier's 90 s duration is shown in minutes with a German decimal comma: 90 / 60 =
			// 1,5.
			Assert.Contains("1,5 min", Aus);
			Assert.Contains("Terminnotiz anlegen", Aus);
		}

		[Fact]
		public void U5_CallBackDialsOrAsksToEditANumberWithInvalidCharacters()
		{
			// The second default call has an empty name (shown as Unbekannt) and the number "0171
			// 55 66 77 x". That number goes to the edit page, where it is replaced by digits only.
			string Aus = Starten(Anlegen(), "tap Meier", "tap +49301234", "back", "tap Unbekannt", "tap 0171", "type 0171556677", "tap Anruf starten");

			Assert.Contains("system: browser tel:+49301234", Nach(Aus, "tap +49301234"));
			Assert.Contains("(PageEditTelNrBeforeCall)", Nach(Aus, "tap 0171"));
			Assert.Contains("system: browser tel:0171556677", Nach(Aus, "tap Anruf starten"));
		}

		[Fact]
		public void U9_KonfigurationSavesTextSizeAndDesign()
		{
			string Ordner = Anlegen();
			// The first run writes the configuration file. A second run on the same folder must
			// read the saved value back.
			Starten(Ordner, "tap menu.png", "tap Konfiguration", "tap 150%", "tap Dunkel", "tap ok.png");
			string Datei = File.ReadAllText(Path.Combine(Ordner, "apps", Paket, "files", "system", "ProgrammKonfiguration.xini"));
			string Aus = Nach(Starten(Ordner, "tap menu.png", "tap Konfiguration"), "tap Konfiguration");

			Assert.Contains("<ANZGROESSE>150</ANZGROESSE>", Datei);
			Assert.Contains("<DESIGN>2</DESIGN>", Datei);
			Assert.Contains(" 150%", Aus);
		}

		[Fact]
		public void U10_InfoShowsProgramNameAndVersion()
		{
			string Aus = Nach(Starten(Anlegen(), "tap menu.png", "tap Info"), "tap Info");

			Assert.DoesNotContain("!!", Aus);
			Assert.Contains("MFAnrufliste", Aus);
			Assert.Contains("1.0", Aus);
		}

		/// <summary>A tap on the visitor address opens the map app with the address as query.</summary>
		[Fact]
		public void U10_TheVisitorAddressOpensTheMap()
		{
			string Aus = Nach(Starten(Anlegen(), "tap menu.png", "tap Info", "tap Musterstraße 1"), "tap Musterstraße 1");

			// The address and city are percent-encoded as UTF-8: ß becomes %C3%9F, a space %20 and
			// a comma %2C.
			Assert.Contains("system: map geo:0,0?q=Musterstra%C3%9Fe%201%2C%2012345%20Musterstadt", Aus);
		}

		/// <summary>A call-log row the app cannot read (its duration is no number) makes the read fail; the trace records it.</summary>
		[Fact]
		public void U11_TraceIsSwitchedOnInInfoAndShownFromTheMenu()
		{
			string Ordner = Anlegen();
			// A call-log row whose duration is "kurz" rather than a number.
			File.AppendAllText(Path.Combine(Ordner, "call_log", "calls.csv"), "3;0221 777;;kurz;1;" + DateTime.Today.ToString("yyyy-MM-dd") + " 08:00\n");
			// A double tap on the name and version line switches the trace on.
			string Aus = Starten(Ordner, "tap menu.png", "tap Info", "doubletap MFAnrufliste 1.0", "back", "tap menu.png", "tap Trace");

			Assert.Contains("toast: Trace eingeschaltet", Nach(Aus, "doubletap MFAnrufliste 1.0"));
			Assert.Contains("(PageShowTrace)", Nach(Aus, "tap Trace"));
			Assert.Contains("Exception in GetHandyAnrufe_H", Nach(Aus, "tap Trace"));
		}

		/// <summary>The bell shows while the app's notifications are off (device folder: notifications_off.txt).</summary>
		[Fact]
		public void U12_TheBellPageOpensTheNotificationSettings()
		{
			string Ordner = Anlegen();
			// Without notifications_off.txt in the device folder, no bell is shown.
			Assert.DoesNotContain("Glocke.png", Starten(Ordner));
			File.WriteAllText(Path.Combine(Ordner, "notifications_off.txt"), Paket + "\n");
			string Aus = Starten(Ordner, "tap Glocke.png", "tap Konfiguration");

			Assert.Contains("Keine Benachrichtigungen für eingehende Anrufe (durch diese App) möglich.", Nach(Aus, "tap Glocke.png"));
			Assert.Contains("system: settings android.settings.APP_NOTIFICATION_SETTINGS android.provider.extra.APP_PACKAGE=" + Paket, Nach(Aus, "tap Konfiguration"));
		}

		[Fact]
		public void H3_AnIncomingCallIsLoggedAndNotified()
		{
			string Ordner = Anlegen();
			string Aus = Nach(Starten(Ordner, "call 0221 777"), "call 0221 777");

			Assert.Contains("notification: MF Anrufliste - eingehender Anruf: 0221 777 (", Aus);
			// The new call is logged with an empty name, duration 0 and type 3 (missed).
			Assert.Contains(";0221 777;;0;3;", File.ReadAllText(Path.Combine(Ordner, "call_log", "calls.csv")));
		}

		/// <summary>The widget lists the calls under their day; a new call's refresh shows it.</summary>
		[Fact]
		public void H4_H5_TheWidgetShowsItsRowsAndIsRefreshedByTheApp()
		{
			string Aus = Starten(Anlegen(), "widget", "call 0221 777");

			Assert.Contains("--- widget: Handy Anrufliste   (#0 opens the app) ---", Nach(Aus, "widget"));
			Assert.Contains("*** heute ***", Nach(Aus, "widget"));
			Assert.Contains("[ic_call_incoming] " + DateTime.Today.ToString("dd.MM.yy") + " 09:30   Meier +49301234", Nach(Aus, "widget"));
			Assert.Contains("(the app refreshed its widget)", Nach(Aus, "call 0221 777"));
			Assert.Contains("Unbekannt 0221 777", Nach(Aus, "call 0221 777"));
		}
	}
}
