using Tests.Host;
using Tests.PelbeRen;
using Tests.Server;
using Xunit;

namespace Tests.PelbeRenStamm
{
	// Master data, documents and the office call list of the PelbeRen app, driven on the phone
	// stand-in with the data "Jetzt aktualisieren" brought from stubs/Server (CPelbeRenGeraet).
	[Collection("Server")]
	public class PelbeRenStammTests : IClassFixture<CPelbeRenGeraet>
	{
		readonly CPelbeRenGeraet m_Geraet;

		public PelbeRenStammTests(CPelbeRenGeraet Geraet)
		{
			m_Geraet = Geraet;
		}

		string App(params string[] Befehle)
		{
			return CTelefonLauf.Ausfuehren(m_Geraet.m_GeraetOrdner, "PelbeRen", Befehle.Append("quit").ToArray());
		}

		static string Nach(string Ausgabe, string Befehl)
		{
			return Ausgabe.Substring(Ausgabe.LastIndexOf("> " + Befehl));
		}

		// The search box shows from 40 customers on; a term without a hit empties the list, an
		// empty term brings every customer back.
		[Fact]
		public void KundenSucheUndDetailseite()
		{
			string Aus = App("tap Kunden", "type Suchen = fisch", "wait 1", "type Suchen = xyzzy", "wait 1",
				"type Suchen =", "enter", "wait 1", "type Suchen = muster gmbh", "wait 1", "tap Muster GmbH", "tap AP",
				"tap menu.png", "tap Terminnotiz anlegen");

			Assert.Contains("list (1 rows):", Nach(Aus, "type Suchen = fisch"));
			Assert.Contains("list (0 rows):", Nach(Aus, "type Suchen = xyzzy"));
			Assert.Contains("list (40 rows):", Nach(Aus, "enter"));
			Assert.Contains("KndNr: 10001", Nach(Aus, "tap Muster GmbH"));
			Assert.Contains("einkauf@muster.example", Nach(Aus, "tap AP"));
			Assert.Contains("(CTerminView_CreateNewTermin)", Nach(Aus, "tap Terminnotiz anlegen"));
		}

		[Fact]
		public void AnrufeHandyOeffnetMFAnrufliste()
		{
			Assert.Contains("=== MFAnrufliste", Nach(App("tap Anrufe Handy", "wait 2"), "tap Anrufe Handy"));
		}

		[Fact]
		public void PostenUndMaterialZeigenKalkulationUndPreis()
		{
			string Aus = App("tap Posten", "tap Fenster Kunststoff", "back", "back", "tap Material", "tap Isolierglas");

			Assert.Contains("(PagePostenContent)", Nach(Aus, "tap Fenster Kunststoff"));
			Assert.Contains("420,00 EUR", Nach(Aus, "tap Fenster Kunststoff"));
			Assert.Contains("65,00 EUR", Nach(Aus, "tap Isolierglas"));
		}

		// The brochure tree; a brochure's swipe action "Details" names the file, a tap opens its pages
		// (PageShowImagesRenderedFromPDF through Android's PdfRenderer).
		[Fact]
		public void ProspekteZeigenDenOrdnerbaumUndOeffnenPdf()
		{
			string Aus = App("tap Prospekte", "tap Fenster", "tap swipe_details.png", "answer OK", "tap Kunststoff", "wait 1");

			Assert.Contains("Haustueren", Nach(Aus, "tap Prospekte"));
			Assert.Contains("Prospekte-Dateien (Fenster)", Nach(Aus, "tap Fenster"));
			Assert.Contains("Kunststoff.PDF", Nach(Aus, "tap swipe_details.png"));
			Assert.Contains("(PageShowImagesRenderedFromPDF)", Nach(Aus, "tap Kunststoff"));
			Assert.Contains("1 / 1", Nach(Aus, "wait 1"));
		}

		// "vom Server laden" in a brochure folder: "alle herunterladen" stores a new file of the folder
		// beside the folder's others, as a single download does.
		[Fact]
		public void ProspekteAlleHerunterladenImOrdner()
		{
			string Fenster = Path.Combine(m_Geraet.m_Server.m_Daten, "Prospekte", "Fenster");
			string AmGeraet = Path.Combine(m_Geraet.m_GeraetOrdner, "apps", "de.belnera.PelbeRen", "files", "Prospekte", "Fenster", "Zubehoer.PDF");
			File.Copy(Path.Combine(Fenster, "Kunststoff.pdf"), Path.Combine(Fenster, "Zubehoer.pdf"));
			try
			{
				string Aus = App("tap Prospekte", "tap Fenster", "tap menu.png", "tap vom Server laden", "wait 2", "tap menu.png",
					"tap alle herunterladen", "wait 3");

				Assert.Contains("Heruntergeladen: 1/2 Dateien", Nach(Aus, "wait 3"));
				Assert.True(File.Exists(AmGeraet));
			}
			finally
			{
				File.Delete(Path.Combine(Fenster, "Zubehoer.pdf"));
				File.Delete(AmGeraet);
			}
		}

		// The participant of an office call opens the customer found by the number; a number no
		// customer has gives a notice and stays on the call.
		[Fact]
		public void AnrufeBueroOeffnetDenKundenZumAnruf()
		{
			string Aus = App("tap Anrufe Büro", "tap 0123456780", "tap Muster GmbH", "back", "back",
				"tap 0999 111222", "tap Anrufer unbekannt");

			Assert.Contains("Schmidt, Peter | 015233344450", Nach(Aus, "tap Anrufe Büro"));
			Assert.Contains("Terminnotiz anlegen", Nach(Aus, "tap 0123456780"));
			Assert.Contains("KndNr: 10001", Nach(Aus, "tap Muster GmbH"));
			Assert.Contains("toast: Keinen Kunden gefunden", Nach(Aus, "tap Anrufer unbekannt"));
			Assert.Contains("(PageAnruflisteContent)", Nach(Aus, "tap Anrufer unbekannt"));
		}

		[Fact]
		public void AngebotZeigtAbsaetzeUndNotizen()
		{
			string Aus = App("tap Dokumente", "tap Angebote", "tap ANG-2026-001", "tap menu.png", "tap Notizen");

			Assert.Contains("1.1 4,000 Stk | 420,00      1.680,00", Nach(Aus, "tap ANG-2026-001"));
			Assert.Contains("Kunde wünscht Montage im Januar.", Nach(Aus, "tap Notizen"));
		}

		// The other file of a maintenance document comes through XamFileLink and opens as image.
		[Fact]
		public void WartungOeffnetAnhangUeberDateiLink()
		{
			string Aus = App("tap Wartungen", "tap MFW-2026-001", "tap Planung", "tap sonst. Dateien", "tap Wartungsfoto", "wait 3");

			Assert.Contains("Jahreswartung", Nach(Aus, "tap Planung"));
			Assert.Contains("(PageGrafikFromFile)", Nach(Aus, "wait 3"));
		}

		// An attached document of an object opens the project document it names.
		[Fact]
		public void ObjektOeffnetAngehaengtesProjekt()
		{
			string Aus = App("tap Objekte", "tap MFO-2026-001", "tap Dokumente", "tap PRJ-2026-001.PRJ");

			Assert.Contains("Objektadresse", Nach(Aus, "tap MFO-2026-001"));
			Assert.Contains("(CDokView_PRJ)", Nach(Aus, "tap PRJ-2026-001.PRJ"));
			Assert.Contains("Neubau Bürogebäude", Nach(Aus, "tap PRJ-2026-001.PRJ"));
		}

		[Fact]
		public void KontaktZeigtObjektdaten()
		{
			string Aus = App("tap Kontakte", "tap KNT-2026-001", "tap Objektdaten");

			Assert.Contains("(CDokView_Knt)", Nach(Aus, "tap KNT-2026-001"));
			Assert.Contains("18.000,00 €", Nach(Aus, "tap Objektdaten"));
		}

		[Fact]
		public void MenueOeffnetEinstellungenUndKonfiguration()
		{
			string Aus = App("tap menu.png", "tap Einstellungen Aktualisierung", "back", "tap menu.png", "tap Konfiguration");

			Assert.Contains("Aktualisierung im Hintergrund", Nach(Aus, "tap Einstellungen Aktualisierung"));
			Assert.Contains("Posten.XPOS", Nach(Aus, "tap Konfiguration"));
		}

		[Fact]
		public void InfoZeigtRechteUndDatenstand()
		{
			string Aus = App("tap menu.png", "tap Info", "tap Rechte", "tap Datenstand");

			Assert.Contains("Programminfo", Nach(Aus, "tap Info"));
			Assert.Contains("Bearbeiter: MEI", Nach(Aus, "tap Rechte"));
			Assert.Contains("Schnittstelle Server: V1.4", Nach(Aus, "tap Datenstand"));
		}
	}

	// A user whose rights leave out customers, brochures, projects and all documents but quotes:
	// MainPagePelbeRen shows only the buttons the rights allow.
	[Collection("Server")]
	public class PelbeRenRechteTests
	{
		[Fact]
		public void NutzerOhneRechteSiehtNurErlaubteButtons()
		{
			using var Server = new CServerLauf();
			string Geraet = Directory.CreateTempSubdirectory("pelberen").FullName;
			try
			{
				string Aus = CTelefonLauf.Ausfuehren(Geraet, "PelbeRen",
					"tap menu.png", "tap Zugangsdaten", "tap automatisch", "tap rechts.png",
					"type Login = azubi", "type Passwort = lehre", "tap rechts.png",
					$"type URL Hauptverbindung = http://127.0.0.1:{Server.m_Port}/mf", "tap rechts.png", "wait 2", "tap rechts.png",
					"tap Jetzt aktualisieren", "wait 10", "tap Dokumente", "quit");

				string Start = Aus.Substring(Aus.LastIndexOf("> wait 10"));
				Assert.Contains("posten.png | Posten", Start);
				Assert.DoesNotContain("kunden.png", Start);
				Assert.DoesNotContain("kontakte.png", Start);
				Assert.DoesNotContain("prospekte.png", Start);
				Assert.Contains("Angebote", Aus.Substring(Aus.LastIndexOf("> tap Dokumente")));
				Assert.DoesNotContain("Rechnungen", Aus.Substring(Aus.LastIndexOf("> tap Dokumente")));
			}
			finally
			{
				Directory.Delete(Geraet, true);
			}
		}

		// Converter mode: "Synchronisieren" checks for the address first, then runs the update.
		[Fact]
		public void SynchronisierenPrueftAdresseUndGleichtAb()
		{
			using var Server = new CServerLauf();
			string Geraet = Directory.CreateTempSubdirectory("pelberen").FullName;
			try
			{
				string Aus = CTelefonLauf.Ausfuehren(Geraet, "PelbeRen",
					"tap menu.png", "tap Zugangsdaten", "tap manuell", "tap rechts.png",
					"tap Jetzt aktualisieren", "tap Starten", "answer OK",
					$"type http://127.0.0.1:{Server.m_Port}/mf", "tap Starten", "wait 10", "quit");

				Assert.Contains("keine IP-Adresse eingegeben", Aus);
				Assert.Contains("aktualisieren.png | Synchronisieren", Aus.Substring(Aus.LastIndexOf("> wait 10")));
				Assert.Contains("kunden.png | Kunden", Aus.Substring(Aus.LastIndexOf("> wait 10")));
			}
			finally
			{
				Directory.Delete(Geraet, true);
			}
		}
	}
}
