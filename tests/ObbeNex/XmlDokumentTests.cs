/*
 * Exercises the call-list document in three ways: a save to a stream and a load back, a load that
 * fails on a malformed timestamp, and updates from a call log. The call log comes from the nested
 * CAnrufprotokoll, which the update test registers as the shared platform features. That test
 * updates, opens the stored list in a new document, then updates again.
 */
using System.Text;
using System.Xml.Linq;
using MFAnrufliste.Base;
using MFAnrufliste.DocView;
using MFAnrufliste.XMLElement;
using ObbeNex.Base;
using Tests.WebServerBase;
using Xunit;

namespace Tests.ObbeNex
{
	// The XML document framework (XmlLoadAndSave, XmlElementRoot, lists, timestamps) through the
	// call list's document CAnruflisteHandyDoc, the way the app saves, loads and updates it.
	[Collection("AppDaten")]
	public class XmlDokumentTests
	{
		static XmlElementAnrufHandyItem Anruf(int ID, DateTime Zeit, string Rufnummer = "", string Teilnehmer = "", int Dauer = 0, int Typ = 0)
		{
			var Item = new XmlElementAnrufHandyItem();
			Item.m_XmlID.Value = ID;
			Item.m_XmlTimestamp.Value = Zeit;
			Item.m_XmlRufnummer.Value = Rufnummer;
			Item.m_XmlTeilnehmer.Value = Teilnehmer;
			Item.m_XmlDauerInSekunden.Value = Dauer;
			Item.m_XmlCallType.Value = Typ;
			return Item;
		}

		[Fact]
		public void AnruflisteKommtNachSpeichernUndLadenUnveraendertZurueck()
		{
			var Doc = new CAnruflisteHandyDoc();
			// The number's <, & and > characters test XML escaping; the default second item checks
			// that an empty item survives the round trip too.
			Doc.m_Anrufe.GetList().Add(Anruf(7, new DateTime(2024, 3, 15, 14, 30, 5, 678), "+49 (30) <12&34>", "Jürgen Müller", 65, XmlElementAnrufHandyItem.MISSED_TYPE));
			Doc.m_Anrufe.GetList().Add(new XmlElementAnrufHandyItem());
			var Datei = new MemoryStream();
			Assert.True(CSuccessResult.Success(Doc.OnSaveDocumentNow(Datei)));

			Datei.Position = 0;
			XElement Wurzel = XDocument.Load(Datei).Root;
			Assert.Equal("1", (string)Wurzel.Attribute("MainVersion"));
			Assert.Equal(2, Wurzel.Element("DOC").Element("ANRLISTE").Elements("AI").Count());

			Datei.Position = 0;
			var Geladen = new CAnruflisteHandyDoc();
			Assert.True(CSuccessResult.Success(Geladen.ReadFromStream(Datei)));
			Assert.Equal(2, Geladen.m_Anrufe.GetList().Count);
			var A = Geladen.m_Anrufe.GetList()[0];
			Assert.Equal((7, "+49 (30) <12&34>", "Jürgen Müller", 65, XmlElementAnrufHandyItem.MISSED_TYPE),
				(A.m_XmlID.Value, A.m_XmlRufnummer.Value, A.m_XmlTeilnehmer.Value, A.m_XmlDauerInSekunden.Value, A.m_XmlCallType.Value));
			// The timestamp comes back without its 678 ms, so the document keeps whole seconds.
			Assert.Equal(new DateTime(2024, 3, 15, 14, 30, 5), A.m_XmlTimestamp.Value);
		}

		[Fact]
		public void UnlesbarerZeitstempelLaesstDasLadenScheitern()
		{
			// Month 13 in the T element makes the timestamp unreadable; the load must fail and
			// quote the raw value in its message.
			string Xml = "<ROOT MainVersion=\"1\"><DOC><ANRLISTE><AI><ID>1</ID><T>20241315143005</T></AI></ANRLISTE></DOC></ROOT>";
			var Ergebnis = new CAnruflisteHandyDoc().ReadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(Xml)));
			Assert.False(CSuccessResult.Success(Ergebnis));
			Assert.Contains("20241315143005", CSuccessResult.GetFehlermeldung(Ergebnis));
		}

		/// <summary>
		/// The phone's call log as the platform layer hands it to the document, newest first.
		/// </summary>
		sealed class CAnrufprotokoll : ISpecialAnruflisteFeatures
		{
			/// <summary>
			/// One shared instance is registered through CSpecialAnruflisteFeatures.Init. m_Anrufe
			/// is replaced by the test, and m_Abfragen counts each GetHandyAnrufe call.
			/// </summary>
			public static readonly CAnrufprotokoll Instanz = new CAnrufprotokoll();
			public List<(int ID, DateTime Zeit)> m_Anrufe = new List<(int, DateTime)>();
			public int m_Abfragen;

			public Task<CSuccessResult> GetHandyAnrufe(List<XmlElementAnrufHandyItem> Array)
			{
				m_Abfragen++;
				foreach (var (ID, Zeit) in m_Anrufe)
					Array.Add(Anruf(ID, Zeit, "030 555" + ID));
				return Task.FromResult(CSuccessResult.OK());
			}
			public void UpdateWidgets() { }
			public void StarteKundeMitTelNr(string TelNr) { }
			public bool KundensucheMitTelNr(string TelNr, out string KundenNamen, out string Fehlermeldung)
			{
				KundenNamen = "";
				Fehlermeldung = "";
				return false;
			}
			public int GetWidgetCallTypeIcon(int Type) { return 0; }
		}

		[Fact]
		public async Task AbgleichBehaeltHoechstens100AnrufeUndErkenntGespeicherteNachDemNeuladen()
		{
			CAppUmgebung.Einrichten();
			CSpecialAnruflisteFeatures.Init(CAnrufprotokoll.Instanz);
			var Protokoll = CAnrufprotokoll.Instanz;
			// 130 calls one minute apart, with the milliseconds the call log has.
			var Jetzt = new DateTime(2024, 3, 15, 14, 30, 5, 678);
			// ID i lies i minutes before Jetzt, so ID 1 is the newest and the log is ordered
			// newest first.
			Protokoll.m_Anrufe = Enumerable.Range(1, 130).Select(i => (i, Jetzt.AddMinutes(-i))).ToList();
			var Doc = new CAnruflisteHandyDoc();
			// Starts from no stored list; the update writes this file, which Neu opens later.
			Doc.GetFile().DeleteIfExists();
			Assert.True(CSuccessResult.Success(await Doc.UpdateFromCallLog(null, false, false)));
			Assert.Equal(1, Protokoll.m_Abfragen);
			// Of 130 calls the 100 newest are kept, IDs 1 to 100 in that order, from a single read
			// of the log.
			Assert.Equal(Enumerable.Range(1, 100), Doc.m_Anrufe.GetList().Select(a => a.m_XmlID.Value));

			// The app starts again and loads the stored list; the call log now has one newer call.
			Protokoll.m_Anrufe.Insert(0, (131, Jetzt));
			var Neu = new CAnruflisteHandyDoc();
			Assert.True(CSuccessResult.Success(Neu.OnOpenDocumentNow()));
			Assert.True(CSuccessResult.Success(await Neu.UpdateFromCallLog(null, false, false)));
			var IDs = Neu.m_Anrufe.GetList().Select(a => a.m_XmlID.Value).ToList();
			// The 100 stored calls, saved with whole seconds, match their log entries with
			// milliseconds and are not added again. Only ID 131 is new and goes on top, giving
			// 101.
			Assert.Equal(101, IDs.Count);
			Assert.Equal(131, IDs[0]);
		}
	}
}
