/*
 * Registers the phone call-list widget receiver for APPWIDGET_UPDATE, described by the
 * xam_handy_anruflisten_widget_info resource. The base provider does the refresh work through the
 * job service returned here.
 */
using Android.Content;
using Android.App;
using MFAnrufliste.Droid.Widget;
using PlattformSpecific.Android.Widgets;

namespace MFAnrufliste.Android.Widget
{
    [BroadcastReceiver(Label = "MF Anrufe Handy", Enabled = true, Exported = false)]
    [IntentFilter(new string[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
    [MetaData("android.appwidget.provider", Resource = "@xml/xam_handy_anruflisten_widget_info")]
    public class HandyAnruflistenWidget
        : AnruflisteBaseListViewWidgetProvider
    {
        // A new job service instance is created on every call.
        protected override WidgetUpdateJobService GetWidgetUpdateJobService()
        {
            return new HandyAnruflistenWidgetUpdateJobService();
        }
    }
}
