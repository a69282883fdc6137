using System.Globalization;
using System.Text;

namespace Tests.MFAnrufliste
{
	/// <summary>
	/// A device folder for the phone stand-in with the input of the call-list jobs: the app's stored
	/// call list (its saved document apps/PACKAGE/files/Monitor/Handy.XINI) and the device's call log
	/// (call_log/calls.csv).
	/// </summary>
	public static class CAnruflisteGeraet
	{
		public const string Paket = "de.belnera.MFAnrufliste";

		/// <summary>One call: id, number, name, duration in s, type (1 in, 2 out, 3 missed), time.</summary>
		public record CAnruf(int Id, string Nummer, string Name, int Dauer, int Typ, DateTime Zeit);

		public static readonly CAnruf[] Gespeichert =
		{
			new CAnruf(2, "+49301234", "Meier", 90, 1, DateTime.Today.AddHours(9.5)),
			new CAnruf(1, "0171 55 66 77 x", "", 0, 3, DateTime.Today.AddDays(-1).AddHours(17)),
		};

		public static string Anlegen(IEnumerable<CAnruf> Liste = null, IEnumerable<CAnruf> Anrufliste = null)
		{
			string Ordner = Directory.CreateTempSubdirectory("anruf").FullName;
			string Monitor = Directory.CreateDirectory(Path.Combine(Ordner, "apps", Paket, "files", "Monitor")).FullName;
			var XML = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ROOT MainVersion=\"1\"><DOC><ANRLISTE>\n");
			foreach (CAnruf A in Liste ?? Gespeichert)
				XML.Append($"<AI><RN>{A.Nummer}</RN><TM>{A.Name}</TM><T>{A.Zeit.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)}</T><ID>{A.Id}</ID><DU>{A.Dauer}</DU><TY>{A.Typ}</TY></AI>\n");
			XML.Append("</ANRLISTE></DOC></ROOT>\n");
			File.WriteAllText(Path.Combine(Monitor, "Handy.XINI"), XML.ToString());

			string CallLog = Directory.CreateDirectory(Path.Combine(Ordner, "call_log")).FullName;
			var CSV = new StringBuilder("_id;number;name;duration;type;date\n");
			foreach (CAnruf A in Anrufliste ?? Gespeichert)
				CSV.Append($"{A.Id};{A.Nummer};{A.Name};{A.Dauer};{A.Typ};{A.Zeit.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}\n");
			File.WriteAllText(Path.Combine(CallLog, "calls.csv"), CSV.ToString());
			return Ordner;
		}

		/// <summary>The host with MFAnrufliste started, the commands typed; everything it printed.</summary>
		public static string Starten(string Ordner, params string[] Befehle)
		{
			return global::Tests.Host.CTelefonLauf.Ausfuehren(Ordner, "MFAnrufliste", Befehle);
		}

		/// <summary>What the host printed for a command (from its echo to the next prompt).</summary>
		public static string Nach(string Ausgabe, string Befehl)
		{
			int Start = Ausgabe.LastIndexOf("> " + Befehl + "\n", StringComparison.Ordinal);
			if (Start < 0)
				return "";
			var Naechste = System.Text.RegularExpressions.Regex.Match(Ausgabe.Substring(Start + 2), @"\n\w+> ");
			return Naechste.Success ? Ausgabe.Substring(Start, Naechste.Index + 2) : Ausgabe.Substring(Start);
		}
	}
}
