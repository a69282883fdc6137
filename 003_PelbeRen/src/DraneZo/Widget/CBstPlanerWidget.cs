/*
 * Registers the site-planner widget as a non-exported receiver of widget update broadcasts, with
 * its provider info from an XML resource, and names its update job.
 */
using Android.App;
using Android.Content;
using PlattformSpecific.Android.Widgets;

namespace DraneZo.Widget
{
	/// <summary>
	/// Home-screen widget of the PelbeRen app: the coming site-planner entries.
	/// </summary>
	[BroadcastReceiver(Label = "PelbeRen Baustellenplaner", Enabled = true, Exported = false)]
	[IntentFilter(new string[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
	[MetaData("android.appwidget.provider", Resource = "@xml/xam_bstplaner_widget_info")]
	public class CBstPlanerWidget : BaseListViewWidgetProvider
	{
		// Returns a new CBstPlanerWidgetUpdateJobService on each call; that class sets this
		// widget's job ID, title, tap activity and row service.
		protected override WidgetUpdateJobService GetWidgetUpdateJobService()
		{
			return new CBstPlanerWidgetUpdateJobService();
		}
	}
}
