using Android.App;
using Android.Content;

namespace PlattformSpecific.Android
{
	/// <summary>
	/// Keeps the last Android context of the app: the newest activity, or, while no activity
	/// exists (widget, broadcast, background work), the last context handed in.
	/// </summary>
	public static class CGlobalContextVerwaltung_Android
	{
		private static readonly object m_Lock = new object();
		private static Activity m_LastActivity;
		private static Context m_LastContext;

		/// <summary>
		/// The activity becomes the last context; later calls replace earlier activities.
		/// </summary>
		public static void AddActivity(Activity activity)
		{
			lock (m_Lock)
			{
				m_LastActivity = activity;
				m_LastContext = activity;
			}
		}

		/// <summary>
		/// A non-activity context (receiver, service, worker) is only kept while no activity is
		/// known, so an open activity stays the last context.
		/// </summary>
		public static void AddContext(Context context)
		{
			if (context == null)
				return;
			lock (m_Lock)
			{
				if (m_LastActivity == null)
					m_LastContext = context;
			}
		}

		/// <summary>
		/// A destroyed activity is dropped; its application context remains as last context.
		/// </summary>
		public static void RemoveActivity(Activity activity)
		{
			lock (m_Lock)
			{
				if (m_LastActivity == activity)
				{
					m_LastActivity = null;
					m_LastContext = activity.ApplicationContext;
				}
			}
		}

		/// <summary>
		/// Null until a context was registered.
		/// </summary>
		public static Context GetLastContext()
		{
			lock (m_Lock)
				return m_LastContext;
		}

		/// <summary>
		/// Null while no activity is open.
		/// </summary>
		public static Activity GetLastActivity()
		{
			lock (m_Lock)
				return m_LastActivity;
		}

		/// <summary>
		/// Holds the app's MAUI-side platform implementation; it is set once per process.
		/// </summary>
		public static class MSpecialPlattformMAUI
		{
			private static object m_PlattformImplementierung;

			public static bool HasPlattformImplementierung()
			{
				return m_PlattformImplementierung != null;
			}

			public static void InitPlattform(object PlattformImplementierung)
			{
				m_PlattformImplementierung = PlattformImplementierung;
			}
		}
	}
}
