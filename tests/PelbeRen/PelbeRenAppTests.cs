using Tests.Host;
using Xunit;
using static Tests.MFAnrufliste.CAnruflisteGeraet;

namespace Tests.PelbeRen
{
	// The PelbeRen app on the phone stand-in: its start, and its answers to MFAnrufliste. The phone
	// runs alone (collection "Server"): while it runs, the test's threads wait on it.
	[Collection("Server")]
	public class PelbeRenStartTests
	{
		[Fact]
		public void FirstStartShowsMainPageWithZugangsdatenHintAndMenu()
		{
			string Ausgabe = CTelefonLauf.Ausfuehren(Directory.CreateTempSubdirectory().FullName, "PelbeRen", "tap menu.png", "quit");

			Assert.Contains("(MainPagePelbeRen)", Ausgabe);
			Assert.Contains("Konfiguration über das Menü / Zugangsdaten", Ausgabe);
			Assert.Contains("label: Zugangsdaten", Nach(Ausgabe, "tap menu.png"));
			Assert.Contains("label: Wetter", Nach(Ausgabe, "tap menu.png"));
		}
	}

	[Collection("Server")]
	public class PelbeRenAntwortetMFAnruflisteTests : IClassFixture<CPelbeRenGeraet>
	{
		readonly CPelbeRenGeraet m_Geraet;

		public PelbeRenAntwortetMFAnruflisteTests(CPelbeRenGeraet Geraet)
		{
			m_Geraet = Geraet;
			Assert.Contains("kunden.png | Kunden", Geraet.m_Einrichtung);
		}

		string Telefon(string App, params string[] Befehle)
		{
			return CTelefonLauf.Ausfuehren(m_Geraet.m_GeraetOrdner, App, Befehle.Append("quit").ToArray());
		}

		// MFAnrufliste's incoming-call notice asks PelbeRen's content provider.
		[Fact]
		public void ProviderAnswersCustomerNameFromStoredKunden()
		{
			string Ausgabe = Telefon("MFAnrufliste", "call 0123 456781", "wait 6");

			Assert.Contains("eingehender Anruf: 0123 456781 (Muster GmbH (Frau Muster))", Ausgabe);
		}

		// PelbeRen already runs (in the background): the intent reaches it through OnNewIntent.
		[Fact]
		public void TeilnehmerOpensTheCustomerInPelbeRen()
		{
			string Ausgabe = Nach(Telefon("PelbeRen", "tap Kunden", "start MFAnrufliste", "tap Frau Muster", "tap Frau Muster"), "tap Frau Muster");

			Assert.Contains("=== PelbeRen |  (PageKundenContent)", Ausgabe);
			Assert.Contains("KndNr: 10001", Ausgabe);
		}

		[Fact]
		public void TerminnotizOpensNewNoteInPelbeRen()
		{
			string Ausgabe = Nach(Telefon("MFAnrufliste", "tap Frau Muster", "tap Terminnotiz anlegen"), "tap Terminnotiz anlegen");

			Assert.Contains("=== PelbeRen |  (CTerminView_CreateNewTermin)", Ausgabe);
			Assert.Contains("tap: Notiz", Ausgabe);
		}

		// A new appointment left open in PelbeRen closes as its back would (its lock goes), the note
		// opens, and after it plus.png opens a new appointment again.
		[Fact]
		public void TerminnotizClosesTheOpenNewAppointmentFirst()
		{
			string Ausgabe = Telefon("PelbeRen", "tap Terminplaner", "tap plus.png", "start MFAnrufliste", "tap Frau Muster", "tap Terminnotiz anlegen", "back", "wait 1", "tap Terminplaner", "tap plus.png");

			Assert.Contains("=== PelbeRen |  (CTerminView_CreateNewTermin)", Nach(Ausgabe, "tap Terminnotiz anlegen"));
			Assert.Contains("=== PelbeRen |  (CTerminView_CreateNewTermin)", Nach(Ausgabe, "tap plus.png"));
		}

		[Fact]
		public void IMailOpensNewInternalMailInPelbeRen()
		{
			string Ausgabe = Nach(Telefon("MFAnrufliste", "tap Frau Muster", "tap iMail senden"), "tap iMail senden");

			Assert.Contains("=== PelbeRen |  (CInterneMailView_CreateNew)", Ausgabe);
			Assert.Contains("neue interne Mail", Ausgabe);
		}
	}
}
