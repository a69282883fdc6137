// Phone stand-in (stubs/Host): the launcher's side of an app's home-screen widgets, run inside the app process.
using System.Reflection;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Widget;

namespace Host
{
	/// <summary>
	/// The home-screen widgets of one app, as the launcher places them: "widget" places each (ids
	/// 1, 2, ... in the order the app lists them) and shows it; "widget tap NAME N" taps row N of the
	/// widget whose title is NAME (the title as shown, case ignored). An app without a widget of that
	/// name stays silent, as other apps hold the widgets of theirs (the phone checks the command's form).
	/// </summary>
	public class CHostWidgets
	{
		readonly List<CHostWidget> m_Widgets = new List<CHostWidget>();

		public CHostWidgets(IEnumerable<Func<AppWidgetProvider>> NeueProvider, Func<Context> Kontext)
		{
			foreach (Func<AppWidgetProvider> NeuerProvider in NeueProvider)
				m_Widgets.Add(new CHostWidget(m_Widgets.Count + 1, NeuerProvider, Kontext));
		}

		public void Befehl(string Rest)
		{
			string[] Teile = Rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (Teile.Length == 0 || Teile[0] == "update")
				foreach (CHostWidget W in m_Widgets)
					W.Aktualisieren();
			else if (Teile[0] == "tap" && Teile.Length >= 3 && int.TryParse(Teile[^1], out int Nr))
			{
				string Name = string.Join(" ", Teile[1..^1]);
				m_Widgets.FirstOrDefault(w => string.Equals(w.m_Titel, Name, StringComparison.OrdinalIgnoreCase))?.Tippen(Nr);
			}
		}

		/// <summary>After each line: a refresh pushed by the app shows the new rows.</summary>
		public void NachZeile()
		{
			foreach (CHostWidget W in m_Widgets)
				W.NachZeile();
		}
	}

	/// <summary>
	/// One placed home-screen widget of an app, as the launcher handles it: placing it under its id
	/// sends the update broadcast to the app's widget provider, then shows what the app published
	/// (title, and the rows its RemoteViewsService's factory builds); a tap on row N (0: the title)
	/// is sent as the launcher does (the list's pending-intent template with the row's fill-in
	/// intent). A refresh the app pushes later (data changed) shows the new rows after that line.
	/// </summary>
	public class CHostWidget
	{
		readonly int m_WidgetId;
		readonly Func<AppWidgetProvider> m_NeuerProvider;
		readonly Func<Context> m_Kontext;
		bool m_Platziert;
		RemoteViews m_Ansicht;
		readonly List<(int ListenId, Intent FillIn)> m_Zeilen = new List<(int, Intent)>();

		/// <summary>The title as last shown (the widget's name in "widget tap NAME N").</summary>
		public string m_Titel;

		public CHostWidget(int WidgetId, Func<AppWidgetProvider> NeuerProvider, Func<Context> Kontext)
		{
			m_WidgetId = WidgetId;
			m_NeuerProvider = NeuerProvider;
			m_Kontext = Kontext;
		}

		/// <summary>Places the widget when needed, sends APPWIDGET_UPDATE and shows what the app published.</summary>
		public void Aktualisieren()
		{
			Context Kontext = m_Kontext();
			AppWidgetProvider Provider = m_NeuerProvider();
			AppWidgetManager Manager = AppWidgetManager.GetInstance(Kontext);
			if (!m_Platziert)
			{
				Manager.BindAppWidgetIdIfAllowed(m_WidgetId, new ComponentName(Kontext, Java.Lang.Class.FromType(Provider.GetType())));
				m_Platziert = true;
			}
			RemoteViews Vorher = Manager.GetPublishedViews(m_WidgetId);
			Provider.OnReceive(Kontext, new Intent(AppWidgetManager.ActionAppwidgetUpdate));
			RemoteViews Neu = null;
			if (!Warten(() => (Neu = Manager.GetPublishedViews(m_WidgetId)) != null && Neu != Vorher, TimeSpan.FromSeconds(30)))
			{
				CKanal.Zeile("(the widget published nothing)");
				return;
			}
			foreach (int ListenId in Neu.m_RemoteAdapters.Keys)
				Manager.TakeDataChanged(m_WidgetId, ListenId);
			Zeichnen(Neu);
		}

		/// <summary>After each line: a refresh pushed by the app (its update job marked the list as changed) shows the new rows.</summary>
		public void NachZeile()
		{
			if (!m_Platziert)
				return;
			AppWidgetManager Manager = AppWidgetManager.GetInstance(m_Kontext());
			RemoteViews V = Manager.GetPublishedViews(m_WidgetId);
			if (V == null)
				return;
			bool Geaendert = V != m_Ansicht;
			foreach (int ListenId in V.m_RemoteAdapters.Keys)
				Geaendert |= Manager.TakeDataChanged(m_WidgetId, ListenId);
			if (Geaendert)
			{
				CKanal.Zeile("(the app refreshed its widget)");
				Zeichnen(V);
			}
		}

		/// <summary>The title texts, then each list: its rows from a new factory of the list's RemoteViewsService.</summary>
		void Zeichnen(RemoteViews V)
		{
			m_Ansicht = V;
			m_Zeilen.Clear();
			m_Titel = string.Join(" | ", V.m_Texts.Values);
			CKanal.Zeile("--- widget: " + m_Titel + (V.m_OnClickPendingIntents.Count > 0 ? "   (#0 opens the app)" : "") + " ---");
			foreach (var Liste in V.m_RemoteAdapters)
			{
				Type Dienst = Liste.Value.Component?.Class?.Type;
				if (Dienst == null || Activator.CreateInstance(Dienst) is not RemoteViewsService Service)
				{
					CKanal.Zeile("  (no RemoteViewsService for the list)");
					continue;
				}
				RemoteViewsService.IRemoteViewsFactory Fabrik = Service.OnGetViewFactory(Liste.Value);
				// Android calls the factory on a binder thread; it may block (the app waits for its data there).
				Task Laden = Task.Run(() =>
				{
					Fabrik.OnCreate();
					Fabrik.OnDataSetChanged();
				});
				if (!Warten(() => Laden.IsCompleted, TimeSpan.FromSeconds(60)))
				{
					CKanal.Zeile("  (the widget's rows did not come)");
					continue;
				}
				if (Laden.Exception != null)
				{
					CKanal.Zeile("  !! " + Laden.Exception.InnerException);
					continue;
				}
				for (int I = 0; I < Fabrik.Count; I++)
				{
					RemoteViews Zeile = Fabrik.GetViewAt(I);
					Intent FillIn = Zeile?.m_OnClickFillInIntents.Values.FirstOrDefault();
					m_Zeilen.Add((Liste.Key, FillIn));
					string Symbol = Zeile == null ? "" : string.Concat(Zeile.m_ImageResources
						.Where(b => !Zeile.m_Visibility.TryGetValue(b.Key, out int Sichtbar) || Sichtbar == 0)
						.Select(b => "[" + Bildname(b.Value) + "] "));
					string Text = Zeile == null ? "" : string.Join(" ", Zeile.m_Texts.Values);
					CKanal.Zeile($"  {(FillIn != null ? "#" + m_Zeilen.Count + " " : "")}{Symbol}{Text}".Replace("\n", "\n    "));
				}
				Fabrik.OnDestroy();
			}
		}

		/// <summary>A tap on row N (as numbered by the last widget output), or on the title (0).</summary>
		public void Tippen(int Nr)
		{
			Context Kontext = m_Kontext();
			if (Nr == 0)
			{
				PendingIntent Titel = m_Ansicht.m_OnClickPendingIntents.Values.FirstOrDefault();
				if (Titel == null)
					CKanal.Zeile("(the widget's title has no tap)");
				else
					Titel.Send(Kontext, null);
				return;
			}
			if (Nr < 1 || Nr > m_Zeilen.Count || m_Zeilen[Nr - 1].FillIn == null || !m_Ansicht.m_PendingIntentTemplates.TryGetValue(m_Zeilen[Nr - 1].ListenId, out PendingIntent Vorlage))
			{
				CKanal.Zeile("(no widget row #" + Nr + " to tap)");
				return;
			}
			Vorlage.Send(Kontext, m_Zeilen[Nr - 1].FillIn);
		}

		/// <summary>The drawable's name from the app's resource designer, or its id.</summary>
		static string Bildname(int Id)
		{
			FieldInfo Feld = typeof(_Microsoft.Android.Resource.Designer.ResourceConstant.Drawable)
				.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == Id);
			return Feld?.Name ?? "0x" + Id.ToString("x");
		}

		/// <summary>Pumps the app's UI queue until the condition holds (true) or the time is up (false).</summary>
		public static bool Warten(Func<bool> Fertig, TimeSpan Max)
		{
			DateTime Ende = DateTime.UtcNow + Max;
			while (!Fertig())
			{
				if (DateTime.UtcNow > Ende)
					return false;
				CAppProzess.m_Aktuell.m_Ui.EinenAusfuehren(TimeSpan.FromMilliseconds(20));
			}
			return true;
		}
	}
}
