// Stand-in for Android.Content: Context, Intent, ComponentName, ContentResolver/ContentProvider,
// ContentValues and BroadcastReceiver, as far as the code calls them. Cross-app work (starting
// activities, provider look-up, broadcasts) goes through Android.Runtime.AndroidSystem.Current.
using Android.Database;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	/// <summary>Global information about the app environment.</summary>
	public abstract class Context
	{
		public const string NotificationService = "notification";
		public const string JobSchedulerService = "jobscheduler";
		public const string AppWidgetService = "appwidget";

		private ContentResolver m_ContentResolver;

		public virtual ContentResolver ContentResolver => m_ContentResolver ??= new ContentResolver(this);
		public virtual string PackageName => AndroidSystem.Current.GetPackageName(this);
		public virtual Context ApplicationContext => this;

		public virtual object GetSystemService(string name) => AndroidSystem.Current.GetSystemService(this, name);
		public virtual void StartActivity(Intent intent) => AndroidSystem.Current.StartActivity(this, intent);
		/// <summary>The phone grants an app's manifest permissions at install, so every check answers Granted.</summary>
		public virtual Android.Content.PM.Permission CheckSelfPermission(string permission) => Android.Content.PM.Permission.Granted;
		public virtual void SendBroadcast(Intent intent) => AndroidSystem.Current.SendBroadcast(this, intent);
		/// <summary>The app's own folder on the shared storage (Android/data/PACKAGE/files[/type]), created when missing.</summary>
		public virtual Java.IO.File GetExternalFilesDir(string type) =>
			new Java.IO.File(Directory.CreateDirectory(System.IO.Path.Combine(AndroidSystem.Current.GetExternalStorageDir(), "Android", "data", PackageName, "files", type ?? "")).FullName);
	}

	/// <summary>Context that forwards to another one (base of Activity, Application, Service).</summary>
	public class ContextWrapper : Context
	{
		private Context m_Base;
		public ContextWrapper() { }
		public ContextWrapper(Context baseContext) { m_Base = baseContext; }
		public Context BaseContext => m_Base;
		protected void AttachBaseContext(Context baseContext) { m_Base = baseContext; }
		public override Context ApplicationContext => m_Base?.ApplicationContext ?? this;
	}

	/// <summary>Flags of an intent that starts an activity.</summary>
	[Flags]
	public enum ActivityFlags
	{
		ClearTop = 0x04000000,
		NewTask = 0x10000000,
		SingleTop = 0x20000000,
	}

	/// <summary>A message naming an action or a component, with extras.</summary>
	public class Intent
	{
		private Bundle m_Extras;
		public string Action { get; set; }
		public ComponentName Component { get; set; }
		public ActivityFlags Flags { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Package { get; set; }

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(Context context, Type type) { Component = new ComponentName(context, Java.Lang.Class.FromType(type)); }
		public Intent(Intent o)
		{
			Action = o.Action; Component = o.Component; Flags = o.Flags; Data = o.Data; Package = o.Package;
			if (o.m_Extras != null) m_Extras = new Bundle(o.m_Extras);
		}

		/// <summary>A copy of the extras, or null when none were put.</summary>
		public Bundle Extras => m_Extras == null ? null : new Bundle(m_Extras);

		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetPackage(string package) { Package = package; return this; }
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
		public Intent SetComponent(ComponentName component) { Component = component; return this; }

		public Intent PutExtra(string name, string value) { (m_Extras ??= new Bundle()).PutString(name, value); return this; }
		public Intent PutExtra(string name, int value) { (m_Extras ??= new Bundle()).PutInt(name, value); return this; }
		public Intent PutExtra(string name, long value) { (m_Extras ??= new Bundle()).PutLong(name, value); return this; }
		public Intent PutExtra(string name, bool value) { (m_Extras ??= new Bundle()).PutBoolean(name, value); return this; }
		public Intent PutExtras(Bundle extras) { (m_Extras ??= new Bundle()).PutAll(extras); return this; }

		public bool HasExtra(string name) => m_Extras != null && m_Extras.ContainsKey(name);
		public string GetStringExtra(string name) => m_Extras?.GetString(name);
		public int GetIntExtra(string name, int defaultValue) => m_Extras == null ? defaultValue : m_Extras.GetInt(name, defaultValue);
		public long GetLongExtra(string name, long defaultValue) => m_Extras == null ? defaultValue : m_Extras.GetLong(name, defaultValue);
		public bool GetBooleanExtra(string name, bool defaultValue) => m_Extras == null ? defaultValue : m_Extras.GetBoolean(name, defaultValue);

		/// <summary>Copies the extras (and an unset action/data) of another intent into this one.</summary>
		public int FillIn(Intent other, int flags)
		{
			if (Action == null && other.Action != null) Action = other.Action;
			if (Data == null && other.Data != null) Data = other.Data;
			if (other.m_Extras != null) (m_Extras ??= new Bundle()).PutAll(other.m_Extras);
			return 0;
		}

		public override string ToString() => $"Intent {{ act={Action} cmp={Component} extras={m_Extras} }}";
	}

	/// <summary>Names a component: package plus class.</summary>
	public sealed class ComponentName
	{
		public string PackageName { get; }
		public string ClassName { get; }
		public Java.Lang.Class Class { get; }

		public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
		public ComponentName(Context context, Java.Lang.Class cls) { PackageName = context?.PackageName; Class = cls; ClassName = cls.Name; }

		public override bool Equals(object obj) => obj is ComponentName c && c.PackageName == PackageName && c.ClassName == ClassName;
		public override int GetHashCode() => HashCode.Combine(PackageName, ClassName);
		public override string ToString() => PackageName + "/" + ClassName;
	}

	/// <summary>Thrown when StartActivity finds no activity for the intent.</summary>
	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}

	/// <summary>Receives broadcast intents.</summary>
	public abstract class BroadcastReceiver
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	/// <summary>Manifest entry of a broadcast receiver.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Label { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
	}

	/// <summary>A set of column values for an insert.</summary>
	public sealed class ContentValues
	{
		private readonly Dictionary<string, object> m_Values = new();
		public ContentValues() { }
		public void Put(string key, string value) => m_Values[key] = value;
		public void Put(string key, int value) => m_Values[key] = value;
		public void Put(string key, long value) => m_Values[key] = value;
		public bool ContainsKey(string key) => m_Values.ContainsKey(key);
		public object Get(string key) => m_Values.TryGetValue(key, out object o) ? o : null;
		public string GetAsString(string key) => Get(key)?.ToString();
		public ICollection<string> KeySet() => m_Values.Keys;
		public int Size() => m_Values.Count;
	}

	/// <summary>
	/// Content provider of an app. Query with a Bundle maps its arguments onto the selection form, as
	/// Android does for providers that only implement that form.
	/// </summary>
	public abstract class ContentProvider
	{
		public Context Context { get; set; }
		public abstract ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);

		public virtual ICursor Query(Android.Net.Uri uri, string[] projection, Bundle queryArgs, CancellationSignal cancellationSignal)
		{
			string sort = null;
			if (queryArgs != null)
			{
				string[] cols = queryArgs.GetStringArray(ContentResolver.QueryArgSortColumns);
				if (cols != null && cols.Length > 0)
				{
					sort = string.Join(",", cols);
					if (queryArgs.ContainsKey(ContentResolver.QueryArgSortDirection))
						sort += queryArgs.GetInt(ContentResolver.QueryArgSortDirection) == ContentResolver.QuerySortDirectionDescending ? " DESC" : " ASC";
				}
				if (queryArgs.ContainsKey(ContentResolver.QueryArgLimit))
				{
					sort = (sort ?? "") + " LIMIT " + queryArgs.GetInt(ContentResolver.QueryArgLimit);
					if (queryArgs.ContainsKey(ContentResolver.QueryArgOffset))
						sort += " OFFSET " + queryArgs.GetInt(ContentResolver.QueryArgOffset);
				}
			}
			return Query(uri, projection, queryArgs?.GetString(ContentResolver.QueryArgSqlSelection), queryArgs?.GetStringArray(ContentResolver.QueryArgSqlSelectionArgs), sort?.Trim());
		}

		public virtual Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values) => throw new NotSupportedException("Insert " + uri);

		/// <summary>Stands in for OpenFile/ParcelFileDescriptor: a stream on the content behind the uri.</summary>
		public virtual Stream OpenStream(Android.Net.Uri uri, string mode) => throw new FileNotFoundException(uri.ToString());
	}

	/// <summary>Reaches content providers by the authority of a content:// uri.</summary>
	public class ContentResolver
	{
		public const string QueryArgLimit = "android:query-arg-limit";
		public const string QueryArgOffset = "android:query-arg-offset";
		public const string QueryArgSortColumns = "android:query-arg-sort-columns";
		public const string QueryArgSortDirection = "android:query-arg-sort-direction";
		public const string QueryArgSqlSelection = "android:query-arg-sql-selection";
		public const string QueryArgSqlSelectionArgs = "android:query-arg-sql-selection-args";
		public const int QuerySortDirectionAscending = 0;
		public const int QuerySortDirectionDescending = 1;

		private readonly Context m_Context;
		public ContentResolver(Context context) { m_Context = context; }

		private ContentProvider Find(Android.Net.Uri uri) => AndroidSystem.Current.FindProvider(m_Context, uri.Authority);

		/// <summary>Null when no provider is installed for the uri.</summary>
		public ICursor Query(Android.Net.Uri uri, string[] projection, Bundle queryArgs, CancellationSignal cancellationSignal)
			=> Find(uri)?.Query(uri, projection, queryArgs, cancellationSignal);

		public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
			=> Find(uri)?.Query(uri, projection, selection, selectionArgs, sortOrder);

		public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
			=> Find(url)?.Insert(url, values);

		public Stream OpenOutputStream(Android.Net.Uri uri)
		{
			ContentProvider p = Find(uri) ?? throw new FileNotFoundException("No content provider: " + uri);
			return p.OpenStream(uri, "w");
		}
	}
}

namespace Android.Content.PM
{
	/// <summary>Result of a permission check.</summary>
	public enum Permission { Denied = -1, Granted = 0 }

	/// <summary>Activity launch modes (manifest).</summary>
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	/// <summary>Configuration changes an activity handles itself (manifest).</summary>
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		ScreenLayout = 0x100,
		UiMode = 0x200,
		ScreenSize = 0x400,
		SmallestScreenSize = 0x800,
		Density = 0x1000,
	}
}
