using Android.App;
using Android.Content;
using PlattformSpecific.Android.Widgets;

namespace DraneZo.Widget
{
	/// <summary>
	/// Update job of the internal-mail widget; bound through BIND_JOB_SERVICE by the system job scheduler.
	/// </summary>
	[Service(Enabled = true, Exported = true, Permission = "android.permission.BIND_JOB_SERVICE")]
	public class CInterneMailWidgetUpdateJobService : WidgetUpdateJobService_TextList
	{
		protected override int GetJobID()
		{
			return FenveLio.Android.CJobMain.InterneMailWidgetUpdateService_JOB_ID;
		}

		protected override Type GetOnClickActivity()
		{
			return typeof(MainActivity);
		}

		protected override string GetTitle()
		{
			return "interne Mail";
		}

		protected override Type GetUpdateServiceType()
		{
			return typeof(CInterneMailWidgetRemoteViewsService);
		}

		protected override ComponentName GetWidgetComponentName(Context context)
		{
			return new ComponentName(context, Java.Lang.Class.FromType(typeof(CInterneMailWidget)));
		}
	}

	/// <summary>
	/// Hands out the row factory of each internal-mail widget; only the system may bind it.
	/// </summary>
	[Service(Permission = "android.permission.BIND_REMOTEVIEWS", Exported = false)]
	public class CInterneMailWidgetRemoteViewsService : UpdateBaseTextListeWidget_Service
	{
		protected override WidgetListViewProvider CreateWidgetListViewProvider(Context context, int appWidgetId)
		{
			return new CInterneMailWidgetListViewProvider(context, appWidgetId);
		}
	}
}
