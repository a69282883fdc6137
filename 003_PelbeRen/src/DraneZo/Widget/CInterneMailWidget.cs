using Android.App;
using Android.Content;
using PlattformSpecific.Android.Widgets;

namespace DraneZo.Widget
{
	/// <summary>
	/// Home-screen widget of the PelbeRen app: the internal mails, newest first.
	/// </summary>
	[BroadcastReceiver(Label = "PelbeRen interne Mail", Enabled = true, Exported = false)]
	[IntentFilter(new string[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
	[MetaData("android.appwidget.provider", Resource = "@xml/xam_interne_mail_widget_info")]
	public class CInterneMailWidget : BaseListViewWidgetProvider
	{
		protected override WidgetUpdateJobService GetWidgetUpdateJobService()
		{
			return new CInterneMailWidgetUpdateJobService();
		}
	}
}
