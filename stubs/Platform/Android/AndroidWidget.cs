// Stand-in for Android.Widget (Toast, RemoteViews, RemoteViewsService) and Android.Appwidget
// (AppWidgetManager, AppWidgetProvider): home-screen widgets as the launcher sees them.
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.Widget
{
	/// <summary>Toast durations.</summary>
	public enum ToastLength { Short = 0, Long = 1 }

	/// <summary>A short message over the app; shown through AndroidSystem.ShowToast.</summary>
	public sealed class Toast
	{
		private readonly Context m_Context;
		private readonly string m_Text;
		private readonly ToastLength m_Duration;
		private Toast(Context c, string t, ToastLength d) { m_Context = c; m_Text = t; m_Duration = d; }

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text, duration);
		public void Show() => AndroidSystem.Current.ShowToast(m_Context, m_Text, m_Duration);
	}

	/// <summary>
	/// A view tree described for another process (a widget). Keeps what was set per view id, so the
	/// launcher (host) can render it.
	/// </summary>
	public sealed class RemoteViews
	{
		public string PackageName { get; }
		public int LayoutId { get; }

		public readonly Dictionary<int, string> m_Texts = new();
		public readonly Dictionary<int, float> m_TextSizes = new();
		public readonly Dictionary<int, Android.Graphics.Color> m_TextColors = new();
		public readonly Dictionary<int, int> m_ImageResources = new();
		public readonly Dictionary<int, int> m_Visibility = new();
		public readonly Dictionary<int, Intent> m_RemoteAdapters = new();
		public readonly Dictionary<int, PendingIntent> m_PendingIntentTemplates = new();
		public readonly Dictionary<int, PendingIntent> m_OnClickPendingIntents = new();
		public readonly Dictionary<int, Intent> m_OnClickFillInIntents = new();

		public RemoteViews(string packageName, int layoutId) { PackageName = packageName; LayoutId = layoutId; }

		public void SetTextViewText(int viewId, string text) => m_Texts[viewId] = text;
		public void SetTextViewTextSize(int viewId, int units, float size) => m_TextSizes[viewId] = size;
		public void SetTextColor(int viewId, Android.Graphics.Color color) => m_TextColors[viewId] = color;
		public void SetImageViewResource(int viewId, int srcId) => m_ImageResources[viewId] = srcId;
		public void SetViewVisibility(int viewId, int visibility) => m_Visibility[viewId] = visibility;
		public void SetRemoteAdapter(int viewId, Intent intent) => m_RemoteAdapters[viewId] = intent;
		public void SetPendingIntentTemplate(int viewId, PendingIntent pendingIntentTemplate) => m_PendingIntentTemplates[viewId] = pendingIntentTemplate;
		public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) => m_OnClickPendingIntents[viewId] = pendingIntent;
		public void SetOnClickFillInIntent(int viewId, Intent fillInIntent) => m_OnClickFillInIntents[viewId] = fillInIntent;
	}

	/// <summary>A service that hands out the row factory of a collection widget.</summary>
	public abstract class RemoteViewsService : Service
	{
		/// <summary>Supplies the rows of a collection widget.</summary>
		public interface IRemoteViewsFactory
		{
			int Count { get; }
			bool HasStableIds { get; }
			RemoteViews LoadingView { get; }
			int ViewTypeCount { get; }
			long GetItemId(int position);
			RemoteViews GetViewAt(int position);
			void OnCreate();
			void OnDataSetChanged();
			void OnDestroy();
		}

		public abstract IRemoteViewsFactory OnGetViewFactory(Intent intent);
	}
}

namespace Android.Views
{
	/// <summary>View visibility values.</summary>
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	/// <summary>A platform view; what a MAUI handler's PlatformView is on Android.</summary>
	public class View
	{
		public Android.Graphics.Drawables.Drawable Background { get; set; } = new Android.Graphics.Drawables.Drawable();
	}

	/// <summary>A view holding child views.</summary>
	public class ViewGroup : View
	{
		/// <summary>True while the view asked its parents not to take touch events.</summary>
		public bool DisallowInterceptTouchEvent { get; private set; }
		public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => DisallowInterceptTouchEvent = disallowIntercept;
	}

	/// <summary>
	/// On plain net10 a MAUI handler's PlatformView is typed object; these let shared code call the
	/// Android view methods on it. They act when the platform view is an Android view stand-in.
	/// </summary>
	public static class PlatformViewExtensions
	{
		public static void RequestDisallowInterceptTouchEvent(this object platformView, bool disallowIntercept)
		{
			if (platformView is ViewGroup vg)
				vg.RequestDisallowInterceptTouchEvent(disallowIntercept);
		}
	}
}

namespace Android.Appwidget
{
	/// <summary>
	/// Keeps the app widgets placed on the home screen (id per provider) and the views the apps
	/// published for them.
	/// </summary>
	public sealed class AppWidgetManager
	{
		public const string ActionAppwidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
		public const string ExtraAppwidgetId = "appWidgetId";
		public const string ExtraAppwidgetIds = "appWidgetIds";
		public const int InvalidAppwidgetId = 0;

		private readonly Dictionary<int, ComponentName> m_Bound = new();
		private readonly Dictionary<int, RemoteViews> m_Views = new();
		private readonly HashSet<(int, int)> m_DataChanged = new();

		public static AppWidgetManager GetInstance(Context context) => (AppWidgetManager)context.GetSystemService(Context.AppWidgetService);

		/// <summary>Places a widget of the provider under the id (what the launcher does).</summary>
		public bool BindAppWidgetIdIfAllowed(int appWidgetId, ComponentName provider) { lock (this) m_Bound[appWidgetId] = provider; return true; }

		public int[] GetAppWidgetIds(ComponentName provider) { lock (this) return m_Bound.Where(kv => kv.Value.Equals(provider)).Select(kv => kv.Key).OrderBy(i => i).ToArray(); }

		public void UpdateAppWidget(int appWidgetId, RemoteViews views) { lock (this) m_Views[appWidgetId] = views; }

		/// <summary>Marks the collection view of the widgets as stale; the launcher then asks the factory again.</summary>
		public void NotifyAppWidgetViewDataChanged(int[] appWidgetIds, int viewId) { lock (this) foreach (int id in appWidgetIds) m_DataChanged.Add((id, viewId)); }

		/// <summary>The views last published for a widget (launcher side).</summary>
		public RemoteViews GetPublishedViews(int appWidgetId) { lock (this) return m_Views.TryGetValue(appWidgetId, out var v) ? v : null; }

		/// <summary>Takes the "data changed" mark of a widget's collection view (launcher side).</summary>
		public bool TakeDataChanged(int appWidgetId, int viewId) { lock (this) return m_DataChanged.Remove((appWidgetId, viewId)); }
	}

	/// <summary>A broadcast receiver for widget updates; APPWIDGET_UPDATE goes to OnUpdate.</summary>
	public class AppWidgetProvider : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Action == AppWidgetManager.ActionAppwidgetUpdate)
			{
				AppWidgetManager mgr = AppWidgetManager.GetInstance(context);
				int[] ids = intent.Extras?.Get(AppWidgetManager.ExtraAppwidgetIds) as int[] ?? mgr.GetAppWidgetIds(new ComponentName(context, Java.Lang.Class.FromType(GetType())));
				OnUpdate(context, mgr, ids);
			}
		}

		public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
	}
}

namespace Android.Util
{
	/// <summary>Units for text sizes.</summary>
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }
}
