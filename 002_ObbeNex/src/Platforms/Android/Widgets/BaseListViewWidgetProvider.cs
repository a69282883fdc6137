using Android.Appwidget;
using Android.Content;

namespace PlattformSpecific.Android.Widgets
{
	/// <summary>
	/// Widget provider of a list widget: an update broadcast schedules the widget's update job.
	/// </summary>
	public abstract class BaseListViewWidgetProvider : AppWidgetProvider
	{
		protected abstract WidgetUpdateJobService GetWidgetUpdateJobService();

		public override void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
		{
			CGlobalContextVerwaltung_Android.AddContext(context);
			base.OnUpdate(context, appWidgetManager, appWidgetIds);
			UpdateAllWidgets(context);
		}

		/// <summary>
		/// Updates every placed instance of this widget (through its update job).
		/// </summary>
		public void UpdateAllWidgets(Context context)
		{
			GetWidgetUpdateJobService().PlaneAktualisierung(context);
		}
	}
}
