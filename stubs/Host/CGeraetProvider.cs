// Phone stand-in (stubs/Host): the device's own content providers (call log, calendar), backed by files in the device folder.
using System.Globalization;
using Android.Content;
using Android.Database;

namespace Host
{
	/// <summary>
	/// A device content provider whose tables are files of the device folder: content://AUTHORITY/TABLE
	/// reads ORDNER/TABLE.csv (first line the column names, then one row a line, ';' between the values).
	/// Times written as local "yyyy-MM-dd HH:mm[:ss]" are handed out as Android does, in Unix milliseconds.
	/// A query takes the projection, the sort order "COLUMN [ASC|DESC] [LIMIT n [OFFSET m]]" and
	/// no selection (the callers pass none).
	/// </summary>
	public class CGeraetProvider : ContentProvider
	{
		public const string Trenner = ";";
		static readonly string[] m_Zeitformate = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm" };

		readonly string m_Ordner;

		public CGeraetProvider(string Ordner)
		{
			m_Ordner = Ordner;
		}

		/// <summary>The call log (CallLog.Calls) of the device: ORDNER/calls.csv.</summary>
		public static string AnruflisteOrdner(string GeraetOrdner) => Path.Combine(GeraetOrdner, "call_log");

		/// <summary>The calendar provider (calendars, events) of the device: ORDNER/calendars.csv, events.csv.</summary>
		public static string KalenderOrdner(string GeraetOrdner) => Path.Combine(GeraetOrdner, "calendar");

		public const string KalenderAuthority = "com.android.calendar";

		public override ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			string Datei = Path.Combine(m_Ordner, (uri.PathSegments.FirstOrDefault() ?? "") + ".csv");
			if (!File.Exists(Datei))
				return new MatrixCursor(projection ?? new string[0]);
			string[] Zeilen = File.ReadAllLines(Datei).Where(z => z.Trim().Length > 0).ToArray();
			string[] Spalten = Zeilen.Length == 0 ? new string[0] : Zeilen[0].Split(Trenner).Select(s => s.Trim()).ToArray();
			List<object[]> Daten = Zeilen.Skip(1).Select(z => Zeile(z, Spalten.Length)).ToList();

			string[] Sortierung = (sortOrder ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int Limit = int.MaxValue, Offset = 0;
			for (int I = 0; I < Sortierung.Length - 1; I++)
			{
				if (Sortierung[I].Equals("limit", StringComparison.OrdinalIgnoreCase))
					Limit = int.Parse(Sortierung[I + 1]);
				else if (Sortierung[I].Equals("offset", StringComparison.OrdinalIgnoreCase))
					Offset = int.Parse(Sortierung[I + 1]);
			}
			int SortSpalte = Sortierung.Length == 0 ? -1 : Array.FindIndex(Spalten, s => s.Equals(Sortierung[0].TrimEnd(','), StringComparison.OrdinalIgnoreCase));
			if (SortSpalte >= 0)
			{
				Daten = Daten.OrderBy(d => Zahl(d[SortSpalte])).ThenBy(d => d[SortSpalte] as string, StringComparer.Ordinal).ToList();
				if (Sortierung.Length > 1 && Sortierung[1].Equals("desc", StringComparison.OrdinalIgnoreCase))
					Daten.Reverse();
			}

			string[] Ausgabe = projection ?? Spalten;
			int[] Index = Ausgabe.Select(p => Array.FindIndex(Spalten, s => s.Equals(p, StringComparison.OrdinalIgnoreCase))).ToArray();
			var Cursor = new MatrixCursor(Ausgabe);
			foreach (object[] D in Daten.Skip(Offset).Take(Limit))
				Cursor.AddRow(Index.Select(i => i < 0 ? null : D[i]).ToArray());
			return Cursor;
		}

		static long Zahl(object Wert) => Wert is long L ? L : long.TryParse(Wert as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out long Z) ? Z : 0;

		/// <summary>One row: times as Unix milliseconds, the rest as text (numbers stay text, "+49..." and "030..." too); an empty value is null.</summary>
		static object[] Zeile(string Text, int Anzahl)
		{
			string[] Werte = Text.Split(Trenner);
			var Ergebnis = new object[Anzahl];
			for (int I = 0; I < Anzahl && I < Werte.Length; I++)
			{
				string W = Werte[I].Trim();
				if (W.Length == 0)
					Ergebnis[I] = null;
				else if (DateTime.TryParseExact(W, m_Zeitformate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime Zeit))
					Ergebnis[I] = new DateTimeOffset(Zeit).ToUnixTimeMilliseconds();
				else
					Ergebnis[I] = W;
			}
			return Ergebnis;
		}

		/// <summary>
		/// What the phone writes when a call comes in (the "call" command): a new row in the call log
		/// (next _id, the number, no cached name, duration 0, type 3 = missed, now).
		/// </summary>
		public static void AnrufEintragen(string GeraetOrdner, string Nummer)
		{
			string Ordner = Directory.CreateDirectory(AnruflisteOrdner(GeraetOrdner)).FullName;
			string Datei = Path.Combine(Ordner, "calls.csv");
			string[] Spalten = { "_id", "number", "name", "duration", "type", "date" };
			if (!File.Exists(Datei))
				File.WriteAllText(Datei, string.Join(Trenner, Spalten) + "\n");
			string[] Zeilen = File.ReadAllLines(Datei).Where(z => z.Trim().Length > 0).ToArray();
			int IdSpalte = Array.IndexOf(Zeilen[0].Split(Trenner).Select(s => s.Trim()).ToArray(), "_id");
			long NeueId = 1 + Zeilen.Skip(1).Select(z => z.Split(Trenner)).Select(w => IdSpalte >= 0 && IdSpalte < w.Length && long.TryParse(w[IdSpalte], out long Id) ? Id : 0).DefaultIfEmpty(0).Max();
			var Werte = new Dictionary<string, string>
			{
				["_id"] = NeueId.ToString(CultureInfo.InvariantCulture),
				["number"] = Nummer,
				["name"] = "",
				["duration"] = "0",
				["type"] = "3",
				["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
			};
			string Neu = string.Join(Trenner, Zeilen[0].Split(Trenner).Select(s => Werte.TryGetValue(s.Trim(), out string W) ? W : ""));
			string Alt = File.ReadAllText(Datei);
			File.AppendAllText(Datei, (Alt.EndsWith("\n") ? "" : "\n") + Neu + "\n");
		}
	}
}
