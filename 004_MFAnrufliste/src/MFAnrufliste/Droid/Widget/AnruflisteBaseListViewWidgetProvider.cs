/*
 * Base for the call-list widget providers. Each OnUpdate first registers the Android features when
 * needed, then runs the standard list-widget update.
 */
using Android.Appwidget;
using Android.Content;
using MFAnrufliste.Droid.Base;
using PlattformSpecific.Android.Widgets;

namespace MFAnrufliste.Droid.Widget
{
    public abstract class AnruflisteBaseListViewWidgetProvider
        : BaseListViewWidgetProvider
    {
        public override void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            CSpecialAnruflisteFeatures_Android.InitGlobalBeiBedarf();
            base.OnUpdate(context, appWidgetManager, appWidgetIds);
        }
    }
}
