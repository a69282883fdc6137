using Android.Appwidget;
using Android.Content;
using Android.Widget;

namespace PlattformSpecific.Android.Widgets
{
	/// <summary>
	/// Remote-views service of a list widget: hands out one row factory per widget instance.
	/// </summary>
	public abstract class UpdateBaseTextListeWidget_Service : RemoteViewsService
	{
		protected abstract WidgetListViewProvider CreateWidgetListViewProvider(Context context, int appWidgetId);

		public override IRemoteViewsFactory OnGetViewFactory(Intent intent)
		{
			int appWidgetId = intent.GetIntExtra(AppWidgetManager.ExtraAppwidgetId, AppWidgetManager.InvalidAppwidgetId);
			return CreateWidgetListViewProvider(this, appWidgetId);
		}
	}
}
