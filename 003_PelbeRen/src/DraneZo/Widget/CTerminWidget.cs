using Android.App;
using Android.Content;
using PlattformSpecific.Android.Widgets;

namespace DraneZo.Widget
{
	/// <summary>
	/// Home-screen widget of the PelbeRen app: the appointments of today and tomorrow.
	/// </summary>
	[BroadcastReceiver(Label = "PelbeRen Termine", Enabled = true, Exported = false)]
	[IntentFilter(new string[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
	[MetaData("android.appwidget.provider", Resource = "@xml/xam_termin_widget_info")]
	public class CTerminWidget : BaseListViewWidgetProvider
	{
		protected override WidgetUpdateJobService GetWidgetUpdateJobService()
		{
			return new CTerminWidgetUpdateJobService();
		}
	}
}
