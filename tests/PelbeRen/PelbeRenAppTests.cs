using SkiaSharp;
using Tests.Host;
using Tests.Server;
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

		// "Scanne Login-QR-Code": a QR code with the access data, shown to the camera, fills the
		// Zugangsdaten wizard, whose connection test then logs in at stubs/Server. A field left empty
		// (URL2) is a line the scan reads trimmed, and it is taken as empty.
		[Fact]
		public void LoginQRCodeFuelltDieZugangsdaten()
		{
			using var Server = new CServerLauf();
			string Ordner = Directory.CreateTempSubdirectory().FullName, QRCode = Path.Combine(Ordner, "login.png");
			var Punkte = new ZXing.QrCode.QRCodeWriter().encode($"MF Login\n001\nLogin: meier\nPasswort: geheim\nURL1: http://127.0.0.1:{Server.m_Port}/mf\nURL2: \n", ZXing.BarcodeFormat.QR_CODE, 300, 300);
			using (var Bild = new SKBitmap(Punkte.Width, Punkte.Height))
			{
				for (int Y = 0; Y < Punkte.Height; Y++)
					for (int X = 0; X < Punkte.Width; X++)
						Bild.SetPixel(X, Y, Punkte[X, Y] ? SKColors.Black : SKColors.White);
				File.WriteAllBytes(QRCode, Bild.Encode(SKEncodedImageFormat.Png, 100).ToArray());
			}

			string Ausgabe = CTelefonLauf.Ausfuehren(Ordner, "PelbeRen", "tap menu.png", "tap Zugangsdaten", "tap automatisch", "tap rechts.png",
				"tap Scanne Login-QR-Code", "camera " + QRCode, "wait 3", "quit");

			Assert.Contains("(camera: 1 code(s) read)", Ausgabe);
			Assert.Contains("Verbindungstest", Nach(Ausgabe, "wait 3"));
			Assert.Contains("erfolgreich beendet.", Nach(Ausgabe, "wait 3"));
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

		// A new call in the device's call log gets its customer's name from PelbeRen's provider.
		[Fact]
		public void NeuerAnrufZeigtDenKundennamenAusPelbeRen()
		{
			File.AppendAllText(Path.Combine(m_Geraet.m_GeraetOrdner, "call_log", "calls.csv"), $"100;0221 400010;;125;2;{DateTime.Today:yyyy-MM-dd} 09:30\n");
			string Ausgabe = Telefon("MFAnrufliste");

			Assert.Contains("09:30   Albrecht, Familie | 0221 400010", Ausgabe);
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
