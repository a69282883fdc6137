// Stand-in for the maker's data server: one parsed POST request (form fields and attached binary
// streams). Accepts the body as name=value&... (any Content-Type, the client sends
// application/text), in the client's MF data format (".MFDataFormat" requests with photos, as
// written by CHttpPostDataEntityArray_PlattformSpecific.SendMFDataFormat) or as multipart/form-data.
using System.Net;
using System.Text;

namespace MFServer;

/// <summary>
/// Form fields and binary parts of one request, looked up case-insensitively.
/// </summary>
class CAnfrage
{
	public Dictionary<string, string> m_Felder = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	/// <summary>Binary parts in body order: (part name, file name, bytes).</summary>
	public List<(string Name, string DateiName, byte[] Daten)> m_Binaer = new List<(string, string, byte[])>();

	public string Get(string Name)
	{
		return m_Felder.TryGetValue(Name, out string s) ? s : "";
	}

	/// <summary>
	/// Reads a posted string list: Name+"count", then Name+"0" .. Name+"n-1".
	/// </summary>
	public List<string> GetListe(string Name)
	{
		var Liste = new List<string>();
		int.TryParse(Get(Name + "count"), out int Anzahl);
		for (int i = 0; i < Anzahl; i++)
			Liste.Add(Get(Name + i));
		return Liste;
	}

	public static CAnfrage Lese(HttpListenerRequest Request)
	{
		byte[] Body;
		using (var ms = new MemoryStream())
		{
			Request.InputStream.CopyTo(ms);
			Body = ms.ToArray();
		}
		var Anfrage = new CAnfrage();
		string ContentType = Request.ContentType ?? "";
		int b = ContentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
		if (Body.Length >= 4 && BitConverter.ToInt32(Body, 0) == m_nMagicMFDataFormat)
			Anfrage.LeseMFDataFormat(Body);
		else if (ContentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) && b >= 0)
			Anfrage.LeseMultipart(Body, ContentType.Substring(b + 9).Trim('"', ' '));
		else
			Anfrage.LeseFormular(Encoding.UTF8.GetString(Body));
		return Anfrage;
	}

	/// <summary>First Int32 of an MF data format body.</summary>
	const int m_nMagicMFDataFormat = 1133076883;

	/// <summary>
	/// MF data format, little endian: Int32 magic, Int32 field count, per field Int32 length +
	/// UTF-8 name and Int32 length + UTF-8 value; Int32 stream count, per stream Int32 length +
	/// UTF-8 name, Int64 length and the bytes.
	/// </summary>
	void LeseMFDataFormat(byte[] Body)
	{
		using var Reader = new BinaryReader(new MemoryStream(Body), Encoding.UTF8);
		string LeseText() => Encoding.UTF8.GetString(Reader.ReadBytes(Reader.ReadInt32()));
		Reader.ReadInt32();
		int AnzahlFelder = Reader.ReadInt32();
		for (int i = 0; i < AnzahlFelder; i++)
		{
			string Name = LeseText();
			m_Felder[Name] = LeseText();
		}
		int AnzahlStreams = Reader.ReadInt32();
		for (int i = 0; i < AnzahlStreams; i++)
		{
			string DateiName = LeseText();
			long Laenge = Reader.ReadInt64();
			m_Binaer.Add(("bin" + i, DateiName, Reader.ReadBytes((int)Laenge)));
		}
	}

	void LeseFormular(string Text)
	{
		foreach (string Paar in Text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int i = Paar.IndexOf('=');
			string Name = i < 0 ? Paar : Paar.Substring(0, i);
			string Wert = i < 0 ? "" : Paar.Substring(i + 1);
			m_Felder[Dekodiere(Name)] = Dekodiere(Wert);
		}
	}

	static string Dekodiere(string s)
	{
		return Uri.UnescapeDataString(s.Replace('+', ' '));
	}

	/// <summary>
	/// Parts with a filename are binary streams, all others text fields (UTF-8).
	/// </summary>
	void LeseMultipart(byte[] Body, string Boundary)
	{
		byte[] Trenner = Encoding.ASCII.GetBytes("--" + Boundary);
		int Pos = Suche(Body, Trenner, 0);
		while (Pos >= 0)
		{
			Pos += Trenner.Length;
			if (Pos + 1 < Body.Length && Body[Pos] == '-' && Body[Pos + 1] == '-')
				break;
			Pos += 2; // CRLF
			int KopfEnde = Suche(Body, Encoding.ASCII.GetBytes("\r\n\r\n"), Pos);
			if (KopfEnde < 0)
				break;
			string Kopf = Encoding.UTF8.GetString(Body, Pos, KopfEnde - Pos);
			int DatenAnfang = KopfEnde + 4;
			int Naechster = Suche(Body, Trenner, DatenAnfang);
			if (Naechster < 0)
				break;
			int DatenEnde = Naechster - 2; // CRLF before the boundary
			byte[] Daten = Body[DatenAnfang..Math.Max(DatenAnfang, DatenEnde)];
			string Name = KopfWert(Kopf, "name");
			string DateiName = KopfWert(Kopf, "filename");
			if (DateiName != null)
				m_Binaer.Add((Name, DateiName, Daten));
			else if (Name != null)
				m_Felder[Name] = Encoding.UTF8.GetString(Daten);
			Pos = Naechster;
		}
	}

	static string KopfWert(string Kopf, string Schluessel)
	{
		foreach (string Teil in Kopf.Split(new[] { ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string t = Teil.Trim();
			if (t.StartsWith(Schluessel + "=", StringComparison.OrdinalIgnoreCase))
				return t.Substring(Schluessel.Length + 1).Trim('"');
		}
		return null;
	}

	static int Suche(byte[] Daten, byte[] Muster, int Start)
	{
		for (int i = Start; i <= Daten.Length - Muster.Length; i++)
		{
			int j = 0;
			while (j < Muster.Length && Daten[i + j] == Muster[j])
				j++;
			if (j == Muster.Length)
				return i;
		}
		return -1;
	}
}
