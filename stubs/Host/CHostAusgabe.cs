// Phone stand-in (stubs/Host): the phone's status output (toasts, notifications, what the app asked of the system).
namespace Host
{
	/// <summary>
	/// Collects what the phone shows outside the page: toasts, notifications and system requests
	/// (browser opened, e-mail composed, text copied, ...). The app layer (stubs/Platform's Toast,
	/// NotificationManager, ...) writes here; the next screen output lists and clears it.
	/// </summary>
	public static class CHostAusgabe
	{
		static readonly List<string> m_Offen = new List<string>();
		static readonly object m_Lock = new object();

		public static void Toast(string Text)
		{
			Hinzu("toast: " + Text);
		}

		public static void Benachrichtigung(string Titel, string Text)
		{
			Hinzu("notification: " + Titel + (string.IsNullOrEmpty(Text) ? "" : " - " + Text));
		}

		/// <summary>A request to the system that the phone only records (e.g. "browser: https://...").</summary>
		public static void SystemAnfrage(string Text)
		{
			Hinzu("system: " + Text);
		}

		static void Hinzu(string Zeile)
		{
			lock (m_Lock)
				m_Offen.Add(Zeile);
		}

		/// <summary>Runs before the lines are collected (the Android glue adds new notifications here).</summary>
		public static Action m_VorAbholen;

		/// <summary>Returns and clears the collected lines.</summary>
		public static List<string> Abholen()
		{
			m_VorAbholen?.Invoke();
			lock (m_Lock)
			{
				var Liste = new List<string>(m_Offen);
				m_Offen.Clear();
				return Liste;
			}
		}
	}
}
