/*
 * Configures the job that refreshes the phone call-list widget: job id 1, MainActivity as the tap
 * target, a fixed title, HandyAnruflistenRemoteViewsService as the row source and
 * HandyAnruflistenWidget as the widget component.
 */
using System;
using Android.App;
using Android.Content;
using PlattformSpecific.Android.Widgets;

namespace MFAnrufliste.Android.Widget
{
    [Service(Enabled = true, Exported = true,
         Permission = "android.permission.BIND_JOB_SERVICE")]
    public class HandyAnruflistenWidgetUpdateJobService
        : WidgetUpdateJobService_TextList
    {
        protected override int GetJobID()
        {
            // Job ids must be unique among the jobs this app schedules.
            return 1;
        }

        protected override Type GetOnClickActivity()
        {
            return typeof(MainActivity);
        }

        protected override string GetTitle()
        {
            return "Handy Anrufliste";
        }

        protected override Type GetUpdateServiceType()
        {
            return typeof(HandyAnruflistenRemoteViewsService);
        }

        protected override ComponentName GetWidgetComponentName(Context context)
        {
            return new ComponentName(context, Java.Lang.Class.FromType(typeof(HandyAnruflistenWidget)));
        }
    }
}
