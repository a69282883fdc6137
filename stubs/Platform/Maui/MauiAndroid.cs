// Stand-in for the Android-only MAUI types: MauiApplication, MauiAppCompatActivity, and
// UseMauiCompatibility() of the package Microsoft.Maui.Controls.Compatibility; plus the namespaces
// the code only imports (Microsoft.Maui.Graphics.Skia, Microsoft.Maui.Sensors).
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
	/// <summary>
	/// The Android application class of a MAUI app: OnCreate builds the MauiApp and resolves the
	/// IApplication from its services.
	/// </summary>
	public abstract class MauiApplication : Android.App.Application
	{
		protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) { }

		public static MauiApplication Current { get; private set; }
		public IServiceProvider Services { get; protected set; }
		public IApplication Application { get; protected set; }

		protected abstract MauiApp CreateMauiApp();

		public override void OnCreate()
		{
			Current = this;
			MauiApp app = CreateMauiApp();
			Services = app.Services;
			Application = Services.GetRequiredService<IApplication>();
			base.OnCreate();
		}
	}

	/// <summary>The activity that hosts MAUI's window (the host creates the window).</summary>
	public class MauiAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}
	}
}

namespace Microsoft.Maui.Controls.Compatibility.Hosting
{
	/// <summary>
	/// UseMauiCompatibility: switches on the compatibility layouts (Compatibility.Grid and others throw
	/// until it is on), as the package does through MAUI's internal CompatibilityCheck; no renderers are
	/// registered here.
	/// </summary>
	public static class AppHostBuilderExtensions
	{
		public static MauiAppBuilder UseMauiCompatibility(this MauiAppBuilder builder)
		{
			typeof(Microsoft.Maui.Controls.Grid).Assembly.GetType("Microsoft.Maui.Controls.Hosting.CompatibilityCheck")
				.GetMethod("UseCompatibility", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
				.Invoke(null, null);
			return builder;
		}
	}
}

namespace Microsoft.Maui.Graphics.Skia
{
	/// <summary>Keeps the namespace (imported, not used).</summary>
	internal static class NamespacePlaceholder { }
}

namespace Microsoft.Maui.Sensors
{
	/// <summary>Keeps the namespace (imported, not used).</summary>
	internal static class NamespacePlaceholder { }
}
