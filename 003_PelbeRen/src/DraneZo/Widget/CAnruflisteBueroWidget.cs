using Android.App;
using Android.Content;
using PlattformSpecific.Android.Widgets;

namespace DraneZo.Widget
{
	/// <summary>
	/// Home-screen widget of the PelbeRen app: the office call list, newest first.
	/// </summary>
	[BroadcastReceiver(Label = "PelbeRen Anrufe Büro", Enabled = true, Exported = false)]
	[IntentFilter(new string[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
	[MetaData("android.appwidget.provider", Resource = "@xml/xam_anrufliste_buero_widget_info")]
	public class CAnruflisteBueroWidget : BaseListViewWidgetProvider
	{
		protected override WidgetUpdateJobService GetWidgetUpdateJobService()
		{
			return new CAnruflisteBueroWidgetUpdateJobService();
		}
	}
}
