// Phone stand-in (stubs/Host): what the phone passes between the app processes, and the app side of the line to the phone.
using System.Collections.Concurrent;
using System.Text.Json;

namespace Host
{
	/// <summary>
	/// An intent, broadcast or content-provider query as the phone routes it between app processes
	/// (one JSON line each). m_Ziel names the receiving app (name or package); empty means "by action".
	/// </summary>
	public class CHostNachricht
	{
		/// <summary>"intent", "broadcast", "anfrage" (content-provider query).</summary>
		public string Art { get; set; } = "intent";
		public string Ziel { get; set; }
		public string Absender { get; set; }
		public string Action { get; set; }
		/// <summary>Intent data or content URI.</summary>
		public string Data { get; set; }
		public Dictionary<string, string> Extras { get; set; } = new Dictionary<string, string>();
		/// <summary>Type of an extra that is not a string ("int", "long", "bool", "string[]" as JSON), by name.</summary>
		public Dictionary<string, string> ExtraTypen { get; set; } = new Dictionary<string, string>();
		/// <summary>Target class of an explicit intent (ComponentName.ClassName), if any.</summary>
		public string Komponente { get; set; }

		public string AlsJson()
		{
			return JsonSerializer.Serialize(this);
		}

		public static CHostNachricht AusJson(string Json)
		{
			return JsonSerializer.Deserialize<CHostNachricht>(Json);
		}

		public override string ToString()
		{
			string Extras = string.Join(", ", this.Extras.Select(e => e.Key + "=" + e.Value));
			return $"{Art} {Action} {Data} [{Extras}] -> {Ziel}".Replace("  ", " ");
		}
	}

	/// <summary>
	/// The app process's line to the phone. Protocol lines start with "@@": from the phone
	/// "@@nachricht JSON" (intent/broadcast/query to handle) and "@@antwort ID TEXT" (answer to our
	/// query); to the phone "@@fertig" (one per handled input line), "@@nachricht JSON",
	/// "@@anfrage ID JSON", "@@antwort ID TEXT", "@@beendet" (activity finished). Everything else is
	/// screen text.
	/// </summary>
	public static class CKanal
	{
		static readonly ConcurrentDictionary<int, TaskCompletionSource<string>> m_OffeneAnfragen = new ConcurrentDictionary<int, TaskCompletionSource<string>>();
		static int m_NaechsteID;
		/// <summary>Set when this app started another app's activity during the current line.</summary>
		public static bool m_AnderesAppVorne;
		static readonly object m_Lock = new object();

		public static void Zeile(string Text)
		{
			lock (m_Lock)
			{
				Console.Out.WriteLine(Text);
				Console.Out.Flush();
			}
		}

		public static void Fertig()
		{
			Zeile("@@fertig");
		}

		/// <summary>Sends an intent or broadcast to the phone, which routes it to the target app.</summary>
		public static void Senden(CHostNachricht Nachricht)
		{
			// An activity of another app comes to the front: this app's screen is no longer shown.
			if (Nachricht.Art == "intent")
				m_AnderesAppVorne = true;
			Zeile("@@nachricht " + Nachricht.AlsJson());
		}

		/// <summary>
		/// A query to another app (content provider), answered synchronously as Android's
		/// ContentResolver.Query is: blocks until the phone brings the answer (null if none).
		/// </summary>
		public static string Anfragen(CHostNachricht Nachricht)
		{
			Nachricht.Art = "anfrage";
			int ID = Interlocked.Increment(ref m_NaechsteID);
			var Tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
			m_OffeneAnfragen[ID] = Tcs;
			Zeile($"@@anfrage {ID} {Nachricht.AlsJson()}");
			if (!Tcs.Task.Wait(TimeSpan.FromSeconds(30)))
			{
				m_OffeneAnfragen.TryRemove(ID, out _);
				return null;
			}
			return Tcs.Task.Result;
		}

		/// <summary>Called by the stdin reader for "@@antwort ID TEXT"; not through the UI queue, since the UI thread waits.</summary>
		internal static void AntwortErhalten(string Rest)
		{
			int Leer = Rest.IndexOf(' ');
			string IDText = Leer < 0 ? Rest : Rest.Substring(0, Leer);
			string Text = Leer < 0 ? null : JsonSerializer.Deserialize<string>(Rest.Substring(Leer + 1));
			if (int.TryParse(IDText, out int ID) && m_OffeneAnfragen.TryRemove(ID, out var Tcs))
				Tcs.TrySetResult(Text);
		}
	}
}
