using SkiaSharp;
using Tests.Host;
using Tests.MFAnrufliste;
using Tests.Server;
using Xunit;
using static Tests.MFAnrufliste.CAnruflisteGeraet;

namespace Tests.PelbeRenTermin
{
	/// <summary>
	/// A phone with the PelbeRen app set up as the README says (Zugangsdaten for stubs/Server on a copy
	/// of its data folder, "Jetzt aktualisieren"), and a device calendar (calendar/calendars.csv,
	/// events.csv) with one event today. m_Server.m_Daten is the server's data folder; the app reaches
	/// the server through m_Relais.
	/// </summary>
	public sealed class CTerminGeraet : IDisposable
	{
		public readonly string m_GeraetOrdner = Directory.CreateTempSubdirectory("pelberentermin").FullName;
		internal readonly CServerLauf m_Server = new CServerLauf();
		internal readonly CServerRelais m_Relais;
		/// <summary>A day of this month (not today) with a company holiday, a site-planner entry and an absence in the server's data.</summary>
		public readonly DateTime m_Tag = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day == 15 ? 16 : 15);

		public CTerminGeraet()
		{
			m_Relais = new CServerRelais(m_Server.m_Port);
			string Monat = m_Tag.ToString("yyyy_MM"), Datum = m_Tag.ToString("yyyyMMdd");
			File.WriteAllText(Path.Combine(m_Server.m_Daten, "Feiertage.xml"), $"<FA><FI><D>{m_Tag.Day}</D><M>{m_Tag.Month}</M><B>Betriebsausflug</B><T>0</T></FI></FA>");
			File.WriteAllText(Path.Combine(m_Server.m_Daten, "BstPlaner", $"Planer_{Monat}.xml"),
				$"<BPA><IT><I>101</I><G>{Guid.NewGuid()}</G><D>{Datum}</D><V>070000</V><B>160000</B><BPRA><IT><N>Meier</N><T>1</T><VORA>1</VORA></IT></BPRA><PN>Gerüst steht</PN></IT></BPA>");
			File.WriteAllText(Path.Combine(m_Server.m_Daten, "Abwesenheiten", $"Urlaub_{Monat}.xml"),
				$"<AA><IT><Y>0</Y><G>{Guid.NewGuid()}</G><D>{Datum}</D><BPRA><IT><N>Schulz</N><T>1</T></IT></BPRA><T>1</T><Z>Familienfeier</Z><A>1</A></IT></AA>");
			string Kalender = Directory.CreateDirectory(Path.Combine(m_GeraetOrdner, "calendar")).FullName;
			File.WriteAllText(Path.Combine(Kalender, "calendars.csv"), "_id;calendar_displayName;account_name\n1;Privat;meier@example.org\n");
			string Heute = DateTime.Today.ToString("yyyy-MM-dd");
			File.WriteAllText(Path.Combine(Kalender, "events.csv"), $"_id;calendar_id;title;description;eventLocation;dtstart;dtend;allDay\n1;1;Zahnarzt;Kontrolle;Musterstadt;{Heute} 08:00;{Heute} 09:00;0\n");
			string Einrichtung = CTelefonLauf.Ausfuehren(m_GeraetOrdner, "PelbeRen",
				"tap menu.png", "tap Zugangsdaten", "tap automatisch", "tap rechts.png",
				"type Login = meier", "type Passwort = geheim", "tap rechts.png",
				$"type URL Hauptverbindung = http://127.0.0.1:{m_Relais.m_Port}/mf", "tap rechts.png", "wait 2", "tap rechts.png",
				"tap Jetzt aktualisieren", "wait 10", "quit");
			Assert.Contains("planer.png | Terminplaner", Einrichtung);
		}

		public string Telefon(params string[] Befehle)
		{
			return CTelefonLauf.Ausfuehren(m_GeraetOrdner, null, new[] { "start PelbeRen" }.Concat(Befehle).Append("quit").ToArray());
		}

		public void Dispose()
		{
			m_Relais.Dispose();
			m_Server.Dispose();
			Directory.Delete(m_GeraetOrdner, true);
		}
	}

	// Termine, the OS calendar pages and Zeiterfassung of the PelbeRen app, driven on the phone stand-in
	// against stubs/Server.
	[Collection("Server")]
	public class PelbeRenTerminJobTests : IClassFixture<CTerminGeraet>
	{
		readonly CTerminGeraet m_Geraet;

		public PelbeRenTerminJobTests(CTerminGeraet Geraet)
		{
			m_Geraet = Geraet;
		}

		// A new appointment is uploaded (XamTerminUpdateAtServer), stored by the server and listed again
		// from the update that follows.
		[Fact]
		public void NeuerTerminWirdHochgeladenUndWiederGelistet()
		{
			string Ausgabe = m_Geraet.Telefon("tap Terminplaner", "tap plus.png", "tap rechts.png", "wait 1",
				"type #4 = Probetermin 4711", "tap rechts.png", "wait 1", "tap rechts.png", "wait 1", "tap rechts.png", "wait 4");

			Assert.Contains("Probetermin 4711", Ausgabe.Substring(Ausgabe.LastIndexOf("(CTerminView)")));
			Assert.Contains("Probetermin 4711", File.ReadAllText(Path.Combine(m_Geraet.m_Server.m_Daten, "Termine", DateTime.Today.ToString("'Termine_'yyyy_MM'.xml'"))));
		}

		// The middle of a day's cell in the month grid as drawn on the phone stand-in's screen (the
		// planner's 391 x 399 pixels, the date picker's 329 x 682: title and weekday rows, then six weeks
		// from the Monday on or before the 1st, after the week number column).
		static string Tageszelle(DateTime Tag, int Breite = 391, int Hoehe = 399, int KW = 58)
		{
			int Versatz = ((int)new DateTime(Tag.Year, Tag.Month, 1).DayOfWeek + 6) % 7;
			int Zeile = (Tag.Day - 1 + Versatz) / 7, Spalte = ((int)Tag.DayOfWeek + 6) % 7;
			return $"{KW + (Spalte + 0.5) * (Breite - KW) / 7:0} {(Zeile + 2.5) * Hoehe / 8:0}";
		}

		// A day tapped in the planner's month grid lists that day, with the server's company holiday
		// beside the computed ones.
		[Fact]
		public void TagImMonatsrasterZeigtFeiertag()
		{
			string Ausgabe = m_Geraet.Telefon("tap Terminplaner", "touch MonthGrid " + Tageszelle(m_Geraet.m_Tag));

			string Liste = Ausgabe.Substring(Ausgabe.LastIndexOf("(CTerminView)"));
			Assert.Contains(m_Geraet.m_Tag.ToString("dd.MM.yyyy"), Liste);
			Assert.Contains("Betriebsausflug", Liste);
		}

		// BstPlaner and Abwesenheiten: a day tapped in their month grids shows its planned site and
		// its absence.
		[Fact]
		public void PlanerZeigenEintraegeDesGetipptenTags()
		{
			string Ausgabe = m_Geraet.Telefon("tap Baustellenplaner", "touch MonthGrid " + Tageszelle(m_Geraet.m_Tag), "back",
				"tap Abwesenheiten", "touch MonthGrid " + Tageszelle(m_Geraet.m_Tag));

			string Planer = Ausgabe.Substring(Ausgabe.LastIndexOf("(CBstPlanerView)"));
			Assert.Contains("07:00-16:00 Baustelle Ringstraße", Planer);
			Assert.Contains("Planernotiz: Gerüst steht", Planer);
			Assert.Contains("Familienfeier", Ausgabe.Substring(Ausgabe.LastIndexOf("(CAbwesenheitenView)")));
		}

		// The view's own "Aktualisieren" reads the holidays again: the day still shows its company holiday.
		[Fact]
		public void AbwesenheitenZeigenDenFeiertagAuchNachDemAktualisieren()
		{
			string Ausgabe = m_Geraet.Telefon("tap Abwesenheiten", "touch MonthGrid " + Tageszelle(m_Geraet.m_Tag), "tap menu.png",
				"tap Aktualisieren", "tap #2", "wait 5");

			Assert.Contains("Betriebsausflug", Nach(Ausgabe, "wait 5"));
		}

		// The appointment (TI element) with that occasion in the server's December 2026 appointments.
		static System.Xml.Linq.XElement DezemberTermin(CTerminGeraet Geraet, string Anlass)
		{
			return System.Xml.Linq.XDocument.Load(Path.Combine(Geraet.m_Server.m_Daten, "Termine", "Termine_2026_12.xml")).Root.Elements("TI").Single(t => (string)t.Element("TA") == Anlass);
		}

		// Adds an appointment (TI element) to this month's appointments in the server's data.
		void TerminAmServer(string Termin)
		{
			string Datei = Path.Combine(m_Geraet.m_Server.m_Daten, "Termine", DateTime.Today.ToString("'Termine_'yyyy_MM'.xml'"));
			File.WriteAllText(Datei, File.Exists(Datei) ? File.ReadAllText(Datei).Replace("</TListe>", Termin + "</TListe>") : "<TListe>" + Termin + "</TListe>");
		}

		// An appointment with a reminder that is due now, fetched by "Jetzt Aktualisieren", is
		// notified once; the next update does not notify it again. Info lists the reminders waiting.
		[Fact]
		public void FaelligeErinnerungWirdEinmalGemeldet()
		{
			TerminAmServer($"<TI><TA>Anruf Lieferant</TA><TT>{DateTime.Now:yyyyMMddHHmm}00</TT><TG>{Guid.NewGuid()}</TG><TEZ>235900</TEZ><TK>1</TK><TER>1</TER><TERZ>000000</TERZ></TI>");

			string Ausgabe = m_Geraet.Telefon("tap menu.png", "tap Jetzt Aktualisieren", "wait 8", "tap menu.png", "tap Jetzt Aktualisieren", "wait 8",
				"tap menu.png", "tap Info", "tap Datenstand", "tap anzeigen", "wait 1");

			Assert.Single(System.Text.RegularExpressions.Regex.Matches(Ausgabe, "notification: Terminerinnerung - .*Anruf Lieferant"));
			Assert.Contains("zukünftige Erinnerungen", Ausgabe.Substring(Ausgabe.LastIndexOf("(PageShowReminder)")));
		}

		// The appointment widget lists today's appointments after an update; a tap on today's header
		// opens the planner (an event of the chosen device calendar has no GUID, so it shares the
		// header's reference and opens on top once the day's list is read: back shows the planner).
		[Fact]
		public void TerminWidgetZeigtHeuteUndOeffnetPlaner()
		{
			TerminAmServer($"<TI><TA>Abnahme Statik</TA><TT>{DateTime.Today:yyyyMMdd}120000</TT><TG>{Guid.NewGuid()}</TG><TEZ>130000</TEZ><TK>1</TK></TI>");

			string Ausgabe = m_Geraet.Telefon("tap menu.png", "tap Jetzt Aktualisieren", "wait 8", "home", "widget", "widget tap Termine 2", "wait 1", "back");

			string Widget = Ausgabe.Substring(Ausgabe.IndexOf("--- widget: Termine"));
			Assert.Matches("#2 \\*\\*\\* heute", Widget);
			Assert.Contains("12:00 - 13:00 (T) Abnahme Statik", Widget);
			Assert.Contains("(CTerminView)", Ausgabe.Substring(Ausgabe.LastIndexOf("> widget tap Termine 2")));
		}

		// Adds a mail from Schulz to Meier, sent now, to the server's internal mails; returns their file.
		string MailAmServer(string Nachricht)
		{
			string Datei = Path.Combine(m_Geraet.m_Server.m_Daten, "IMail", "Mails.xml");
			File.WriteAllText(Datei, File.ReadAllText(Datei).Replace("</Mails>",
				$"<Mail><Guid>{Guid.NewGuid()}</Guid><Sender>Schulz</Sender><Empfaenger><N>Meier</N></Empfaenger><Nachricht>{Nachricht}</Nachricht><Timestamp>{DateTime.Now:yyyyMMddHHmmss}</Timestamp><DocListe /><SonstDatei /></Mail></Mails>"));
			return Datei;
		}

		// A mail that came in at the server shows first in the placed mail widget once "Jetzt
		// Aktualisieren" fetched it (the app refreshes its widgets); a tap on it opens that mail.
		[Fact]
		public void MailWidgetZeigtNeueMailUndOeffnetSie()
		{
			MailAmServer("Bagger kommt Freitag");

			string Ausgabe = m_Geraet.Telefon("home", "widget", "start PelbeRen", "tap menu.png", "tap Jetzt Aktualisieren", "wait 8", "home", "widget tap interne Mail 3", "wait 1");

			Assert.Matches("#3 .* von Schulz Bagger kommt Freitag", Ausgabe.Substring(Ausgabe.LastIndexOf("--- widget: interne Mail")));
			Assert.Contains("(PageInterneMailContent)", CAnruflisteGeraet.Nach(Ausgabe, "widget tap interne Mail 3"));
			Assert.Contains("Bagger kommt Freitag", CAnruflisteGeraet.Nach(Ausgabe, "widget tap interne Mail 3"));
		}

		// The office call widget lists the server's calls (Anrufliste.xml) newest first; a tap on one
		// opens that call.
		[Fact]
		public void AnrufeBueroWidgetOeffnetDenAnruf()
		{
			string Ausgabe = m_Geraet.Telefon("home", "widget", "widget tap Anrufe Büro 6", "wait 1");

			Assert.Contains("#3 12.12.26 14:15   Schmidt, Peter 015233344450", Ausgabe.Substring(Ausgabe.IndexOf("--- widget: Anrufe Büro")));
			string Anruf = CAnruflisteGeraet.Nach(Ausgabe, "widget tap Anrufe Büro 6");
			Assert.Contains("(PageAnruflisteContent)", Anruf);
			Assert.Contains("label: 0123456780", Anruf);
		}

		// The site-planner widget lists the coming days under their headings; a tap on an entry opens
		// the planner at it (its page when the day's list is read by then, else the day's list).
		[Fact]
		public void BstPlanerWidgetOeffnetPlanerBeimEintrag()
		{
			DateTime Tag = DateTime.Today.AddDays(2);
			string Datei = Path.Combine(m_Geraet.m_Server.m_Daten, "BstPlaner", Tag.ToString("'Planer_'yyyy_MM'.xml'"));
			string Eintrag = $"<IT><I>101</I><G>{Guid.NewGuid()}</G><D>{Tag:yyyyMMdd}</D><V>080000</V><B>120000</B><BPRA><IT><N>Meier</N><T>1</T></IT></BPRA><PN>Fenster setzen</PN></IT>";
			File.WriteAllText(Datei, File.Exists(Datei) ? File.ReadAllText(Datei).Replace("</BPA>", Eintrag + "</BPA>") : "<BPA>" + Eintrag + "</BPA>");
			string Widget = CAnruflisteGeraet.Nach(m_Geraet.Telefon("tap menu.png", "tap Jetzt Aktualisieren", "wait 8", "home", "widget"), "widget");
			Widget = Widget.Substring(Widget.IndexOf("--- widget: Baustellenplaner"));
			string Nr = System.Text.RegularExpressions.Regex.Match(Widget, "#(\\d+) 08:00-12:00 .*\\n.*Fenster setzen").Groups[1].Value;

			string Ausgabe = m_Geraet.Telefon("home", "widget", $"widget tap Baustellenplaner {Nr}", "wait 2");

			Assert.Matches("\\*\\*\\*  \\w+ " + Tag.ToString("dd.MM.yyyy") + " \\*\\*\\*", Widget);
			string Planer = Ausgabe.Substring(Ausgabe.LastIndexOf("> widget tap Baustellenplaner"));
			Assert.Matches("\\((CBstPlanerView|PageBstPlanerContent)\\)", Planer);
			Assert.Contains(Tag.ToString("dd.MM.yyyy"), Planer);
			Assert.Contains("Fenster setzen", Planer);
		}

		// Delete tapped by mistake and then "Nicht löschen": the appointment stays.
		[Fact]
		public void NichtLoeschenBehaeltTermin()
		{
			string Ausgabe = m_Geraet.Telefon("tap Terminplaner", "tap suchen.png", "wait 1", "tap Baubesprechung", "tap trash.png", "tap Nicht löschen", "wait 1", "back", "wait 1");

			Assert.Contains("Termin löschen", Ausgabe);
			Assert.Contains("Baubesprechung", Ausgabe.Substring(Ausgabe.LastIndexOf("(CTerminView_JahresListe)")));
		}

		// Only the text of an appointment with a duration edited: the server keeps its end time.
		[Fact]
		public void TextGeaendertBehaeltEndeZeit()
		{
			string Ausgabe = m_Geraet.Telefon("tap Terminplaner", "tap suchen.png", "wait 1", "tap Montage Haustür", "wait 1", "tap ic_edit.png", "wait 1",
				"tap rechts.png", "wait 1", "type #4 = Montage Haustür mit Zarge", "tap rechts.png", "wait 1", "tap rechts.png", "wait 1", "tap rechts.png", "wait 4");

			Assert.Contains("07:30 - 16:00 Meier mit Schmidt, Peter\nMontage Haustür mit Zarge", Ausgabe.Substring(Ausgabe.LastIndexOf("(CTerminView_JahresListe)")));
			var Termin = DezemberTermin(m_Geraet, "Montage Haustür mit Zarge");
			Assert.Equal("160000", (string)Termin.Element("TEZ"));
		}

		// The OS calendar pages read the device calendar through the content resolver: the chosen
		// calendar's event shows in the appointment list and opens as an OS appointment, whose
		// "starten" opens the phone's calendar app.
		[Fact]
		public void OSKalenderZeigtGewaehltenKalenderImPlaner()
		{
			string Ausgabe = m_Geraet.Telefon("tap Terminplaner", "tap menu.png", "tap Android Kalender", "wait 1",
				"tap Auswahl treffen", "wait 1", "tap Privat", "tap ok.png", "wait 1", "back", "tap suchen.png", "wait 2", "tap Zahnarzt", "wait 1", "tap starten");

			Assert.Contains("Privat (meier@example.org)", Ausgabe);
			Assert.Contains("Bisher ausgewählt: 1", Ausgabe);
			string Termin = Ausgabe.Substring(Ausgabe.LastIndexOf("(PageContentOSTermin)"));
			Assert.Contains(DateTime.Today.ToString("dd.MM.yyyy") + " 08:00-09:00", Termin);
			Assert.Contains("Kontrolle", Termin);
			Assert.Contains("system: calendar content://com.android.calendar/time/", Ausgabe.Substring(Ausgabe.LastIndexOf("> tap starten")));
		}

		// Without the right for other staff's appointments (own server and phone), a status change saves the participant once.
		[Fact]
		public void StatusAendernOhneRechtFuerAndereSpeichertTeilnehmerEinmal()
		{
			using var Geraet = new CTerminGeraet();
			string Nutzer = Path.Combine(Geraet.m_Server.m_Daten, "Nutzer.xml");
			File.WriteAllText(Nutzer, File.ReadAllText(Nutzer).Replace("<AndererNutzer>y</AndererNutzer>", "<AndererNutzer>n</AndererNutzer>"));

			Geraet.Telefon("tap menu.png", "tap Jetzt Aktualisieren", "wait 8", "tap Terminplaner", "tap suchen.png", "wait 1", "tap Montage Haustür", "wait 1",
				"tap menu.png", "tap Status ändern", "wait 1", "tap erledigt", "tap rechts.png", "wait 4");

			var Termin = DezemberTermin(Geraet, "Montage Haustür");
			Assert.Equal("3", (string)Termin.Element("TS"));
			Assert.Single(Termin.Element("NUAR").Elements("IT"));
		}

		// Zeiterfassung (07:xx to 16:xx chosen on the wheels): without a site the step refuses; the entry then waits as "noch nicht synch."
		// until "Jetzt Aktualisieren" uploads it (XamStdZettelUpdate) into the server's Stundenzettel.
		[Fact]
		public void ZeiterfassungWartetBisAktualisierungUndWirdHochgeladen()
		{
			string Ausgabe = m_Geraet.Telefon("tap Zeiterfassung", "tap #6", "tap 16", "tap ok.png", "tap #5", "tap 07", "tap ok.png", "tap rechts.png", "wait 1", "tap rechts.png", "wait 1", "tap rechts.png", "answer OK",
				"tap Ringstraße", "tap rechts.png", "wait 1", "type hier freie Eingabe = Gerüstbau", "tap rechts.png", "wait 1", "tap rechts.png", "wait 1",
				"tap menu.png", "tap Jetzt Aktualisieren", "wait 8");

			Assert.Contains("Bitte Baustelle wählen", Ausgabe);
			Assert.Contains("1 Element noch nicht synch.", Ausgabe);
			Assert.DoesNotContain("noch nicht synch.", Ausgabe.Substring(Ausgabe.LastIndexOf("=== PelbeRen")));
			Assert.Contains("Gerüstbau", File.ReadAllText(Path.Combine(m_Geraet.m_Server.m_Daten, "StdZettel", "meier.xml")));
		}

		// Zeitliste and Stundenzettel Gesamt show a sheet entry (07:00, 8 h with 0,5 h break) with the
		// sheet's end: the server passes the net hours, the app adds the break.
		[Fact]
		public void ZeitlisteZeigtEndeDesStundenzettels()
		{
			string Ausgabe = m_Geraet.Telefon("tap Zeitliste", "wait 1", "back", "tap Stundenzettel Gesamt", "wait 1");

			string Eintrag = "Baustelle Ringstraße | Meier | Montage | 07:00 - 15:00 7,50 h (N) Pause: 0,50 h";
			Assert.Contains(Eintrag, Ausgabe.Substring(Ausgabe.LastIndexOf("(CZeitlisteView)")));
			Assert.Contains(Eintrag, Ausgabe.Substring(Ausgabe.LastIndexOf("(CStdZettelGesView)")));
		}

		// A sheet entry sharing the worker Huber with one of that day is refused though their employees (Meier, Schulz) differ.
		[Fact]
		public void ZeiterfassungMitGleichemMitarbeiterUeberschneidetSich()
		{
			string Nutzer = Path.Combine(m_Geraet.m_Server.m_Daten, "Zeit", "Nutzer.xml"), Zettel = Path.Combine(m_Geraet.m_Server.m_Daten, "StdZettel", "meier.xml");
			File.WriteAllText(Nutzer, File.ReadAllText(Nutzer).Replace("</NUAR>", "<IT><N>Huber</N><EA>20200101</EA><NA>0</NA><NB>1</NB><NP>0</NP><ID>3</ID></IT></NUAR>"));
			File.WriteAllText(Zettel, File.ReadAllText(Zettel).Replace("</SZA>", $"<IT><TS>{m_Geraet.m_Tag:yyyyMMdd}060000</TS><Z>12</Z><P>0</P><L>Montage</L><B>Baustelle Ringstraße</B><M><IT>3</IT></M><A><IT>2</IT></A></IT></SZA>"));

			string Ausgabe = m_Geraet.Telefon("tap menu.png", "tap Jetzt Aktualisieren", "wait 8", "tap Zeiterfassung", "wait 1", "tap #4", "touch #2 " + Tageszelle(m_Geraet.m_Tag, 329, 682, 45),
				"tap #6", "tap 23", "tap ok.png", "tap #5", "tap 07", "tap ok.png", "tap rechts.png", "wait 1", "tap rechts.png", "wait 1", "tap Wartung Türen",
				"tap rechts.png", "wait 1", "tap Montage", "tap rechts.png", "wait 1", "tap Huber", "tap rechts.png", "wait 1");

			Assert.Contains($"Überschneidung mit anderem Eintrag ({m_Geraet.m_Tag:dd.MM.yyyy} 06:00-18:00) gefunden!", Ausgabe);
		}
			// iMail: "next" without a recipient is refused; opening the office's mail marks it read and a
		// new mail is uploaded (XamIMailUpdateAtServer): the server records both.
		[Fact]
		public void IMailGelesenUndNeueMailWerdenHochgeladen()
		{
			string Ausgabe = m_Geraet.Telefon("tap interne Mail", "tap Frau Muster", "wait 1", "back", "wait 3",
				"tap plus.png", "wait 1", "tap rechts.png", "answer OK", "tap Schulz", "tap rechts.png", "wait 1",
				"type #4 = Rückruf erledigt", "tap rechts.png", "wait 1", "tap rechts.png", "wait 1", "tap rechts.png", "wait 4");

			Assert.Contains("Bitte wählen Sie den Empfänger aus.", Ausgabe);
			Assert.Contains("ic_imailgelesen.png", Ausgabe.Substring(Ausgabe.LastIndexOf("(CInterneMailView)")));
			string Mails = File.ReadAllText(Path.Combine(m_Geraet.m_Server.m_Daten, "IMail", "Mails.xml"));
			Assert.Contains("Rückruf erledigt", Mails);
			Assert.Contains("<Gelesen", Mails);
		}

		// FotoDoku: a new record for a customer (the photo series opens on top and ends), a text
		// part (back with a typed text asks first, "Nein" keeps it) and a sketch drawn with the
		// finger, saved and uploaded with XamFotoDokuCreate/Add/Done into the server's FotoDoku folder;
		// opened again, the list shows it as synchronised.
		[Fact]
		public void FotoDokuMitTextWirdHochgeladen()
		{
			string Ausgabe = m_Geraet.Telefon("tap Foto-Dokumentation", "tap plus.png", "wait 1", "tap Kunde", "wait 1", "tap Muster GmbH", "wait 1",
				"answer cancel", "wait 2", "tap Text.png", "wait 1", "type #2 = Riss an der Nordwand", "back", "answer Nein", "tap ok.png", "wait 1",
				"tap skizze.png", "wait 1", "touch Skizze 50 50 300 300 50 300", "tap ok.png", "wait 1", "tap speichern.png", "wait 1", "back", "wait 1", "tap menu.png", "tap Aktualisieren", "tap #2", "wait 6",
				"back", "tap Foto-Dokumentation", "wait 1");

			Assert.Contains("Änderungen wirklich verwerfen?", Ausgabe);
			Assert.Contains("Ok_blue.png | " + DateTime.Today.ToString("dd.MM.yyyy") + " | Muster GmbH", Ausgabe.Substring(Ausgabe.LastIndexOf("(CFotoDokuMainView)")));
			string Doku = string.Concat(Directory.GetFiles(Path.Combine(m_Geraet.m_Server.m_Daten, "FotoDoku"), "*.xml", SearchOption.AllDirectories).Select(File.ReadAllText));
			Assert.Contains("Riss an der Nordwand", Doku);
			Assert.Matches("<SKB>1</SKB>(.|\\n)*<DOP>", Doku);
		}

		// FotoDoku: a photo picked from the system's gallery (menu "Galerie") arrives with its bytes,
		// shows in the record, and is uploaded into the server's FotoDoku folder.
		[Fact]
		public void FotoDokuMitGewaehltemFotoWirdHochgeladen()
		{
			string Foto = Path.Combine(Directory.CreateTempSubdirectory().FullName, "IMG_0001.jpg");
			using (var Bild = new SKBitmap(320, 240))
			{
				using (var Leinwand = new SKCanvas(Bild))
					Leinwand.Clear(SKColors.SkyBlue);
				File.WriteAllBytes(Foto, Bild.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());
			}

			string Ausgabe = m_Geraet.Telefon("tap Foto-Dokumentation", "tap plus.png", "wait 1", "tap Kunde", "wait 1", "tap Beispiel Bau AG", "wait 1",
				"answer cancel", "wait 2", "tap menu.png", "tap Galerie", "answer Standardgalerie vom Betriebssystem", "answer " + Foto, "wait 1",
				"tap speichern.png", "wait 1", "back", "wait 1", "tap menu.png", "tap Aktualisieren", "tap #2", "wait 6");

			Assert.Contains("row: ImageWithFingerPaintButton", Ausgabe);
			Assert.Contains(Directory.GetFiles(Path.Combine(m_Geraet.m_Server.m_Daten, "FotoDoku"), "*.jpg", SearchOption.AllDirectories),
				f => File.ReadAllBytes(f).SequenceEqual(File.ReadAllBytes(Foto)));
		}

		// FotoDoku's photo series: each photo taken keeps its own file, so two photos of one series are
		// uploaded as two different pictures.
		[Fact]
		public void FotoDokuSerieLaedtJedesFotoHoch()
		{
			string[] Fotos = new[] { SKColors.Red, SKColors.Blue }.Select(Farbe =>
			{
				string Datei = Path.Combine(Directory.CreateTempSubdirectory().FullName, "foto.png");
				using var Bild = new SKBitmap(8, 8);
				Bild.Erase(Farbe);
				File.WriteAllBytes(Datei, Bild.Encode(SKEncodedImageFormat.Png, 100).ToArray());
				return Datei;
			}).ToArray();

			m_Geraet.Telefon("tap Foto-Dokumentation", "tap plus.png", "wait 1", "tap Kunde", "wait 1", "tap Schmidt, Peter", "wait 1",
				"answer " + Fotos[0], "wait 1", "answer " + Fotos[1], "wait 1", "answer cancel", "wait 2",
				"tap speichern.png", "wait 1", "back", "wait 1", "tap menu.png", "tap Aktualisieren", "tap #2", "wait 6");

			string Ordner = Directory.GetDirectories(Path.Combine(m_Geraet.m_Server.m_Daten, "FotoDoku"))
				.Single(o => File.ReadAllText(Path.Combine(o, "Ziel.xml")).Contains("Schmidt, Peter"));
			string[] Hochgeladen = Directory.GetFiles(Ordner, "*.jpg");
			Assert.Equal(2, Hochgeladen.Length);
			Assert.NotEqual(File.ReadAllBytes(Hochgeladen[0]), File.ReadAllBytes(Hochgeladen[1]));
		}

		// Wetter: without a position (standort.txt) the page says so; with one it shows the server's
		// forecast.
		[Fact]
		public void WetterZeigtDieVorhersageAmStandort()
		{
			string Ohne = m_Geraet.Telefon("tap menu.png", "tap Wetter");
			File.WriteAllText(Path.Combine(m_Geraet.m_GeraetOrdner, "standort.txt"), "52.52 13.40");
			string Mit = m_Geraet.Telefon("tap menu.png", "tap Wetter");

			Assert.Contains("Keine aktuelle GPS-Position", Nach(Ohne, "tap Wetter"));
			Assert.Contains("(PageWetterPelbeRen)", Nach(Mit, "tap Wetter"));
			Assert.Contains("Musterstadt", Nach(Mit, "tap Wetter"));
			Assert.Contains("12 km/h W", Nach(Mit, "tap Wetter"));
		}

		// FotoDoku's microphone: "als Sound-Datei" records until "Stopp" and attaches the 3GP file,
		// which plays and ends by itself; "Sprache zu Text" adds the words spoken into the phone's
		// microphone. Both are uploaded into the server's FotoDoku folder, the sound file unchanged.
		[Fact]
		public void FotoDokuMitTonaufnahmeUndSpracheWirdHochgeladen()
		{
			string Ausgabe = m_Geraet.Telefon("tap Foto-Dokumentation", "tap plus.png", "wait 1", "tap Kunde", "wait 1", "tap Muster GmbH", "wait 1",
				"answer cancel", "wait 2", "tap microphone_white.png", "answer als Sound-Datei", "wait 1", "tap Stopp", "wait 1",
				"tap ic_music.png", "wait 3", "tap microphone_white.png", "answer Sprache zu Text", "say Putz bröckelt am Sockel",
				"tap speichern.png", "wait 1", "back", "wait 1", "tap menu.png", "tap Aktualisieren", "tap #2", "wait 6");

			Assert.Contains("(PageSoundPlayback)", Ausgabe);
			Assert.Matches("> wait 3\\r?\\n=== PelbeRen \\|  \\(CFotoDokuItemView_CreateNew\\)", Ausgabe);
			string Ordner = Directory.GetDirectories(Path.Combine(m_Geraet.m_Server.m_Daten, "FotoDoku"))
				.Single(o => File.ReadAllText(Path.Combine(o, "Doku.xml")).Contains("<T>Putz bröckelt am Sockel</T>"));
			string Ton = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Path.Combine(Ordner, "Doku.xml")), "<S>(.+)</S>\\s*<ST>3gp</ST>").Groups[1].Value;
			string Aufnahme = Directory.GetFiles(Path.Combine(m_Geraet.m_GeraetOrdner, "apps", "de.belnera.PelbeRen", "files", "Sounds"), "*.3gp").Single();
			Assert.Equal(File.ReadAllBytes(Aufnahme), File.ReadAllBytes(Path.Combine(Ordner, Ton)));
		}

		// A text added after "speichern" shows in the record's list at once.
		[Fact]
		public void FotoDokuZeigtTextNachSpeichern()
		{
			string Ausgabe = m_Geraet.Telefon("tap Foto-Dokumentation", "tap plus.png", "wait 1", "tap Kunde", "wait 1", "tap Muster GmbH", "wait 1",
				"answer cancel", "wait 2", "tap Text.png", "wait 1", "type #2 = Fenster undicht", "tap ok.png", "wait 1", "tap speichern.png", "wait 1",
				"tap Text.png", "wait 1", "type #2 = Fuge offen", "tap ok.png", "wait 1");

			string Liste = Ausgabe.Substring(Ausgabe.LastIndexOf("(CFotoDokuItemView_CreateNew)"));
			Assert.Contains("row: Fuge offen", Liste);
			Assert.Contains("row: Fenster undicht", Liste);
		}

		// The background update as WorkManager runs it: the worker fetches a mail that came in at the
		// server since (needs MainActivity.OnUpdateJobs to schedule it and the phone's "work" command).
		[Fact]
		public void HintergrundAktualisierungHoltNeueMail()
		{
			MailAmServer("Material ist da");

			string Ausgabe = m_Geraet.Telefon("work", "tap interne Mail", "wait 1");

			Assert.Contains("(work PelbeRenDatenaktualisierung: Success)", Ausgabe);
			Assert.Contains("Material ist da", Ausgabe.Substring(Ausgabe.LastIndexOf("(CInterneMailView)")));
		}

		// A new mail left open on the home screen lets go of the mail lock: the background update
		// ("work PelbeRen", as WorkManager runs it) fetches the mail that came in meanwhile, and back in
		// the app the page still holds its text and sends it.
		[Fact]
		public void OffeneNeueMailLaesstHintergrundAktualisierungLaufen()
		{
			string Datei = MailAmServer("Kran kommt Montag");

			string Ausgabe = m_Geraet.Telefon("tap interne Mail", "tap plus.png", "wait 1", "tap Schulz", "tap rechts.png", "wait 1",
				"type #4 = Gerüst ist abgebaut", "home", "work PelbeRen", "start PelbeRen", "tap rechts.png", "wait 1", "tap rechts.png", "wait 1", "tap rechts.png", "wait 4");

			Assert.Contains("[PelbeRen]    notification: MF interne Mail - neue iMails eingetroffen", Nach(Ausgabe, "work PelbeRen"));
			Assert.Contains("editor: [] = \"Gerüst ist abgebaut\"", Nach(Ausgabe, "start PelbeRen"));
			Assert.Contains("Kran kommt Montag", Ausgabe.Substring(Ausgabe.LastIndexOf("(CInterneMailView)")));
			Assert.Contains("Gerüst ist abgebaut", File.ReadAllText(Datei));
		}

		// The mail update still runs (the server has not answered its XamIMailGetNew yet) when the user
		// comes back: the new mail page cannot take its lock back, says so and goes to the start page,
		// and the update keeps the lock (a new mail is refused while it runs).
		[Fact]
		public void NeueMailGehtZurStartseiteWennDieAktualisierungSperrt()
		{
			m_Geraet.m_Relais.m_Anhalten = "cmd=XamIMailGetNew";
			string Ausgabe;
			try
			{
				Ausgabe = m_Geraet.Telefon("tap interne Mail", "tap plus.png", "wait 1", "home", "work PelbeRen", "start PelbeRen", "tap interne Mail", "tap plus.png");
			}
			finally
			{
				m_Geraet.m_Relais.m_Anhalten = null;
			}

			Assert.Contains("(work PelbeRenDatenaktualisierung: running)", Ausgabe);
			Assert.Contains("toast: Seite kann nicht reaktiviert werden da mittlerweile blockiert.", Nach(Ausgabe, "start PelbeRen"));
			Assert.Contains("(MainPagePelbeRen)", Nach(Ausgabe, "start PelbeRen"));
			Assert.DoesNotContain("(CInterneMailView_CreateNew)", Nach(Ausgabe, "tap plus.png"));
			Assert.Contains("interne Mail gesperrt da gerade geöffnet", Nach(Ausgabe, "tap plus.png"));
		}
	}
}
