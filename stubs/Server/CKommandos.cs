// Stand-in for the maker's data server: the "Xam..." commands the client sends (gaps/server_protocol.md
// §4 and §8), each answer computed from the data folder, uploads written back into it.
using System.Text;
using System.Xml.Linq;

namespace MFServer;

/// <summary>
/// Dispatches one request on its "cmd" field and builds the MFResult reply.
/// </summary>
class CKommandos
{
	CDaten m_Daten;

	public CKommandos(CDaten Daten)
	{
		m_Daten = Daten;
	}

	/// <summary>
	/// A module served by the file-list / file-content pattern: access area, folder in the data
	/// folder, and for month files the list element that holds the items.
	/// </summary>
	record CModul(string Bereich, string Ordner, string MonatsListe = null, string Endung = ".xml");

	static CModul GetModul(string Name, CAnfrage Anfrage)
	{
		switch (Name)
		{
			case "Knd": return new CModul("Kunden", "Kunden");
			case "Pos": return new CModul("Posten", "Posten");
			case "Mat": return new CModul("Material", "Material");
			case "Termin": return new CModul("Termine", "Termine", "TListe");
			case "BstPlaner": return new CModul("BstPlaner", "BstPlaner", "BPA");
			case "Abwesenheiten": return new CModul("Abwesenheiten", "Abwesenheiten", "AA");
			case "Dok": return new CModul("Dokument", "Dok_" + Anfrage.Get("ext").ToUpperInvariant());
			case "PRJ": return new CModul("Projekte", "Dok_PRJ");
			case "MFW": return new CModul("Wartungen", "Dok_MFW");
			case "MFO": return new CModul("Objekte", "Dok_MFO");
			case "Prospekt": return new CModul("ProspektBrowser", "Prospekte", null, ".pdf");
		}
		return null;
	}

	public string Ausfuehren(CAnfrage Anfrage)
	{
		string Cmd = Anfrage.Get("cmd");
		CNutzer Nutzer = m_Daten.PruefeLogin(Anfrage.Get("user"), Anfrage.Get("pwd"));
		try
		{
			if (Cmd == "XamServerDate")
				return ServerDatum(Nutzer);
			if (Nutzer == null)
				return Fehler("Login fehlgeschlagen: Benutzer oder Passwort falsch.");
			switch (Cmd)
			{
				case "XamPermission": return Antwort(new XElement(Nutzer.m_Zugang));
				case "XamMobilKonverterZugang": return MobilKonverterZugang(Nutzer);
				case "XamMobilKonverterZugangDone": return Antwort();
				case "XamFileLink": return DateiLink(Anfrage.Get("doc"));
				case "XamWetter": return Wetter(Anfrage);
				case "XamTerminUpdateAtServer": return TerminUpdate(Nutzer, Anfrage);
				case "XamFeiertage": return MitZeitstempel("Feiertage.xml", Anfrage, "M");
				case "XamIMailUpdateAtServer": return IMailUpdate(Nutzer, Anfrage);
				case "XamIMailGetNew": return IMailGetNew(Nutzer, Anfrage);
				case "XamMFDStd": return Antwort(new XElement(LadePflicht("Stammdaten.xml")));
				case "XamFotoDokuCreate": return FotoDokuCreate(Anfrage);
				case "XamFotoDokuAdd": return FotoDokuAdd(Anfrage);
				case "XamFotoDokuDone": return FotoDokuDone(Anfrage);
				case "XamFileNameListPRJ": return FilenameListe("Dok_PRJ", Anfrage);
				case "XamFileNameListMFW": return FilenameListe("Dok_MFW", Anfrage);
				case "XamFileNameListREP": return FilenameListe("Dok_REP", Anfrage);
				case "XamAnrufliste": return Anrufliste(Nutzer, Anfrage);
				case "XamNutzerListe": return MitZeitstempel("Zeit/Nutzer.xml", Anfrage, null);
				case "XamBstListe": return MitZeitstempel("Zeit/Baustellen.xml", Anfrage, null);
				case "XamMaschListe": return MitZeitstempel("Zeit/Maschinen.xml", Anfrage, null);
				case "XamZeitStammdaten": return MitZeitstempel("Zeit/Stammdaten.xml", Anfrage, null);
				case "XamStdZettelUpdate": return StdZettelUpdate(Nutzer, Anfrage);
				case "XamStdZettelGes": return ZeitUebersicht(Nutzer, Anfrage, "SZGA", true);
				case "XamZeitliste": return ZeitUebersicht(Nutzer, Anfrage, "ZLA", CDaten.HatRecht(Nutzer, "Zeitliste", "ZeitlisteAlle"));
			}
			if (Cmd.StartsWith("XamFileList"))
				return Dateiliste(Nutzer, GetModul(Cmd.Substring(11), Anfrage), Anfrage);
			if (Cmd.StartsWith("XamFile"))
				return DateiInhalt(Nutzer, GetModul(Cmd.Substring(7), Anfrage), Anfrage);
			return Fehler("unbekanntes Kommando: " + Cmd);
		}
		catch (CFehler ex)
		{
			return Fehler(ex.Message);
		}
		catch (Exception ex)
		{
			// e.g. unreadable posted XML or base64: an application error, not a transport one
			Console.WriteLine(ex);
			return Fehler("Fehler am Server: " + ex.Message);
		}
	}

	/// <summary>An error that becomes the Fehler/Desc reply.</summary>
	class CFehler : Exception
	{
		public CFehler(string Text) : base(Text) { }
	}

	// ---- reply helpers ----------------------------------------------------------------------

	static string Antwort(params object[] Inhalt)
	{
		var Root = new XElement("MFResult", new XAttribute("MainVersion", 1), new XElement("Version", 1), Inhalt);
		var Doc = new XDocument(new XDeclaration("1.0", "utf-8", null), Root);
		using var ms = new MemoryStream();
		Doc.Save(ms);
		return Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
	}

	static string Fehler(string Text)
	{
		return Antwort(new XElement("Fehler", new XElement("Desc", Text)));
	}

	static XElement Result(string ID)
	{
		return new XElement("Result", new XElement("ResultData", ID));
	}

	XElement LadePflicht(string RelPfad)
	{
		return m_Daten.Lade(RelPfad) ?? throw new CFehler("Daten fehlen am Server: " + RelPfad);
	}

	static void PruefeRecht(CNutzer Nutzer, string Bereich)
	{
		if (!CDaten.HatRecht(Nutzer, Bereich))
			throw new CFehler("fehlende Berechtigung: " + Bereich);
	}

	/// <summary>
	/// Parses an XML document posted as a form field (the client declares utf-16 in it).
	/// </summary>
	static XElement LeseXmlFeld(CAnfrage Anfrage, string Feld)
	{
		string s = Anfrage.Get(Feld);
		if (string.IsNullOrWhiteSpace(s))
			throw new CFehler("Feld fehlt: " + Feld);
		if (s.StartsWith("<?xml"))
			s = s.Substring(s.IndexOf("?>") + 2);
		return XElement.Parse(s.Trim());
	}

	/// <summary>Child by name, ignoring case (the client writes upper-case names).</summary>
	static XElement El(XElement e, string Name)
	{
		return e?.Elements().FirstOrDefault(x => x.Name.LocalName.Equals(Name, StringComparison.OrdinalIgnoreCase));
	}

	static string Wert(XElement e, string Name)
	{
		return El(e, Name)?.Value ?? "";
	}

	static bool Bool(XElement e, string Name)
	{
		string s = Wert(e, Name);
		return s == "1" || s == "y" || s == "j" || s == "Y" || s == "J";
	}

	static XElement Umbenannt(XElement e, string Name)
	{
		var Neu = new XElement(e);
		Neu.Name = Name;
		return Neu;
	}

	// ---- handshake and rights ---------------------------------------------------------------

	string ServerDatum(CNutzer Nutzer)
	{
		if (Nutzer == null)
			return Antwort(new XElement("SR", new XElement("R", 0), new XElement("F", "Login fehlgeschlagen: Benutzer oder Passwort falsch.")));
		var Server = LadePflicht("Server.xml");
		DateTime Datum = CDaten.LeseZeitstempel((string)Server.Element("Programmdatum")) ?? DateTime.Today;
		return Antwort(new XElement("SR",
			new XElement("DT", Datum.Day), new XElement("DM", Datum.Month), new XElement("DJ", Datum.Year),
			new XElement("X", (string)Server.Element("Schnittstelle") ?? "14"),
			new XElement("R", 1)));
	}

	/// <summary>
	/// MobilKonverter rights: sections IA... with Hauptmenu (and document types) derived from the
	/// user's rights.
	/// </summary>
	string MobilKonverterZugang(CNutzer Nutzer)
	{
		string J(bool b) => b ? "y" : "n";
		var Dok = new XElement("IADokBase", new XElement("Hauptmenu", J(CDaten.HatRecht(Nutzer, "Dokument"))));
		string Typen = CDaten.Recht(Nutzer, "Dokument", "ErlaubteTypen");
		foreach (string Typ in new[] { "KNT", "LV", "ANG", "ALT", "ZUS", "AUF", "LIS", "LIE", "REP", "ABS", "ZWR", "REC", "TXT" })
			Dok.Add(new XElement(Typ, J(Typen.Contains(Typ))));
		var Zugang = new XElement("Zugang", Dok,
			new XElement("IAFotoDoku", new XElement("Hauptmenu", J(CDaten.HatRecht(Nutzer, "Dokument")))));
		foreach (var (Section, Bereich) in new[] { ("Kunden", "Kunden"), ("Material", "Material"), ("Objekte", "Objekte"), ("Posten", "Posten"),
			("Projekte", "Projekte"), ("Prospekte", "ProspektBrowser"), ("Termine", "Termine"), ("Wartungen", "Wartungen") })
			Zugang.Add(new XElement("IA" + Section, new XElement("Hauptmenu", J(CDaten.HatRecht(Nutzer, Bereich)))));
		return Antwort(Zugang);
	}

	// ---- generic files ----------------------------------------------------------------------

	string DateiLink(string Name)
	{
		string p = m_Daten.Pfad("Dateien/" + Name);
		if (string.IsNullOrEmpty(Name) || !m_Daten.IstImOrdner(p, "Dateien") || !File.Exists(p))
			throw new CFehler("Datei nicht gefunden: " + Name);
		var f = new FileInfo(p);
		return Antwort(new XElement("Result",
			new XElement("URL", "dl/Dateien/" + Uri.EscapeDataString(Name)),
			new XElement("LMT", CDaten.Zeitstempel(f.LastWriteTime)),
			new XElement("FL", f.Length)));
	}

	/// <summary>
	/// Raw bytes for a link handed out in Result/URL ("dl/Dateien/..." or "dl/Prospekte/...").
	/// </summary>
	public byte[] RohDatei(string Pfad, CAnfrage Anfrage, out string ContentType)
	{
		ContentType = "application/octet-stream";
		int i = Pfad.IndexOf("/dl/", StringComparison.OrdinalIgnoreCase);
		if (i < 0 || m_Daten.PruefeLogin(Anfrage.Get("user"), Anfrage.Get("pwd")) == null)
			return null;
		string Rel = Pfad.Substring(i + 4).TrimStart('/');
		string p = m_Daten.Pfad(Rel);
		if (!(m_Daten.IstImOrdner(p, "Dateien") || m_Daten.IstImOrdner(p, "Prospekte")) || !File.Exists(p))
			return null;
		if (p.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
			ContentType = "application/pdf";
		return File.ReadAllBytes(p);
	}

	/// <summary>
	/// Weather from Wetter.xml (its children VP and WR), with provider/action as requested.
	/// </summary>
	string Wetter(CAnfrage Anfrage)
	{
		var Wetter = new XElement(LadePflicht("Wetter.xml"));
		var Ergebnis = Wetter.Element("WR");
		if (Ergebnis != null && Anfrage.Get("Provider") != "")
			Ergebnis.SetElementValue("P", Anfrage.Get("Provider"));
		if (Ergebnis != null && Anfrage.Get("Aktion") != "")
			Ergebnis.SetElementValue("A", Anfrage.Get("Aktion"));
		return Antwort(Wetter.Elements());
	}

	// ---- file list / file content pattern ---------------------------------------------------

	static void PruefeModul(CNutzer Nutzer, CModul Modul, CAnfrage Anfrage)
	{
		if (Modul == null)
			throw new CFehler("unbekanntes Kommando: " + Anfrage.Get("cmd"));
		PruefeRecht(Nutzer, Modul.Bereich);
		if (Modul.Bereich == "Dokument" && Anfrage.Get("DokAnhang") != "y"
			&& !CDaten.Recht(Nutzer, "Dokument", "ErlaubteTypen").Contains(Anfrage.Get("ext").ToUpperInvariant()))
			throw new CFehler("fehlende Berechtigung: Dokumenttyp " + Anfrage.Get("ext"));
	}

	string Dateiliste(CNutzer Nutzer, CModul Modul, CAnfrage Anfrage)
	{
		PruefeModul(Nutzer, Modul, Anfrage);
		int.TryParse(Anfrage.Get("HintNurDateienJuengerInTagen"), out int Tage);
		string Ordner = Modul.Ordner + "/" + Anfrage.Get("subdir");
		return Antwort(m_Daten.Dateiliste(Ordner, Modul.Endung, Anfrage.Get("recursive") == "y", Tage, Anfrage.Get("only")));
	}

	string DateiInhalt(CNutzer Nutzer, CModul Modul, CAnfrage Anfrage)
	{
		PruefeModul(Nutzer, Modul, Anfrage);
		// One file: fname; several (month batches): count and fname0 .. fname{count-1}.
		var Namen = new List<string>();
		int.TryParse(Anfrage.Get("count"), out int Anzahl);
		for (int i = 0; i < Anzahl; i++)
			Namen.Add(Anfrage.Get("fname" + i));
		if (Namen.Count == 0)
			Namen.Add(Anfrage.Get("fname"));

		if (Modul.Endung == ".pdf")
		{
			string Rel = Modul.Ordner + "/" + Namen[0] + ".pdf";
			if (!File.Exists(m_Daten.Pfad(Rel)) || !m_Daten.IstImOrdner(m_Daten.Pfad(Rel), "Prospekte"))
				throw new CFehler("Datei nicht gefunden: " + Namen[0]);
			string Url = "dl/" + string.Join("/", Rel.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.EscapeDataString));
			return Antwort(new XElement("Result", new XElement("URL", Url)));
		}

		if (Modul.MonatsListe != null)
		{
			// Month files: the items of every requested month in one list; months without a file
			// are simply empty.
			var Liste = new XElement(Modul.MonatsListe);
			foreach (string Name in Namen)
			{
				var Root = m_Daten.Lade(Modul.Ordner + "/" + Name + ".xml");
				if (Root != null)
					Liste.Add(Root.Elements());
			}
			return Antwort(Liste);
		}

		if (Namen.Count != 1)
			throw new CFehler("nur eine Datei je Anfrage");
		var Inhalt = m_Daten.Lade(Modul.Ordner + "/" + Namen[0] + ".xml") ?? throw new CFehler("Datei nicht gefunden: " + Namen[0]);
		return Antwort(Inhalt);
	}

	/// <summary>
	/// Filename lists for photo targets: the whole list with HasNewFiles=1 when a file is newer
	/// than the posted newest time, else only HasNewFiles=0.
	/// </summary>
	string FilenameListe(string Ordner, CAnfrage Anfrage)
	{
		var Liste = m_Daten.Dateiliste(Ordner, ".xml", false, 0, null);
		DateTime? Stempel = CDaten.LeseZeitstempel(Anfrage.Get("ZeitstempelNeuesteDatei"));
		bool Neu = Liste.Elements().Any(i => CDaten.IstNeuer(CDaten.LeseZeitstempel(i.Element("Zeit").Value).Value, Stempel));
		if (!Neu && Stempel != null)
			return Antwort(new XElement("HasNewFiles", 0));
		return Antwort(Liste, new XElement("HasNewFiles", 1));
	}

	/// <summary>
	/// Data with a posted UTC "Zeitstempel": the file's content and flag 1 when the file changed
	/// since, else flag 0 only. Flag "M" at the root (Feiertage) or FileInfo/SrcIsOlder.
	/// </summary>
	string MitZeitstempel(string RelPfad, CAnfrage Anfrage, string FlagName)
	{
		var Root = LadePflicht(RelPfad);
		DateTime? Stempel = CDaten.LeseZeitstempel(Anfrage.Get("Zeitstempel"));
		bool Neu = CDaten.IstNeuer(File.GetLastWriteTimeUtc(m_Daten.Pfad(RelPfad)), Stempel);
		XElement Flag = FlagName != null
			? new XElement(FlagName, Neu ? 1 : 0)
			: new XElement("FileInfo", new XElement("SrcIsOlder", Neu ? 1 : 0));
		if (!Neu)
			return Antwort(Flag);
		// Zeit/Stammdaten.xml holds several reply elements under a wrapper root.
		object Inhalt = RelPfad == "Zeit/Stammdaten.xml" ? new XElement(Root).Elements() : new XElement(Root);
		return Antwort(Inhalt, Flag);
	}

	// ---- Termine ----------------------------------------------------------------------------

	static string MonatsDatei(XElement Termin)
	{
		DateTime t = CDaten.LeseZeitstempel(Wert(Termin, "TT")) ?? throw new CFehler("Termin ohne Datum (TT)");
		return $"Termine/Termine_{t.Year:D4}_{t.Month:D2}.xml";
	}

	/// <summary>
	/// One queued appointment change: HO only = delete, HN only = create, both = change.
	/// Appointments are matched by their GUID (TG).
	/// </summary>
	string TerminUpdate(CNutzer Nutzer, CAnfrage Anfrage)
	{
		var Item = LeseXmlFeld(Anfrage, "Data");
		bool HO = Bool(Item, "HO"), HN = Bool(Item, "HN");
		var Alt = El(Item, "O");
		var Neu = El(Item, "N");
		string Recht = HO && HN ? "Aendern" : HO ? "Loeschen" : "Neuanlage";
		if (!CDaten.HatRecht(Nutzer, "Termine", Recht))
			return Antwort(new XElement("R", new XElement("S", 0), new XElement("F", "fehlende Berechtigung: Termine " + Recht)));
		if (HO && Alt != null)
		{
			string Guid = Wert(Alt, "TG");
			bool Gefunden = false;
			Directory.CreateDirectory(m_Daten.Pfad("Termine"));
			foreach (string Datei in Directory.GetFiles(m_Daten.Pfad("Termine"), "*.xml"))
			{
				string Rel = "Termine/" + Path.GetFileName(Datei);
				var Liste = m_Daten.Lade(Rel);
				var Treffer = Liste.Elements().Where(t => Wert(t, "TG") == Guid).ToList();
				if (Treffer.Count == 0)
					continue;
				Treffer.ForEach(t => t.Remove());
				m_Daten.Speichere(Rel, Liste);
				Gefunden = true;
			}
			if (!Gefunden && !Bool(Item, "NOERR"))
				return Antwort(new XElement("R", new XElement("S", 0), new XElement("F", "Termin am Server nicht gefunden.")));
		}
		if (HN && Neu != null)
		{
			var Termin = Umbenannt(Neu, "TI");
			if (Wert(Termin, "TG") == "")
				Termin.Add(new XElement("TG", Guid.NewGuid().ToString()));
			string Rel = MonatsDatei(Termin);
			var Liste = m_Daten.Lade(Rel) ?? new XElement("TListe");
			Liste.Add(Termin);
			m_Daten.Speichere(Rel, Liste);
		}
		return Antwort(new XElement("R", new XElement("S", 1)));
	}

	// ---- internal mail ----------------------------------------------------------------------

	const string IMailDatei = "IMail/Mails.xml";

	static bool IstNutzer(CNutzer Nutzer, string Name)
	{
		Name = Name.Trim();
		return Name.Equals(Nutzer.m_Name, StringComparison.OrdinalIgnoreCase) || Name.Equals(Nutzer.m_Login, StringComparison.OrdinalIgnoreCase);
	}

	static XElement GelesenVon(XElement Mail, string Name)
	{
		return Mail.Elements("Gelesen").FirstOrDefault(g => (string)g.Attribute("Von") == Name);
	}

	/// <summary>
	/// One queued mail action: new mail (E/N/P/D/KA), set read (G) or delete (L).
	/// </summary>
	string IMailUpdate(CNutzer Nutzer, CAnfrage Anfrage)
	{
		PruefeRecht(Nutzer, "InterneMail");
		var Item = LeseXmlFeld(Anfrage, "Data");
		var Mails = m_Daten.Lade(IMailDatei) ?? new XElement("Mails");
		string G = Wert(Item, "G"), L = Wert(Item, "L");
		if (G != "" || L != "")
		{
			var Mail = Mails.Elements("Mail").FirstOrDefault(m => (string)m.Element("Guid") == (G != "" ? G : L));
			if (Mail == null)
				return Antwort(new XElement("R", new XElement("S", 0), new XElement("F", "Mail am Server nicht gefunden.")));
			if (G != "" && GelesenVon(Mail, Nutzer.m_Name) == null)
				Mail.Add(new XElement("Gelesen", new XAttribute("Von", Nutzer.m_Name), new XAttribute("Zeit", CDaten.Zeitstempel(DateTime.Now))));
			if (L != "")
				Mail.Add(new XElement("Geloescht", new XAttribute("Von", Nutzer.m_Name)));
		}
		else
		{
			string MailGuid = Guid.NewGuid().ToString();
			// Time stamps stay unique so that "newer than" never skips a mail of the same second.
			DateTime Zeit = DateTime.Now;
			DateTime Letzte = Mails.Elements("Mail").Select(m => CDaten.LeseZeitstempel((string)m.Element("Timestamp")) ?? DateTime.MinValue).DefaultIfEmpty(DateTime.MinValue).Max();
			if (Zeit <= Letzte.AddSeconds(1))
				Zeit = Letzte.AddSeconds(1);
			var Mail = new XElement("Mail",
				new XElement("Guid", MailGuid),
				new XElement("Sender", Nutzer.m_Name),
				new XElement("Empfaenger", El(Item, "E")?.Elements().Select(e => new XElement("N", e.Value))),
				new XElement("Nachricht", Wert(Item, "N")),
				new XElement("Timestamp", CDaten.Zeitstempel(Zeit)),
				new XElement("DocListe", El(Item, "D")?.Elements().Select(e => new XElement("Name", e.Value))),
				new XElement("SonstDatei", SpeichereFotos(El(Item, "P"), Anfrage, "IMail_" + MailGuid.Substring(0, 8))));
			if (El(Item, "KA") != null)
				Mail.Add(Umbenannt(El(Item, "KA"), "KA"));
			Mails.Add(Mail);
		}
		m_Daten.Speichere(IMailDatei, Mails);
		return Antwort(new XElement("R", new XElement("S", 1)));
	}

	/// <summary>
	/// Photos of a new mail into Dateien/: ":n:" is the n-th binary part, "ext:jpg;base64" inline.
	/// Returns the Name elements of the stored files.
	/// </summary>
	List<XElement> SpeichereFotos(XElement Fotoliste, CAnfrage Anfrage, string Praefix)
	{
		var Namen = new List<XElement>();
		if (Fotoliste == null)
			return Namen;
		int Nr = 0;
		foreach (var e in Fotoliste.Elements())
		{
			string s = e.Value;
			byte[] Daten = null;
			string Endung = "jpg";
			if (s.Length > 2 && s.StartsWith(":") && s.EndsWith(":") && int.TryParse(s.Trim(':'), out int Index) && Index < Anfrage.m_Binaer.Count)
			{
				Daten = Anfrage.m_Binaer[Index].Daten;
				string ext = Path.GetExtension(Anfrage.m_Binaer[Index].DateiName ?? "").TrimStart('.');
				if (ext != "")
					Endung = ext;
			}
			else if (s.StartsWith("ext:") && s.Contains(';'))
			{
				Endung = s.Substring(4, s.IndexOf(';') - 4).TrimStart('.');
				Daten = Convert.FromBase64String(s.Substring(s.IndexOf(';') + 1));
			}
			if (Daten == null)
				continue;
			string Name = $"{Praefix}_{Nr++}.{Endung}";
			Directory.CreateDirectory(m_Daten.Pfad("Dateien"));
			File.WriteAllBytes(m_Daten.Pfad("Dateien/" + Name), Daten);
			Namen.Add(new XElement("Name", Name));
		}
		return Namen;
	}

	/// <summary>
	/// Mails of this user newer than "timestamp" (received: Sender set; sent: Sender empty), plus
	/// read marks for the posted unread GUIDs.
	/// </summary>
	string IMailGetNew(CNutzer Nutzer, CAnfrage Anfrage)
	{
		PruefeRecht(Nutzer, "InterneMail");
		var Mails = m_Daten.Lade(IMailDatei) ?? new XElement("Mails");
		DateTime? Stempel = CDaten.LeseZeitstempel(Anfrage.Get("timestamp"));
		var Liste = new XElement("IMails");
		foreach (var Mail in Mails.Elements("Mail"))
		{
			if (Mail.Elements("Geloescht").Any(g => (string)g.Attribute("Von") == Nutzer.m_Name))
				continue;
			DateTime Zeit = CDaten.LeseZeitstempel((string)Mail.Element("Timestamp")) ?? DateTime.MinValue;
			if (Stempel != null && Zeit <= Stempel.Value)
				continue;
			var Empfaenger = Mail.Element("Empfaenger").Elements("N").Select(n => n.Value).ToList();
			bool Empfangen = Empfaenger.Any(n => IstNutzer(Nutzer, n));
			bool Gesendet = IstNutzer(Nutzer, (string)Mail.Element("Sender"));
			if (!Empfangen && !Gesendet)
				continue;
			var Item = new XElement("IMailItem");
			if (Empfangen)
			{
				Item.Add(new XElement("Sender", (string)Mail.Element("Sender")), new XElement("Empfaenger", Nutzer.m_Name));
				if (GelesenVon(Mail, Nutzer.m_Name) != null)
					Item.Add(new XElement("Gelesen", 1));
			}
			else
			{
				Item.Add(new XElement("Empfaenger", string.Join(", ", Empfaenger)), new XElement("Gelesen", 1));
				var Erste = Mail.Elements("Gelesen").Select(g => (string)g.Attribute("Zeit")).OrderBy(z => z).FirstOrDefault();
				if (Erste != null)
					Item.Add(new XElement("RückGelesen", Erste));
			}
			Item.Add(new XElement("Nachricht", (string)Mail.Element("Nachricht")));
			if (Mail.Element("DocListe").HasElements)
				Item.Add(new XElement(Mail.Element("DocListe")));
			if (Mail.Element("SonstDatei").HasElements)
				Item.Add(new XElement(Mail.Element("SonstDatei")));
			Item.Add(new XElement("Timestamp", (string)Mail.Element("Timestamp")), new XElement("Guid", (string)Mail.Element("Guid")));
			if (Mail.Element("KA") != null)
				Item.Add(new XElement(Mail.Element("KA")));
			Liste.Add(Item);
		}

		XElement MailZu(string Guid) => Mails.Elements("Mail").FirstOrDefault(m => (string)m.Element("Guid") == Guid);
		var EuG = new XElement("EuG");
		foreach (string Guid in Anfrage.GetListe("EmpfangenUndUngelesen"))
			if (MailZu(Guid) is XElement m && GelesenVon(m, Nutzer.m_Name) != null)
				EuG.Add(new XElement("Guid", Guid));
		var GuG = new XElement("GuG");
		var ZA = new XElement("ZA");
		foreach (string Guid in Anfrage.GetListe("GesendetUndUngelesen"))
		{
			var Erste = MailZu(Guid)?.Elements("Gelesen").Select(g => (string)g.Attribute("Zeit")).OrderBy(z => z).FirstOrDefault();
			if (Erste == null)
				continue;
			GuG.Add(new XElement("Guid", Guid));
			ZA.Add(new XElement("Timestamp", Erste));
		}
		return Antwort(Liste, EuG, GuG, ZA);
	}

	// ---- office call list -------------------------------------------------------------------

	string Anrufliste(CNutzer Nutzer, CAnfrage Anfrage)
	{
		PruefeRecht(Nutzer, "Anrufmonitor");
		var Root = LadePflicht("Anrufliste.xml");
		DateTime? Stempel = CDaten.LeseZeitstempel(Anfrage.Get("timestamp"));
		var Liste = new XElement("AnrListe", Root.Elements().Where(a =>
			Stempel == null || (CDaten.LeseZeitstempel(Wert(a, "T")) ?? DateTime.MinValue) > Stempel.Value));
		return Antwort(Liste);
	}

	// ---- time sheets ------------------------------------------------------------------------

	static string StdZettelDatei(CNutzer Nutzer) => "StdZettel/" + Nutzer.m_Login + ".xml";

	static bool GleicherEintrag(XElement a, XElement b)
	{
		return Wert(a, "TS") == Wert(b, "TS") && Wert(a, "B") == Wert(b, "B") && Wert(a, "L") == Wert(b, "L")
			&& CDaten.LeseZahl(Wert(a, "Z")) == CDaten.LeseZahl(Wert(b, "Z"));
	}

	/// <summary>
	/// New and changed sheet entries of this user, then the user's whole sheet list when anything
	/// was posted or the file changed since ZeitstempelNeuesteDatei.
	/// </summary>
	string StdZettelUpdate(CNutzer Nutzer, CAnfrage Anfrage)
	{
		PruefeRecht(Nutzer, "StdZettel");
		string Rel = StdZettelDatei(Nutzer);
		var Liste = m_Daten.Lade(Rel) ?? new XElement("SZA");
		bool Gepostet = false;
		if (Anfrage.Get("NewItems") != "")
		{
			foreach (var e in LeseXmlFeld(Anfrage, "NewItems").Elements())
			{
				var Eintrag = Umbenannt(e, "IT");
				El(Eintrag, "IS")?.Remove();
				Liste.Add(Eintrag);
			}
			Gepostet = true;
		}
		XElement UpdErr = null;
		if (Anfrage.Get("ChangeItems") != "")
		{
			UpdErr = new XElement("UpdErr");
			foreach (var Upd in LeseXmlFeld(Anfrage, "ChangeItems").Elements())
			{
				string Ergebnis = "ok";
				XElement Alt = Bool(Upd, "HO") ? El(Upd, "O") : null;
				XElement Neu = Bool(Upd, "HN") ? El(Upd, "N") : null;
				XElement Vorhanden = Alt == null ? null : Liste.Elements().FirstOrDefault(i => GleicherEintrag(i, Alt));
				if (Alt != null && Vorhanden == null)
					Ergebnis = "Eintrag am Server nicht gefunden.";
				else
				{
					if (Neu != null)
					{
						var Eintrag = Umbenannt(Neu, "IT");
						El(Eintrag, "IS")?.Remove();
						if (Vorhanden != null)
							Vorhanden.AddBeforeSelf(Eintrag);
						else
							Liste.Add(Eintrag);
					}
					Vorhanden?.Remove();
				}
				UpdErr.Add(new XElement("IT", Ergebnis));
			}
			Gepostet = true;
		}
		if (Gepostet)
			m_Daten.Speichere(Rel, Liste);
		DateTime? Stempel = CDaten.LeseZeitstempel(Anfrage.Get("ZeitstempelNeuesteDatei"));
		bool Modified = Gepostet || !File.Exists(m_Daten.Pfad(Rel)) || CDaten.IstNeuer(m_Daten.Zeit(Rel), Stempel);
		var Inhalt = new List<object>();
		if (Modified)
			Inhalt.Add(Liste);
		Inhalt.Add(new XElement("ZeitlisteModified", Modified ? 1 : 0));
		if (UpdErr != null)
			Inhalt.Add(UpdErr);
		return Antwort(Inhalt.ToArray());
	}

	/// <summary>
	/// Time list (ZLA, this user or all) and sheet overview (SZGA, all users) computed from the
	/// stored sheets: one item per employee, site name turned into the site ID of Zeit/Baustellen.xml,
	/// the sheet's gross hours Z turned into net hours beside the break P.
	/// </summary>
	string ZeitUebersicht(CNutzer Nutzer, CAnfrage Anfrage, string ListenName, bool Alle)
	{
		PruefeRecht(Nutzer, ListenName == "ZLA" ? "Zeitliste" : "StdZettelGesAnz");
		var Baustellen = m_Daten.Lade("Zeit/Baustellen.xml")?.Elements().ToList() ?? new List<XElement>();
		var Dateien = new List<string>();
		if (Directory.Exists(m_Daten.Pfad("StdZettel")))
			Dateien.AddRange(Directory.GetFiles(m_Daten.Pfad("StdZettel"), "*.xml"));
		if (!Alle)
			Dateien = Dateien.Where(d => Path.GetFileNameWithoutExtension(d).Equals(Nutzer.m_Login, StringComparison.OrdinalIgnoreCase)).ToList();

		DateTime? Stempel = CDaten.LeseZeitstempel(Anfrage.Get("ZeitstempelNeuesteDatei"));
		bool Modified = Stempel == null || Dateien.Any(d => CDaten.IstNeuer(File.GetLastWriteTime(d), Stempel));
		if (!Modified)
			return Antwort(new XElement("ZeitlisteModified", 0));

		var Liste = new XElement(ListenName);
		foreach (string Datei in Dateien)
		{
			foreach (var Eintrag in XDocument.Load(Datei).Root.Elements())
			{
				string Bst = Wert(Eintrag, "B");
				string BstID = Baustellen.Where(b => Wert(b, "N") == Bst).Select(b => Wert(b, "ID")).FirstOrDefault();
				// one item per worker (M) and per employee (A) of the sheet entry
				var Personen = new[] { "M", "A" }.SelectMany(Art => El(Eintrag, Art)?.Elements().Select(m => (Art, m.Value)) ?? Enumerable.Empty<(string, string)>()).ToList();
				if (Personen.Count == 0)
					Personen.Add((null, null));
				foreach (var (Art, ID) in Personen)
				{
					var Item = new XElement("IT", Eintrag.Elements().Where(c =>
						!new[] { "B", "M", "A", "IS" }.Contains(c.Name.LocalName.ToUpperInvariant())).Select(c => new XElement(c)));
					// the sheet holds the gross hours, the list the net ones (the app adds the break P)
					if (El(Item, "Z") != null)
						El(Item, "Z").Value = (CDaten.LeseZahl(Wert(Item, "Z")) - CDaten.LeseZahl(Wert(Item, "P"))).ToString(System.Globalization.CultureInfo.InvariantCulture);
					if (BstID != null)
						Item.Add(new XElement("B", BstID));
					if (Art != null)
						Item.Add(new XElement(Art, ID));
					Liste.Add(Item);
				}
			}
		}
		return Antwort(Liste, new XElement("ZeitlisteModified", 1));
	}

	// ---- photo documentation ----------------------------------------------------------------

	string FotoDokuOrdner(CAnfrage Anfrage)
	{
		string ID = Anfrage.Get("ID");
		if (ID == "" || ID.Contains('/') || ID.Contains('\\') || ID.Contains("..") || !Directory.Exists(m_Daten.Pfad("FotoDoku/" + ID)))
			throw new CFehler("FotoDoku nicht gefunden: " + ID);
		return "FotoDoku/" + ID;
	}

	string FotoDokuCreate(CAnfrage Anfrage)
	{
		var Ziel = LeseXmlFeld(Anfrage, "Ziel");
		Directory.CreateDirectory(m_Daten.Pfad("FotoDoku"));
		int Nr = Directory.GetDirectories(m_Daten.Pfad("FotoDoku")).Length + 1;
		string ID = $"FD-{Nr:D6}";
		m_Daten.Speichere($"FotoDoku/{ID}/Ziel.xml", Umbenannt(Ziel, "ZIT"));
		m_Daten.Speichere($"FotoDoku/{ID}/Doku.xml", new XElement("Doku"));
		return Antwort(Result(ID));
	}

	/// <summary>
	/// One group of items, each a SIT element directly in the posted IT; photo (D/DT) and sound
	/// (S/ST) base64 go to files, the item keeps the file name instead.
	/// </summary>
	string FotoDokuAdd(CAnfrage Anfrage)
	{
		string Ordner = FotoDokuOrdner(Anfrage);
		var Gruppe = LeseXmlFeld(Anfrage, "Doku");
		var Doku = m_Daten.Lade(Ordner + "/Doku.xml");
		foreach (var Item in Gruppe.Elements().Where(e => e.Name.LocalName.Equals("SIT", StringComparison.OrdinalIgnoreCase)))
		{
			var Eintrag = Umbenannt(Item, "IT");
			foreach (var (Daten, Typ) in new[] { ("D", "DT"), ("S", "ST") })
			{
				var e = El(Eintrag, Daten);
				if (e == null || e.Value == "")
					continue;
				int Nr = Directory.GetFiles(m_Daten.Pfad(Ordner)).Length;
				string Name = $"{Nr}.{(Wert(Eintrag, Typ) == "" ? "bin" : Wert(Eintrag, Typ).TrimStart('.'))}";
				File.WriteAllBytes(m_Daten.Pfad(Ordner + "/" + Name), Convert.FromBase64String(e.Value));
				e.Value = Name;
			}
			Doku.Add(Eintrag);
		}
		m_Daten.Speichere(Ordner + "/Doku.xml", Doku);
		return Antwort(Result(Anfrage.Get("ID")));
	}

	/// <summary>
	/// Closes the documentation; for a customer target (KND) the photos become "sonstige
	/// Dateien" of that customer (Dateien/ plus its SDA list), so the next download shows them.
	/// </summary>
	string FotoDokuDone(CAnfrage Anfrage)
	{
		string Ordner = FotoDokuOrdner(Anfrage);
		string ID = Anfrage.Get("ID");
		var Ziel = m_Daten.Lade(Ordner + "/Ziel.xml");
		var Doku = m_Daten.Lade(Ordner + "/Doku.xml");
		Doku.SetAttributeValue("Fertig", CDaten.Zeitstempel(DateTime.Now));
		m_Daten.Speichere(Ordner + "/Doku.xml", Doku);
		if (Wert(Ziel, "T") == "KND")
		{
			var Namen = new List<string>();
			foreach (var Item in Doku.Elements())
			{
				string Datei = Wert(Item, "D");
				if (Datei == "")
					continue;
				string Name = $"FotoDoku_{ID}_{Datei}";
				Directory.CreateDirectory(m_Daten.Pfad("Dateien"));
				File.Copy(m_Daten.Pfad(Ordner + "/" + Datei), m_Daten.Pfad("Dateien/" + Name), true);
				Namen.Add(Name);
			}
			if (Namen.Count > 0 && Directory.Exists(m_Daten.Pfad("Kunden")))
			{
				foreach (string Datei in Directory.GetFiles(m_Daten.Pfad("Kunden"), "*.xml"))
				{
					string Rel = "Kunden/" + Path.GetFileName(Datei);
					var Doc = m_Daten.Lade(Rel);
					var Kunde = El(Doc, "KA")?.Elements().FirstOrDefault(k => Wert(k, "KN") == Wert(Ziel, "N"));
					if (Kunde == null)
						continue;
					var SDA = El(Kunde, "SDA");
					if (SDA == null)
						Kunde.Add(SDA = new XElement("SDA"));
					foreach (string Name in Namen)
						SDA.Add(new XElement("IT", Name));
					m_Daten.Speichere(Rel, Doc);
				}
			}
		}
		return Antwort(Result(ID));
	}
}
