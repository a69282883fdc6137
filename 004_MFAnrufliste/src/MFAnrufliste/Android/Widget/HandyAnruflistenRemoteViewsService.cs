/*
 * Declares the non-exported service, guarded by the BIND_REMOTEVIEWS permission, that supplies the
 * rows of the phone call-list widget by creating one HandyAnruflistenWidgetListViewProvider per
 * widget id.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using PlattformSpecific.Android.Widgets;

namespace MFAnrufliste.Android.Widget
{
    [Service
        (
            Permission = "android.permission.BIND_REMOTEVIEWS", 
            Exported = false
        )
    ]
    public class HandyAnruflistenRemoteViewsService
        : UpdateBaseTextListeWidget_Service
    {
        protected override WidgetListViewProvider CreateWidgetListViewProvider(Context context, int appWidgetId)
        {
            return new HandyAnruflistenWidgetListViewProvider(context, appWidgetId);
        }
    }
}
