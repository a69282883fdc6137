// Stand-in for the maker's data server: access to its data folder (users with rights, module
// files, uploads) and the text formats of the client (time stamps yyyyMMddHHmmss in local time).
using System.Globalization;
using System.Xml.Linq;

namespace MFServer;

/// <summary>
/// One user entry of Nutzer.xml: login, password, display name, employee ID and rights.
/// </summary>
class CNutzer
{
	public string m_Login;
	public string m_Passwort;
	public string m_Name;
	public int m_ID;
	public XElement m_Zugang;
}

/// <summary>
/// The data folder. Paths are relative to it; every XML file's root element is the payload the
/// client expects, so replies are built by copying it.
/// </summary>
class CDaten
{
	public string m_Ordner;

	public CDaten(string Ordner)
	{
		m_Ordner = Path.GetFullPath(Ordner);
	}

	public string Pfad(string RelPfad)
	{
		return Path.Combine(m_Ordner, RelPfad.Replace('\\', '/').TrimStart('/'));
	}

	/// <summary>
	/// True if the path stays inside the given sub-folder of the data folder (no "..").
	/// </summary>
	public bool IstImOrdner(string VollerPfad, string RelOrdner)
	{
		return Path.GetFullPath(VollerPfad).StartsWith(Path.GetFullPath(Pfad(RelOrdner)) + Path.DirectorySeparatorChar);
	}

	public XElement Lade(string RelPfad)
	{
		string p = Pfad(RelPfad);
		if (!File.Exists(p))
			return null;
		return XDocument.Load(p).Root;
	}

	public void Speichere(string RelPfad, XElement Root)
	{
		string p = Pfad(RelPfad);
		Directory.CreateDirectory(Path.GetDirectoryName(p));
		new XDocument(new XDeclaration("1.0", "utf-8", null), Root).Save(p);
	}

	public DateTime Zeit(string RelPfad)
	{
		return File.GetLastWriteTime(Pfad(RelPfad));
	}

	// ---- time stamps ------------------------------------------------------------------------

	public static string Zeitstempel(DateTime t)
	{
		return t.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Reads yyyyMMddHHmmss (also yyyyMMdd or ISO 8601); empty or unreadable gives null.
	/// </summary>
	public static DateTime? LeseZeitstempel(string s)
	{
		s = (s ?? "").Trim();
		if (s.Length == 0)
			return null;
		if (DateTime.TryParseExact(s, new[] { "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t))
			return t;
		if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
			return t;
		return null;
	}

	/// <summary>
	/// True if the file changed after the posted stamp (whole seconds; no stamp counts as changed).
	/// </summary>
	public static bool IstNeuer(DateTime Datei, DateTime? Stempel)
	{
		if (Stempel == null)
			return true;
		return Datei.AddTicks(-(Datei.Ticks % TimeSpan.TicksPerSecond)) > Stempel.Value;
	}

	/// <summary>
	/// Reads a number written with "." or "," as decimal separator (the client writes "8,000000").
	/// </summary>
	public static double LeseZahl(string s)
	{
		double.TryParse((s ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
		return d;
	}

	// ---- users and rights -------------------------------------------------------------------

	public List<CNutzer> LadeNutzer()
	{
		var Liste = new List<CNutzer>();
		var Root = Lade("Nutzer.xml");
		if (Root == null)
			return Liste;
		foreach (var n in Root.Elements("Nutzer"))
		{
			int.TryParse((string)n.Element("ID"), out int ID);
			Liste.Add(new CNutzer
			{
				m_Login = (string)n.Element("Login") ?? "",
				m_Passwort = (string)n.Element("Passwort") ?? "",
				m_Name = (string)n.Element("Name") ?? "",
				m_ID = ID,
				m_Zugang = n.Element("Zugang") ?? new XElement("Zugang"),
			});
		}
		return Liste;
	}

	/// <summary>
	/// The user whose login (case-insensitive) and password match; an empty login stands for the
	/// MobilKonverter user named in Server.xml, if any.
	/// </summary>
	public CNutzer PruefeLogin(string Login, string Passwort)
	{
		if (string.IsNullOrEmpty(Login))
		{
			string mk = (string)Lade("Server.xml")?.Element("MobilKonverterNutzer");
			if (string.IsNullOrEmpty(mk))
				return null;
			return LadeNutzer().FirstOrDefault(n => n.m_Login.Equals(mk, StringComparison.OrdinalIgnoreCase));
		}
		return LadeNutzer().FirstOrDefault(n => n.m_Login.Equals(Login, StringComparison.OrdinalIgnoreCase) && n.m_Passwort == Passwort);
	}

	public static string Recht(CNutzer Nutzer, string Bereich, string Recht = "MainZugang")
	{
		return ((string)Nutzer.m_Zugang.Element(Bereich)?.Element(Recht) ?? "").Trim();
	}

	public static bool HatRecht(CNutzer Nutzer, string Bereich, string Recht = "MainZugang")
	{
		string s = CDaten.Recht(Nutzer, Bereich, Recht);
		return s == "y" || s == "1" || s == "j";
	}

	// ---- file lists -------------------------------------------------------------------------

	/// <summary>
	/// Dateiliste of a module folder: one Item per file with the extension (FName without it),
	/// sub-folders as Dir=1 items with their files nested when recursive.
	/// </summary>
	public XElement Dateiliste(string RelOrdner, string Endung, bool Rekursiv, int NurJuengerInTagen, string Nur)
	{
		var Liste = new XElement("Dateiliste");
		string p = Pfad(RelOrdner);
		if (Directory.Exists(p))
			FuelleDateiliste(Liste, new DirectoryInfo(p), Endung, Rekursiv, NurJuengerInTagen, Nur);
		return Liste;
	}

	void FuelleDateiliste(XElement Parent, DirectoryInfo Ordner, string Endung, bool Rekursiv, int NurJuengerInTagen, string Nur)
	{
		foreach (var f in Ordner.GetFiles().OrderByDescending(f => f.LastWriteTime))
		{
			if (!f.Extension.Equals(Endung, StringComparison.OrdinalIgnoreCase))
				continue;
			string FName = Path.GetFileNameWithoutExtension(f.Name);
			if (NurJuengerInTagen > 0 && f.LastWriteTime < DateTime.Now.AddDays(-NurJuengerInTagen))
				continue;
			if (!string.IsNullOrEmpty(Nur) && !FName.Equals(Path.GetFileNameWithoutExtension(Nur), StringComparison.OrdinalIgnoreCase))
				continue;
			Parent.Add(new XElement("Item",
				new XElement("FName", FName),
				new XElement("Groesse", f.Length),
				new XElement("Zeit", Zeitstempel(f.LastWriteTime))));
		}
		if (!Rekursiv)
			return;
		foreach (var d in Ordner.GetDirectories())
		{
			var Item = new XElement("Item",
				new XElement("FName", d.Name),
				new XElement("Dir", 1),
				new XElement("Zeit", Zeitstempel(d.LastWriteTime)));
			FuelleDateiliste(Item, d, Endung, Rekursiv, NurJuengerInTagen, Nur);
			Parent.Add(Item);
		}
	}
}
