using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Widget;
using DesignerIDs = _Microsoft.Android.Resource.Designer.ResourceConstant;

namespace PlattformSpecific.Android.Widgets
{
	/// <summary>
	/// Update job of a text-list widget: title, the list filled by the remote-views service, a tap
	/// on the title opens the app, a tap on a row opens it with the row's start data.
	/// </summary>
	public abstract class WidgetUpdateJobService_TextList : WidgetUpdateJobService
	{
		protected abstract Type GetOnClickActivity();
		protected abstract string GetTitle();
		protected abstract Type GetUpdateServiceType();

		protected override void UpdateWidget(Context context, AppWidgetManager Manager, int appWidgetId)
		{
			RemoteViews Views = new RemoteViews(context.PackageName, DesignerIDs.Layout.widget_textliste);
			Views.SetTextViewText(DesignerIDs.Id.widget_titel, GetTitle());

			// One adapter intent per widget id (the data uri tells them apart), so each instance
			// gets its own row factory.
			Intent Adapter = new Intent(context, GetUpdateServiceType());
			Adapter.PutExtra(AppWidgetManager.ExtraAppwidgetId, appWidgetId);
			Adapter.SetData(global::Android.Net.Uri.Parse("widget://" + context.PackageName + "/" + appWidgetId));
			Views.SetRemoteAdapter(DesignerIDs.Id.widget_liste, Adapter);

			Intent Start = new Intent(context, GetOnClickActivity());
			Start.AddFlags(ActivityFlags.NewTask);
			Views.SetOnClickPendingIntent(DesignerIDs.Id.widget_titel, PendingIntent.GetActivity(context, appWidgetId, Start, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable));
			Views.SetPendingIntentTemplate(DesignerIDs.Id.widget_liste, PendingIntent.GetActivity(context, appWidgetId, Start, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable));

			Manager.UpdateAppWidget(appWidgetId, Views);
			Manager.NotifyAppWidgetViewDataChanged(new int[] { appWidgetId }, DesignerIDs.Id.widget_liste);
		}
	}
}
