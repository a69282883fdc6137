/*
 * Drives the web-server download tasks against a CMitschnittServer. Each test stores login fields
 * in the shared app data folder, lets a task post its request, checks the exact bytes the server
 * recorded, and then parses the canned reply from the temp file. The tests run in the AppDaten
 * collection because they write CZugangsdaten.Current, CZugangsrecht.Current and the stored
 * interface version, all of which are process-wide.
 */
using System.Text;
using System.Xml.Linq;
using ObbeNex.Base;
using PelbeRen.InterneMail.DownloadTask;
using PelbeRen.InterneMail.XMLElement;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;
using Xunit;

namespace Tests.WebServerBase
{
	// A data update sends one POST per job (CDownloadTaskWebServer* -> CHttpPostDataEntityArray ->
	// CDownloadImmediate) and reads the reply from the temp file into its CWebServerDataXml* class.
	[Collection("AppDaten")]
	public class ServerAnfrageTests
	{
		/// <summary>
		/// Wraps a reply fragment in the MFResult envelope the loaders expect, so each test only
		/// writes its payload elements.
		/// </summary>
		static string Antwort(string Inhalt)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><MFResult MainVersion=\"1\"><Version>1</Version>" + Inhalt + "</MFResult>";
		}

		/// <summary>
		/// Einrichten must run first so the data folder exists before the login is stored in the
		/// process-wide CZugangsdaten.Current.
		/// </summary>
		static void Anmeldung(string Login, string Passwort)
		{
			CAppUmgebung.Einrichten();
			CZugangsdaten.Current.m_Login = Login;
			CZugangsdaten.Current.m_Password = Passwort;
		}

		[Fact]
		public async Task RechteabrufSendetDieAnmeldungUndUebernimmtDieRechteDerAntwort()
		{
			// The umlaut, ampersand, equals sign and space exercise the form encoding: the umlaut
			// becomes its UTF-8 bytes %C3%BC, and the space becomes %20 rather than a plus sign.
			Anmeldung("Müller", "a&b=c d");
			using var Server = new CMitschnittServer(Antwort(
				"<Zugang><Dokument><MainZugang>y</MainZugang><ErlaubteTypen>KNT,REP</ErlaubteTypen></Dokument>" +
				"<Kunden><MainZugang>y</MainZugang><Aendern>y</Aendern></Kunden>" +
				"<BearbeiterInfos><Nutzer>Meier</Nutzer><Bearbeiter>MEI</Bearbeiter></BearbeiterInfos></Zugang>"));
			using var Auftrag = new CDownloadTaskWebServer_Zugangsrecht();
			Assert.True(await Auftrag.DoDownloadToTempFileAsync(CDownloadTaskWebServer.GetUrl(Server.m_BasisUrl), "", null), Auftrag.m_LetzteFehlermeldung);
			var (Pfad, Inhalt) = Assert.Single(Server.m_Anfragen);
			Assert.Equal("/mf/MobilSchnittstelle.html", Pfad);
			// The fields go form-encoded in a fixed order: cmd, user, pwd, then version.
			Assert.Equal("cmd=XamPermission&user=M%C3%BCller&pwd=a%26b%3Dc%20d&version=1", Encoding.UTF8.GetString(Inhalt));

			var Ergebnis = await Auftrag.LoadFromTempFileAsync();
			Assert.True(CSuccessResult.Success(Ergebnis), CSuccessResult.GetFehlermeldung(Ergebnis));
			// As CDatenaktualisierung_Zugangsrecht.OnDataLoaded: the reply replaces the stored rights,
			// so a right the reply leaves out falls back to its default.
			var Rechte = CZugangsrecht.Current;
			// Setting a right that the reply leaves out shows that InitFrom resets it instead of
			// merging, and the last assert expects it to be false again.
			Rechte.ZugangsInformation_Termine.m_MainZugang = true;
			Rechte.InitFrom(Auftrag.m_XmlZugangsrecht.m_XmlZugangsrecht.m_Zugangsrecht);
			// REP in ErlaubteTypen is expected to grant the repair document right, while AUF,
			// which is absent from the list, is refused.
			Assert.True(Rechte.ZugangsInformation_Dokument.m_HabeZugangReparatur);
			Assert.False(Rechte.ZugangsInformation_Dokument.HabeZugangTyp("AUF"));
			// Aendern=y grants change access, while the delete right, which the reply does not
			// mention, stays false.
			Assert.True(Rechte.ZugangsInformation_StammdatenKunden.m_HabeAendernZugang);
			Assert.False(Rechte.ZugangsInformation_StammdatenKunden.m_HabeLoeschenZugang);
			Assert.Equal("Meier", Rechte.ZugangsInformation_BearbeiterInfos.m_Nutzer);
			Assert.False(Rechte.ZugangsInformation_Termine.m_MainZugang);
		}

		[Fact]
		public async Task FehlerDerAntwortOderEineFremdeSeiteLassenDasLadenScheitern()
		{
			Anmeldung("meier", "geheim");
			using var Server = new CMitschnittServer(
				Antwort("<Fehler><Desc>Anmeldung fehlgeschlagen</Desc></Fehler>"),
				"<html><body>Wartungsarbeiten</body></html>");
			// The server answers the two passes in order: first an MFResult whose Fehler/Desc text
			// must appear in the error, then an HTML page whose error text must contain
			// Wurzelelement.
			foreach (string Erwartet in new[] { "Anmeldung fehlgeschlagen", "Wurzelelement" })
			{
				using var Auftrag = new CDownloadTaskWebServer_Zugangsrecht();
				// The download itself succeeds in both passes; only the load step reports the
				// failure.
				Assert.True(await Auftrag.DoDownloadToTempFileAsync(CDownloadTaskWebServer.GetUrl(Server.m_BasisUrl), "", null), Auftrag.m_LetzteFehlermeldung);
				var Ergebnis = await Auftrag.LoadFromTempFileAsync();
				Assert.False(CSuccessResult.Success(Ergebnis));
				Assert.Contains(Erwartet, CSuccessResult.GetFehlermeldung(Ergebnis));
			}
		}

		[Fact]
		public void DateiabrufSendetDieDateinamenNachDenAnmeldefeldern()
		{
			Anmeldung("meier", "geheim");
			using var Auftrag = new CDownloadTaskWebServer_DateiContent("XamFileKnd", new List<string> { "Kunden", "Altkunden" }, null);
			string Fehlermeldung = "";
			// Builds the POST data without sending it, so the query string can be checked
			// directly.
			using var PostDaten = Auftrag.GetHttpPostDataEntityArray(ref Fehlermeldung);
			// A plain file-name request uses form encoding, not the binary MF data format.
			Assert.False(PostDaten.IsSendMFDataFormat());
			// After count=2, the file names follow as fname0 and fname1 in list order, and
			// DokAnhang=n comes last.
			Assert.Equal("cmd=XamFileKnd&user=meier&pwd=geheim&version=1&count=2&fname0=Kunden&fname1=Altkunden&DokAnhang=n", PostDaten.getQuery());
		}

		[Fact]
		public async Task MailMitFotoGehtImMFDatenformatMitDemFotoAlsStrom()
		{
			Anmeldung("meier", "geheim");
			// The connection test stored interface version 14: photos go as binary streams.
			CServerSchnittstelleDaten.SetData(14, new T_Datum(1, 12, 2025));
			string Foto = Path.Combine(Directory.CreateTempSubdirectory().FullName, "dach.jpg");
			// 100000 bytes of a repeating pattern, so a truncated or shifted stream fails the byte
			// comparison further down.
			byte[] FotoBytes = Enumerable.Range(0, 100000).Select(i => (byte)(i * 7)).ToArray();
			File.WriteAllBytes(Foto, FotoBytes);
			var Mail = new XmlElement_IMailUpdateAtServer();
			Mail.m_XmlEmpfaenger.GetList().Add("MEI");
			Mail.m_XmlNachricht.Value = "Foto vom Dach";
			Mail.m_XmlFotoliste.GetList().Add(":0:");
			Mail.m_XmlExternalFotoFilenameListe.GetList().Add(Foto);

			using var Server = new CMitschnittServer(Antwort("<R><S>1</S></R>"));
			using var Auftrag = new CDownloadTaskWebServer_IMailUpdateAtServer(Mail);
			Assert.True(await Auftrag.DoDownloadToTempFileAsync(CDownloadTaskWebServer.GetUrl(Server.m_BasisUrl), "", null), Auftrag.m_LetzteFehlermeldung);
			var (Pfad, Inhalt) = Assert.Single(Server.m_Anfragen);
			// With a photo attached, the task switches to the MF data format and posts to the path
			// with the .MFDataFormat suffix.
			Assert.Equal("/mf/MobilSchnittstelle.html.MFDataFormat", Pfad);

			using var Leser = new BinaryReader(new MemoryStream(Inhalt));
			// Each string in the stream is an Int32 byte count followed by that many UTF-8 bytes,
			// read little-endian by BinaryReader.
			string Text() => Encoding.UTF8.GetString(Leser.ReadBytes(Leser.ReadInt32()));
			// The stream starts with a fixed Int32 marker, followed by the field count and the
			// name/value pairs.
			Assert.Equal(1133076883, Leser.ReadInt32());
			var Felder = Enumerable.Range(0, Leser.ReadInt32()).Select(_ => (Name: Text(), Wert: Text())).ToList();
			Assert.Equal(new[] { "cmd", "user", "pwd", "version", "Data" }, Felder.Select(f => f.Name));
			Assert.Equal(new[] { "XamIMailUpdateAtServer", "meier", "geheim", "1" }, Felder.Take(4).Select(f => f.Wert));
			var Data = XDocument.Parse(Felder[4].Wert).Root;
			Assert.Equal(":0:", (string)Data.Element("P").Element("IT"));
			// The photo reference stays in the Data XML under P/IT, and no R element is sent.
			Assert.Null(Data.Element("R"));
			// After the fields come a file count and then, for each file, its bare name, an Int64
			// length and the raw bytes; the Position check proves nothing follows.
			Assert.Equal(1, Leser.ReadInt32());
			Assert.Equal("dach.jpg", Text());
			Assert.Equal(FotoBytes.LongLength, Leser.ReadInt64());
			Assert.Equal(FotoBytes, Leser.ReadBytes(FotoBytes.Length));
			Assert.Equal(Inhalt.Length, Leser.BaseStream.Position);

			var Ergebnis = await Auftrag.LoadFromTempFileAsync();
			Assert.True(CSuccessResult.Success(Ergebnis), CSuccessResult.GetFehlermeldung(Ergebnis));
			Assert.True(Auftrag.m_XmlData.m_Result.m_XmlSuccess.Value);
		}

		[Fact]
		public async Task DateilisteMitUnterordnerUndZeitstempelnWirdGelesen()
		{
			Anmeldung("meier", "geheim");
			using var Server = new CMitschnittServer(Antwort(
				"<Dateiliste>" +
				"<Item><FName>Kunden.XKND</FName><Groesse>2048</Groesse><Zeit>20240315143005</Zeit></Item>" +
				"<Item><FName>Fotos</FName><Dir>1</Dir>" +
				"<Item><FName>a.jpg</FName><Zeit>20240101080000</Zeit></Item><Item><FName>b.jpg</FName></Item>" +
				"</Item></Dateiliste>"));
			using var Auftrag = new CDownloadTaskWebServer_Dateiliste("XamFileListKnd", null);
			Assert.True(await Auftrag.DoDownloadToTempFileAsync(CDownloadTaskWebServer.GetUrl(Server.m_BasisUrl), "", null), Auftrag.m_LetzteFehlermeldung);
			var Ergebnis = await Auftrag.LoadFromTempFileAsync();
			Assert.True(CSuccessResult.Success(Ergebnis), CSuccessResult.GetFehlermeldung(Ergebnis));

			var Liste = Auftrag.m_XmlDateiliste.m_XmlDateiliste.GetList();
			// Only the two top-level items are listed; the items nested inside Fotos stay out of
			// this list.
			Assert.Equal(new[] { "Kunden.XKND", "Fotos" }, Liste.Select(d => d.m_XmlFName.Value));
			Assert.Equal(2048, Liste[0].m_XmlGroesse.Value);
			// Zeit is read as a yyyyMMddHHmmss stamp into a DateTime.
			Assert.Equal(new DateTime(2024, 3, 15, 14, 30, 5), Liste[0].m_XmlZeitstempel.Value);
			// A server file one second newer than the local copy counts as newer.
			Assert.True(Liste[0].IstAelter(new DateTime(2024, 3, 15, 14, 30, 4)));
			// Dir=1 marks a folder whose nested Item elements go into m_SubDirArray, and b.jpg
			// still parses even though it has no Zeit.
			Assert.True(Liste[1].m_XmlIsDirectory.Value);
			Assert.Equal(new[] { "a.jpg", "b.jpg" }, Liste[1].m_SubDirArray.GetList().Select(d => d.m_XmlFName.Value));
			Assert.Equal(new DateTime(2024, 1, 1, 8, 0, 0), Liste[1].m_SubDirArray.GetList()[0].m_XmlZeitstempel.Value);
		}
	}
}
