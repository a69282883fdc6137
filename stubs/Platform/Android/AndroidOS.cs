// Stand-in for Android.OS (Bundle, Build.VERSION, Environment, CancellationSignal),
// Android.Net.Uri and Android.Database (ICursor, MatrixCursor).
namespace Android.OS
{
	/// <summary>A string-keyed map of values (intent extras, query arguments, saved state).</summary>
	public sealed class Bundle
	{
		private readonly Dictionary<string, object> m_Map;
		public Bundle() { m_Map = new(); }
		public Bundle(Bundle other) { m_Map = new(other.m_Map); }

		public int Size() => m_Map.Count;
		public bool IsEmpty => m_Map.Count == 0;
		public ICollection<string> KeySet() => m_Map.Keys;
		public bool ContainsKey(string key) => m_Map.ContainsKey(key);
		public void Remove(string key) => m_Map.Remove(key);
		public void PutAll(Bundle other) { foreach (var kv in other.m_Map) m_Map[kv.Key] = kv.Value; }
		public object Get(string key) => m_Map.TryGetValue(key, out object o) ? o : null;

		public void PutString(string key, string value) => m_Map[key] = value;
		public void PutInt(string key, int value) => m_Map[key] = value;
		public void PutLong(string key, long value) => m_Map[key] = value;
		public void PutBoolean(string key, bool value) => m_Map[key] = value;
		public void PutStringArray(string key, string[] value) => m_Map[key] = value;
		public void PutStringArrayList(string key, IList<string> value) => m_Map[key] = value;

		public string GetString(string key) => Get(key) as string;
		public int GetInt(string key) => GetInt(key, 0);
		public int GetInt(string key, int defaultValue) => Get(key) is int i ? i : defaultValue;
		/// <summary>
		/// An int stored under the key is widened and returned here, whereas Android's getLong
		/// returns the default value when the stored value is an Integer rather than a Long.
		/// </summary>
		public long GetLong(string key, long defaultValue) => Get(key) switch { long l => l, int i => i, _ => defaultValue };
		public bool GetBoolean(string key, bool defaultValue) => Get(key) is bool b ? b : defaultValue;
		public string[] GetStringArray(string key) => Get(key) as string[];
		public IList<string> GetStringArrayList(string key) => Get(key) as IList<string>;

		public override string ToString() => "Bundle[{" + string.Join(", ", m_Map.Select(kv => kv.Key + "=" + kv.Value)) + "}]";
	}

	/// <summary>Android API levels.</summary>
	public enum BuildVersionCodes
	{
		P = 28,
		Q = 29,
		R = 30,
		S = 31,
		Tiramisu = 33,
		UpsideDownCake = 34,
		VanillaIceCream = 35,
	}

	/// <summary>Device build information.</summary>
	public static class Build
	{
		public static class VERSION
		{
			/// <summary>API level of the device; the host may set another one.</summary>
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.VanillaIceCream;
		}
	}

	/// <summary>Shared-storage folder names and the public folders on it.</summary>
	public static class Environment
	{
		public const string DirectoryPictures = "Pictures";
		public const string DirectoryDocuments = "Documents";
		public const string DirectoryDcim = "DCIM";
		public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Android.Runtime.AndroidSystem.Current.GetExternalStorageDir(), type));
	}

	/// <summary>Lets a caller cancel an operation in progress.</summary>
	public sealed class CancellationSignal
	{
		public bool IsCanceled { get; private set; }
		public void Cancel() => IsCanceled = true;
	}
}

namespace Android.Net
{
	/// <summary>An immutable URI reference (content://authority/path...).</summary>
	public sealed class Uri
	{
		private readonly string m_Text;
		private Uri(string text) { m_Text = text; }

		public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

		public string Scheme { get { int i = m_Text.IndexOf(':'); return i < 0 ? null : m_Text.Substring(0, i); } }

		/// <summary>The part between "//" and the next "/" (or "?").</summary>
		public string Authority
		{
			get
			{
				int s = m_Text.IndexOf("//", StringComparison.Ordinal);
				if (s < 0) return null;
				s += 2;
				int e = m_Text.IndexOfAny(new[] { '/', '?', '#' }, s);
				return e < 0 ? m_Text.Substring(s) : m_Text.Substring(s, e - s);
			}
		}

		public IList<string> PathSegments
		{
			get
			{
				string a = Authority;
				if (a == null) return Array.Empty<string>();
				string rest = m_Text.Substring(m_Text.IndexOf("//", StringComparison.Ordinal) + 2 + a.Length);
				int q = rest.IndexOfAny(new[] { '?', '#' });
				if (q >= 0) rest = rest.Substring(0, q);
				return rest.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(System.Uri.UnescapeDataString).ToList();
			}
		}

		public string LastPathSegment { get { var p = PathSegments; return p.Count == 0 ? null : p[p.Count - 1]; } }

		public override string ToString() => m_Text;
		public override bool Equals(object obj) => obj is Uri u && u.m_Text == m_Text;
		public override int GetHashCode() => m_Text.GetHashCode();
	}
}

namespace Android.Database
{
	/// <summary>Read access to the rows a query returned.</summary>
	public interface ICursor : IDisposable
	{
		int Count { get; }
		int Position { get; }
		int ColumnCount { get; }
		string[] GetColumnNames();
		int GetColumnIndex(string columnName);
		bool MoveToFirst();
		bool MoveToNext();
		bool MoveToPosition(int position);
		string GetString(int columnIndex);
		int GetInt(int columnIndex);
		long GetLong(int columnIndex);
		bool IsNull(int columnIndex);
		void Close();
	}

	/// <summary>A cursor over rows held in memory; what providers return.</summary>
	public class MatrixCursor : ICursor
	{
		private readonly string[] m_Columns;
		private readonly List<object[]> m_Rows = new();
		private int m_Pos = -1;

		public MatrixCursor(string[] columnNames) { m_Columns = columnNames; }

		/// <summary>Adds a row; values in column order.</summary>
		public void AddRow(object[] columnValues)
		{
			if (columnValues.Length != m_Columns.Length)
				throw new ArgumentException("columnNames.length = " + m_Columns.Length + ", columnValues.length = " + columnValues.Length);
			m_Rows.Add((object[])columnValues.Clone());
		}

		public int Count => m_Rows.Count;
		public int Position => m_Pos;
		public int ColumnCount => m_Columns.Length;
		public string[] GetColumnNames() => (string[])m_Columns.Clone();
		public int GetColumnIndex(string columnName) => Array.FindIndex(m_Columns, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));

		public bool MoveToPosition(int position)
		{
			if (position >= m_Rows.Count) { m_Pos = m_Rows.Count; return false; }
			if (position < 0) { m_Pos = -1; return false; }
			m_Pos = position;
			return true;
		}
		public bool MoveToFirst() => MoveToPosition(0);
		public bool MoveToNext() => MoveToPosition(m_Pos + 1);

		private object Cell(int col)
		{
			// A row or column outside the cursor throws InvalidOperationException here, whereas
			// Android's MatrixCursor throws CursorIndexOutOfBoundsException in both cases.
			if (m_Pos < 0 || m_Pos >= m_Rows.Count) throw new InvalidOperationException("CursorIndexOutOfBounds: index " + m_Pos + ", size " + m_Rows.Count);
			if (col < 0 || col >= m_Columns.Length) throw new InvalidOperationException("column index " + col + " out of range");
			return m_Rows[m_Pos][col];
		}

		public string GetString(int columnIndex) => Cell(columnIndex) is object o ? Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture) : null;
		public int GetInt(int columnIndex) => Cell(columnIndex) is object o ? Convert.ToInt32(o, System.Globalization.CultureInfo.InvariantCulture) : 0;
		public long GetLong(int columnIndex) => Cell(columnIndex) is object o ? Convert.ToInt64(o, System.Globalization.CultureInfo.InvariantCulture) : 0;
		public bool IsNull(int columnIndex) => Cell(columnIndex) == null;
		public void Close() { }
		public void Dispose() { }
	}
}
