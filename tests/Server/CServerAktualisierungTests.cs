using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Host;
using ObbeNex.AcrIOReplacement;
using PelbeRen.Assistenten;
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;
using Xunit;

namespace Tests.Server
{
	/// <summary>
	/// The update swaps MAUI's process-wide hooks (dispatcher, file system), so these tests run alone.
	/// </summary>
	[CollectionDefinition("Server", DisableParallelization = true)]
	public class CServerSammlung
	{
	}

	/// <summary>
	/// stubs/Server started as the README does ("dotnet run --project stubs/Server -- FOLDER PORT") on a
	/// temp copy of its data folder and a free loopback port; stopped by its process id.
	/// </summary>
	sealed class CServerLauf : IDisposable
	{
		public readonly string m_Daten;
		public readonly int m_Port;
		readonly Process m_Prozess;

		public CServerLauf()
		{
			string Repo = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(Repo, "stubs", "Server", "Server.csproj")))
				Repo = Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(Repo));
			string Quelle = Path.Combine(Repo, "stubs", "Server", "Daten");
			m_Daten = Directory.CreateTempSubdirectory("mfdaten").FullName;
			foreach (string Datei in Directory.GetFiles(Quelle, "*", SearchOption.AllDirectories))
			{
				string Ziel = Path.Combine(m_Daten, Path.GetRelativePath(Quelle, Datei));
				Directory.CreateDirectory(Path.GetDirectoryName(Ziel));
				File.Copy(Datei, Ziel);
				// as a fresh copy: the document lists only show files of the last 90 days
				File.SetLastWriteTime(Ziel, DateTime.Now);
			}
			m_Port = FreierPort();

			var Start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
			foreach (string Arg in new[] { "run", "--project", Path.Combine(Repo, "stubs", "Server"), "--", m_Daten, m_Port.ToString() })
				Start.ArgumentList.Add(Arg);
			m_Prozess = Process.Start(Start);
			string Zeile;
			while ((Zeile = m_Prozess.StandardOutput.ReadLine()) != null && !Zeile.Contains("http://127.0.0.1:"))
			{
			}
			if (Zeile == null)
				throw new InvalidOperationException("stubs/Server did not start");
			// keeps reading so that the server never waits on a full output pipe
			Task.Run(() => m_Prozess.StandardOutput.ReadToEnd());
		}

		/// <summary>A loopback port that no one listens on.</summary>
		public static int FreierPort()
		{
			var Frei = new TcpListener(IPAddress.Loopback, 0);
			Frei.Start();
			int Port = ((IPEndPoint)Frei.LocalEndpoint).Port;
			Frei.Stop();
			return Port;
		}

		public void Dispose()
		{
			m_Prozess.Kill(true);
			m_Prozess.WaitForExit();
			m_Prozess.Dispose();
			Directory.Delete(m_Daten, true);
		}
	}

	/// <summary>
	/// The PelbeRen app's "Jetzt Aktualisieren" (connection test, access rights and every module's
	/// update of CPelbeRenAktualisierungen) run through the app's own classes against stubs/Server.
	/// </summary>
	[Collection("Server")]
	public class CServerAktualisierungTests
	{
		/// <summary>The app's update step, with its job list readable.</summary>
		class CSchritt : CAssistentSchritt_Datenaktualisierung_PelbeRen
		{
			public CSchritt(global::ObbeNex.AssistentBase.CAssistentMainPage Parent) : base(Parent) { }
			public List<CDatenaktualisierungBase> Jobs => m_Aktualisierungen;
		}

		/// <summary>
		/// Stores the Zugangsdaten, runs Vorher (local data to upload) on the fresh app data folder,
		/// opens the update page of the start page's "Jetzt Aktualisieren" and pumps the UI thread
		/// until no job runs or waits. Returns the jobs and the texts the page shows. Gleich runs on the
		/// step as soon as it has built its jobs (it cancels them: the jobs are then not waited for).
		/// </summary>
		static List<CDatenaktualisierungBase> Aktualisieren(CServerLauf Server, string Passwort, string AppOrdner, Func<Task> Vorher, out List<string> Texte,
			Action<CSchritt> Gleich = null)
		{
			var Ui = new CUiThread();
			CEssentials.Einstecken(new CHostApp { m_Name = "PelbeRen", m_Paket = "pelberen" }, AppOrdner, AppOrdner);
			MFFSFileSystem.Reset();
			var Dienste = global::ObbeNex.MauiProgramBase.CreateMauiAppBase<Application>().Services;
			var Kontext = new MauiContext(Dienste);
			var App = (Application)Dienste.GetService(typeof(IApplication));
			App.Handler = new CLeerElementHandler(Kontext);

			var Zugang = CZugangsdaten.Current;
			Zugang.m_VerbindungsTyp = T_VerbindungsTyp.WebServer;
			Zugang.m_Url1 = $"http://127.0.0.1:{Server.m_Port}/mf";
			Zugang.m_Url2 = "";
			Zugang.m_Login = "meier";
			Zugang.m_Password = Passwort;
			if (Vorher != null)
				Task.Run(Vorher).Wait();

			CSchritt Schritt = null;
			var Seite = new CAssistentMainPage_Aktualisierung_MFBase(p => Schritt = new CSchritt(p), false);
			App.MainPage = new NavigationPage(Seite);
			var Fenster = (Window)((IApplication)App).CreateWindow(new ActivationState(Kontext));
			Fenster.Handler = new CLeerElementHandler(Kontext);
			Seite.Handler = new CLeerViewHandler(Kontext);
			((IWindow)Fenster).Created();
			((IWindow)Fenster).Activated();
			while (Gleich != null && (Schritt == null || Schritt.Jobs.Count == 0))
				Ui.EinenAusfuehren(TimeSpan.FromSeconds(5));
			Gleich?.Invoke(Schritt);

			DateTime Ende = DateTime.UtcNow.AddMinutes(2);
			do
				Ui.BisRuhig(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(2));
			while (Gleich == null && DateTime.UtcNow < Ende && (Schritt.Jobs.Count == 0 || Schritt.Jobs.ToList().Any(j => j.IstRunningOderWartestellung())));
			Ui.BisRuhig(TimeSpan.FromMilliseconds(600), TimeSpan.FromSeconds(5));
			Texte = ((IVisualTreeElement)Seite).GetVisualTreeDescendants().OfType<Label>().Select(l => l.Text).ToList();
			return Schritt.Jobs.ToList();
		}

		[Fact]
		public void JetztAktualisierenSendetDieFotoDokuUndHoltJedesModul()
		{
			using var Server = new CServerLauf();
			// an appointment in the current month, which the update always fetches
			string Monat = $"Termine/Termine_{DateTime.Now:yyyy_MM}.xml";
			string MonatPfad = Path.Combine(Server.m_Daten, Monat);
			var Termine = File.Exists(MonatPfad) ? XDocument.Load(MonatPfad) : new XDocument(new XElement("TListe"));
			Termine.Root.Add(new XElement("TI", new XElement("TA", "Abnahme Testbau"), new XElement("TT", $"{DateTime.Now:yyyyMMdd}080000"),
				new XElement("TG", Guid.NewGuid().ToString())));
			Termine.Save(MonatPfad);
			string App = Directory.CreateTempSubdirectory("pelberen").FullName;
			DateTime Start = DateTime.Now.AddSeconds(-1);

			// a photo documentation for a customer, as the photo page stores it: uploaded first
			Func<Task> FotoDoku = async () =>
			{
				string Bild = Path.Combine(App, "files", "Riss.png");
				using (var Bitmap = new SkiaSharp.SKBitmap(40, 30))
				using (var Image = SkiaSharp.SKImage.FromBitmap(Bitmap))
				using (var Png = Image.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
					File.WriteAllBytes(Bild, Png.ToArray());
				var Foto = new XmlElement_FotoDoku_SingleItem();
				Foto.m_XmlSingleText.Value = "Riss Nordwand";
				Foto.m_XmlRelAppDataFotoLink.InitFromFullPath(Bild);
				var Eintrag = new XmlElement_FotoDokuItem();
				Eintrag.m_XmlZielInfo.m_XmlName.Value = "Muster GmbH";
				Eintrag.m_XmlZielInfo.m_XmlTyp.Value = "KND";
				Eintrag.m_XmlSingleItemArray.GetList().Add(Foto);
				var Doc = new CFotoDokuDoc();
				Doc.m_FotoDoku.GetList().Add(Eintrag);
				await Doc.OnSaveDocument();
			};

			var Jobs = Aktualisieren(Server, "geheim", App, FotoDoku, out var Texte);

			// URL 2 is not set; the file-name lists only run without the main right
			var Offen = Jobs.Where(j => !j.IstErfolgreich() && !(j is CDatenaktualisierung_VerbindungstestBase_NurUrl2)
				&& j.m_Status != T_DatenaktualisierungStatus.ZugangsRechtFehlt);
			Assert.True(!Offen.Any(), string.Join("\n", Offen.Select(j => j.GetBezeichnung() + ": " + j.GetStatus())));
			Assert.Contains("erfolgreich beendet.", Texte);
			// one document of each type: one batch, and no empty ones
			Assert.Single(Jobs, j => j.GetBezeichnung().StartsWith("Dokument (ANG) Teil"));
			Assert.True(global::ObbeNex.Base.CSuccessResult.Success(CZugangsrecht.IstInitialisiert()));
			Assert.Equal("MEI", CZugangsrecht.Current.ZugangsInformation_BearbeiterInfos.m_Bearbeiter);
			Assert.True(CInfoUeberDatenstand.GetLastSuccessfulConnectionTime() >= Start);
			Assert.True(CInfoUeberDatenstand.Current.m_PropKunden.IsValid_LastSuccessfulTry());

			string Lies(string Datei) => File.ReadAllText(Path.Combine(App, "files", Datei));
			// the customer came back with the uploaded photo among its other files
			Assert.Contains("<IT>FotoDoku_FD-000001_", Lies("Kunden/Kunden.XKND"));
			Assert.Contains("Abnahme Testbau", Lies($"Termine/Termine_{DateTime.Now:yyyy_MM}.XINI"));
			Assert.Contains("Haustür Aluminium, Montage inklusive", Lies("Dok_ANG/ANG-2026-001.XANG"));
			Assert.Contains("Bitte Frau Muster", Lies("InterneMail/InterneMail.XINI"));
			Assert.Contains("Baustelle Ringstraße", Lies("Zeitmgmt/StdZettel.XINI"));
			Assert.Equal(File.ReadAllBytes(Path.Combine(Server.m_Daten, "Prospekte/Fenster/Kunststoff.pdf")),
				File.ReadAllBytes(Path.Combine(App, "files", "Prospekte/Fenster/Kunststoff.PDF")));
		}

		[Fact]
		public void FalschesPasswortZeigtDenFehlerDesServers()
		{
			using var Server = new CServerLauf();
			string App = Directory.CreateTempSubdirectory("pelberen").FullName;

			var Jobs = Aktualisieren(Server, "falsch", App, null, out var Texte);

			Assert.Contains("Login fehlgeschlagen: Benutzer oder Passwort falsch.", Jobs.OfType<CDatenaktualisierung_VerbindungstestBase_NurUrl1>().Single().GetStatus());
			Assert.Contains("Verbindung zum Server fehlgeschlagen.", Texte);
			Assert.False(Directory.Exists(Path.Combine(App, "files", "Kunden")));
		}

		// "Abbrechen" before the step's watchdog has started (a one-shot timer 250 ms after the
		// start): the timer then leaves the cancelled watchdog alone.
		[Fact]
		public void AbbrechenGleichNachDemStartWirftNichtAufDemUiThread()
		{
			using var Server = new CServerLauf();
			var Ausgabe = new StringWriter();
			var Vorher = Console.Out;
			Console.SetOut(Ausgabe);
			try
			{
				Aktualisieren(Server, "geheim", Directory.CreateTempSubdirectory("pelberen").FullName, null, out _, Schritt => Schritt.DoCancelNow());
			}
			finally
			{
				Console.SetOut(Vorher);
			}

			Assert.DoesNotContain("exception on the UI thread", Ausgabe.ToString());
		}
	}
}
