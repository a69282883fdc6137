// Stand-in for the Android system services that work between apps: the activity manager (StartActivity),
// broadcasts, the content-provider registry behind ContentResolver, and the per-app data folders.
// The phone host replaces AndroidSystem.Current with its own subclass to route these calls between apps;
// the plain default keeps everything inside the current process.
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;

namespace Android.Runtime
{
	/// <summary>
	/// Replaceable hook for everything Android does outside the calling app. Plain default: one app,
	/// providers registered in-process, data folders under a temp root.
	/// </summary>
	public class AndroidSystem
	{
		/// <summary>The current system; the host sets its own before starting an app.</summary>
		public static AndroidSystem Current { get; set; } = new AndroidSystem();

		private readonly Dictionary<string, ContentProvider> m_Providers = new(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, object> m_Services = new();

		/// <summary>Root folder holding the app's data folders (files, cache, external storage).</summary>
		public string m_DataRoot = Path.Combine(Path.GetTempPath(), "android-standin");

		/// <summary>Package name of the running app.</summary>
		public string m_PackageName = "app.standin";

		public AndroidSystem()
		{
			RegisterProvider(MediaStore_Authority, new MediaStoreProvider());
		}

		internal const string MediaStore_Authority = "media";

		public virtual string GetPackageName(Context ctx) => m_PackageName;

		/// <summary>Data folder of the app (what Context.DataDir / FilesDir sit under).</summary>
		public virtual string GetDataDir(Context ctx)
		{
			string dir = Path.Combine(m_DataRoot, GetPackageName(ctx));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Shared storage (/storage/emulated/0), used by MediaStore.</summary>
		public virtual string GetExternalStorageDir()
		{
			string dir = Path.Combine(m_DataRoot, "external");
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Starts the activity the intent names. Default: no other app is installed.</summary>
		public virtual void StartActivity(Context from, Intent intent)
		{
			throw new ActivityNotFoundException("No Activity found to handle " + intent);
		}

		/// <summary>Delivers a broadcast. Default: nobody else listens.</summary>
		public virtual void SendBroadcast(Context from, Intent intent)
		{
		}

		/// <summary>Toasts shown so far (text), in order; what the user saw.</summary>
		public readonly List<string> m_Toasts = new();

		/// <summary>Shows a toast. Default: keeps its text in m_Toasts.</summary>
		public virtual void ShowToast(Context ctx, string text, Android.Widget.ToastLength duration)
		{
			lock (m_Toasts)
				m_Toasts.Add(text);
		}

		/// <summary>Whether the user lets the app post notifications (the app's notification setting). Default: on.</summary>
		public virtual bool AreNotificationsEnabled(Context ctx) => true;

		/// <summary>Makes a provider reachable under its authority.</summary>
		public void RegisterProvider(string authority, ContentProvider provider)
		{
			lock (m_Providers)
				m_Providers[authority] = provider;
		}

		/// <summary>The provider for an authority, or null when none is installed.</summary>
		public virtual ContentProvider FindProvider(Context from, string authority)
		{
			lock (m_Providers)
				return m_Providers.TryGetValue(authority ?? "", out ContentProvider p) ? p : null;
		}

		/// <summary>System services by name (Context.NotificationService, "jobscheduler", ...); one instance each.</summary>
		public virtual object GetSystemService(Context ctx, string name)
		{
			lock (m_Services)
			{
				if (m_Services.TryGetValue(name, out object o))
					return o;
				o = name switch
				{
					Context.NotificationService => new NotificationManager(),
					Context.JobSchedulerService => new Android.App.Job.JobScheduler(ctx),
					Context.AppWidgetService => new Android.Appwidget.AppWidgetManager(),
					_ => null,
				};
				if (o != null)
					m_Services[name] = o;
				return o;
			}
		}
	}

	/// <summary>
	/// Minimal MediaStore: Insert creates an entry whose file lies under external storage at
	/// RelativePath/DisplayName; OpenOutputStream writes that file.
	/// </summary>
	internal class MediaStoreProvider : ContentProvider
	{
		private readonly Dictionary<long, string> m_Files = new();
		private long m_NextId = 1;

		public override Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
		{
			string rel = values.GetAsString(Android.Provider.MediaStore.IMediaColumns.RelativePath) ?? Android.OS.Environment.DirectoryPictures;
			string name = values.GetAsString(Android.Provider.MediaStore.IMediaColumns.DisplayName) ?? Guid.NewGuid().ToString("N");
			string dir = Path.Combine(AndroidSystem.Current.GetExternalStorageDir(), rel);
			Directory.CreateDirectory(dir);
			lock (m_Files)
			{
				long id = m_NextId++;
				m_Files[id] = Path.Combine(dir, name);
				return Android.Net.Uri.Parse(uri.ToString().TrimEnd('/') + "/" + id);
			}
		}

		public override Stream OpenStream(Android.Net.Uri uri, string mode)
		{
			lock (m_Files)
			{
				if (!long.TryParse(uri.LastPathSegment, out long id) || !m_Files.TryGetValue(id, out string path))
					throw new FileNotFoundException(uri.ToString());
				return mode.Contains('w') ? new FileStream(path, FileMode.Create, FileAccess.Write) : File.OpenRead(path);
			}
		}

		public override ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
	}

	/// <summary>How a wrapped Java handle is owned (MauiApplication constructor parameter).</summary>
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
		DoNotRegister = 16,
	}
}
