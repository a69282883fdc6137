// Phone stand-in (stubs/Host): the phone's side of MAUI Essentials (file system, app/device info, preferences, launchers, permissions, picked files).
using System.Reflection;
using HarmonyLib;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Host
{
	/// <summary>
	/// Plugs the phone's Essentials into MAUI's portable build (which throws until an implementation
	/// is set) through the internal SetCurrent/SetDefault hooks. Each app process gets its own data
	/// folder and preference file; requests to other apps (browser, mail, share, dialer) are recorded
	/// in CHostAusgabe so the console shows them.
	/// </summary>
	public static class CEssentials
	{
		public static void Einstecken(CHostApp App, string AppOrdner, string GeraetOrdner)
		{
			Setze(typeof(FileSystem), "SetCurrent", new CFileSystem(AppOrdner, App.m_PaketDateienOrdner));
			Setze(typeof(AppInfo), "SetCurrent", new CAppInfo(App));
			Setze(typeof(DeviceInfo), "SetCurrent", new CDeviceInfo());
			Setze(typeof(DeviceDisplay), "SetCurrent", new CDeviceDisplay());
			Setze(typeof(Connectivity), "SetCurrent", new CConnectivity());
			Setze(typeof(Preferences), "SetDefault", new CPreferences(Path.Combine(AppOrdner, "shared_prefs.json")));
			Setze(typeof(Launcher), "SetDefault", new CLauncher());
			Setze(typeof(Browser), "SetDefault", new CBrowser());
			Setze(typeof(PhoneDialer), "SetDefault", new CPhoneDialer());
			Setze(typeof(Email), "SetDefault", new CEmail());
			Setze(typeof(Share), "SetDefault", new CShare());
			Setze(typeof(Clipboard), "SetDefault", new CClipboard(Path.Combine(GeraetOrdner, "clipboard.txt")));
			Setze(typeof(MediaPicker), "SetDefault", new CMediaPicker());
			Setze(typeof(Geolocation), "SetDefault", new CGeolocation(Path.Combine(GeraetOrdner, "standort.txt")));
			CPlattformAntworten.Einsetzen();
		}

		static void Setze(Type Fassade, string Methode, object Implementierung)
		{
			MethodInfo M = Fassade.GetMethod(Methode, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			M.Invoke(null, new[] { Implementierung });
		}

		/// <summary>
		/// What MAUI's portable build throws with no hook to plug into, patched with Harmony and answered
		/// as Android does here: every permission is granted (as Context.CheckSelfPermission answers), and
		/// a picked or taken file (FileResult) opens its path for reading.
		/// </summary>
		static class CPlattformAntworten
		{
			/// <summary>Once a process: Essentials plugged in again (tests in one process) keep the patches.</summary>
			public static void Einsetzen()
			{
				if (Harmony.HasAnyPatches("Host.CEssentials"))
					return;
				var H = new Harmony("Host.CEssentials");
				Type Basis = typeof(Permissions.BasePlatformPermission);
				foreach (string Methode in new[] { "CheckStatusAsync", "RequestAsync" })
					H.Patch(AccessTools.Method(Basis, Methode), new HarmonyMethod(typeof(CPlattformAntworten), nameof(Erlaubt)));
				H.Patch(AccessTools.Method(Basis, "ShouldShowRationale"), new HarmonyMethod(typeof(CPlattformAntworten), nameof(KeineBegruendung)));
				H.Patch(AccessTools.Method(Basis, "EnsureDeclared"), new HarmonyMethod(typeof(CPlattformAntworten), nameof(Deklariert)));
				H.Patch(AccessTools.Method(typeof(FileBase), "PlatformOpenReadAsync"), new HarmonyMethod(typeof(CPlattformAntworten), nameof(DateiOeffnen)));
			}

			/// <summary>
			/// Every permission check and request answers Granted at once, where Android may ask
			/// the user and can answer Denied.
			/// </summary>
			static bool Erlaubt(ref Task<PermissionStatus> __result)
			{
				__result = Task.FromResult(PermissionStatus.Granted);
				return false;
			}

			/// <summary>
			/// Always false here, where Android answers true once the user has denied the
			/// permission before, so apps never show their explanation.
			/// </summary>
			static bool KeineBegruendung(ref bool __result)
			{
				__result = false;
				return false;
			}

			/// <summary>
			/// Returning false skips the check, so a permission missing from the app's manifest is
			/// not reported, unlike MAUI on Android, which throws for it.
			/// </summary>
			static bool Deklariert() { return false; }

			static bool DateiOeffnen(FileBase __instance, ref Task<Stream> __result)
			{
				__result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
				return false;
			}
		}

		/// <summary>The app's data and cache folders (Android: files/ and cache/ of the package).</summary>
		class CFileSystem : IFileSystem
		{
			readonly string m_PaketDateien;
			public CFileSystem(string AppOrdner, string PaketDateien)
			{
				AppDataDirectory = Directory.CreateDirectory(Path.Combine(AppOrdner, "files")).FullName;
				CacheDirectory = Directory.CreateDirectory(Path.Combine(AppOrdner, "cache")).FullName;
				m_PaketDateien = PaketDateien;
			}
			public string CacheDirectory { get; }
			public string AppDataDirectory { get; }
			string Paketpfad(string Datei) { return m_PaketDateien == null ? null : Path.Combine(m_PaketDateien, Datei); }
			public Task<Stream> OpenAppPackageFileAsync(string filename)
			{
				string Pfad = Paketpfad(filename);
				if (Pfad == null || !File.Exists(Pfad))
					throw new FileNotFoundException("app package file not found", filename);
				return Task.FromResult<Stream>(File.OpenRead(Pfad));
			}
			public Task<bool> AppPackageFileExistsAsync(string filename)
			{
				string Pfad = Paketpfad(filename);
				return Task.FromResult(Pfad != null && File.Exists(Pfad));
			}
		}

		class CAppInfo : IAppInfo
		{
			readonly CHostApp m_App;
			public CAppInfo(CHostApp App) { m_App = App; }
			public string PackageName => m_App.m_Paket ?? m_App.m_Name;
			public string Name => m_App.m_Name;
			public string VersionString => m_App.m_Version;
			/// <summary>
			/// A version string that does not parse gives 1.0; the build string then follows it, so
			/// "2.3.4" gives "4" and "1.0" (no build part) gives "1". On Android the build string
			/// is the package's version code instead.
			/// </summary>
			public Version Version => Version.TryParse(m_App.m_Version, out var v) ? v : new Version(1, 0);
			public string BuildString => Version.Build < 0 ? "1" : Version.Build.ToString();
			public void ShowSettingsUI() { CHostAusgabe.SystemAnfrage("app settings of " + Name + " opened"); }
			/// <summary>
			/// Always Light, where Android follows the system's dark mode setting.
			/// </summary>
			public AppTheme RequestedTheme => AppTheme.Light;
			public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
			public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
		}

		/// <summary>The phone: an Android phone, as the apps' platform checks expect.</summary>
		class CDeviceInfo : IDeviceInfo
		{
			public string Model => "Host phone";
			public string Manufacturer => "stubs/Host";
			public string Name => Environment.MachineName;
			public string VersionString => "14";
			public Version Version => new Version(14, 0);
			public DevicePlatform Platform => DevicePlatform.Android;
			public DeviceIdiom Idiom => DeviceIdiom.Phone;
			public DeviceType DeviceType => DeviceType.Virtual;
		}

		class CDeviceDisplay : IDeviceDisplay
		{
			public bool KeepScreenOn { get; set; }
			/// <summary>
			/// Fixed values, and MainDisplayInfoChanged drops its handlers, so rotation and other
			/// display changes are never reported as they are on Android.
			/// </summary>
			public DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
			public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
		}

		class CConnectivity : IConnectivity
		{
			/// <summary>
			/// Always Wi-Fi with internet access, and ConnectivityChanged drops its handlers, so
			/// apps never see the network go away.
			/// </summary>
			public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
			public NetworkAccess NetworkAccess => NetworkAccess.Internet;
			public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
		}

		/// <summary>Preferences kept in one JSON file per app (Android: shared_prefs), per shared name.</summary>
		class CPreferences : IPreferences
		{
			readonly string m_Datei;
			readonly Dictionary<string, Dictionary<string, string>> m_Werte;
			public CPreferences(string Datei)
			{
				m_Datei = Datei;
				m_Werte = File.Exists(Datei)
					? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(Datei))
					: new Dictionary<string, Dictionary<string, string>>();
			}
			Dictionary<string, string> Bereich(string sharedName)
			{
				string Name = sharedName ?? "";
				if (!m_Werte.TryGetValue(Name, out var B))
					m_Werte[Name] = B = new Dictionary<string, string>();
				return B;
			}
			void Speichern() { File.WriteAllText(m_Datei, JsonSerializer.Serialize(m_Werte)); }
			public bool ContainsKey(string key, string sharedName = null) { lock (m_Werte) return Bereich(sharedName).ContainsKey(key); }
			public void Remove(string key, string sharedName = null) { lock (m_Werte) { Bereich(sharedName).Remove(key); Speichern(); } }
			public void Clear(string sharedName = null) { lock (m_Werte) { Bereich(sharedName).Clear(); Speichern(); } }
			public void Set<T>(string key, T value, string sharedName = null)
			{
				lock (m_Werte)
				{
					if (value == null)
						Bereich(sharedName).Remove(key);
					else
						Bereich(sharedName)[key] = JsonSerializer.Serialize(value);
					Speichern();
				}
			}
			public T Get<T>(string key, T defaultValue, string sharedName = null)
			{
				lock (m_Werte)
					return Bereich(sharedName).TryGetValue(key, out string Json) ? JsonSerializer.Deserialize<T>(Json) : defaultValue;
			}
		}

		class CLauncher : ILauncher
		{
			/// <summary>
			/// Every URI counts as openable and opening only records the request, where Android
			/// answers false when no app handles the URI.
			/// </summary>
			public Task<bool> CanOpenAsync(Uri uri) { return Task.FromResult(true); }
			public Task<bool> OpenAsync(Uri uri) { CHostAusgabe.SystemAnfrage("open " + uri); return Task.FromResult(true); }
			public Task<bool> OpenAsync(OpenFileRequest request) { CHostAusgabe.SystemAnfrage("open file " + request.File?.FullPath + " (" + request.Title + ")"); return Task.FromResult(true); }
			public Task<bool> TryOpenAsync(Uri uri) { return OpenAsync(uri); }
		}

		class CBrowser : IBrowser
		{
			public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) { CHostAusgabe.SystemAnfrage("browser " + uri); return Task.FromResult(true); }
		}

		class CPhoneDialer : IPhoneDialer
		{
			public bool IsSupported => true;
			public void Open(string number) { CHostAusgabe.SystemAnfrage("dialer " + number); }
		}

		class CEmail : IEmail
		{
			public bool IsComposeSupported => true;
			public Task ComposeAsync(EmailMessage message)
			{
				CHostAusgabe.SystemAnfrage($"e-mail to {string.Join(";", message?.To ?? new List<string>())}: {message?.Subject} | {message?.Body}"
					+ (message?.Attachments?.Count > 0 ? " | attachments: " + string.Join(", ", message.Attachments.Select(a => a.FullPath)) : ""));
				return Task.CompletedTask;
			}
		}

		class CShare : IShare
		{
			public Task RequestAsync(ShareTextRequest request) { CHostAusgabe.SystemAnfrage("share text: " + request.Title + " | " + request.Text + " " + request.Uri); return Task.CompletedTask; }
			public Task RequestAsync(ShareFileRequest request) { CHostAusgabe.SystemAnfrage("share file: " + request.Title + " | " + request.File?.FullPath); return Task.CompletedTask; }
			public Task RequestAsync(ShareMultipleFilesRequest request) { CHostAusgabe.SystemAnfrage("share files: " + request.Title + " | " + string.Join(", ", request.Files.Select(f => f.FullPath))); return Task.CompletedTask; }
		}

		/// <summary>The clipboard is the phone's, shared by the apps (a file in the device folder).</summary>
		class CClipboard : IClipboard
		{
			readonly string m_Datei;
			public CClipboard(string Datei) { m_Datei = Datei; }
			public bool HasText => File.Exists(m_Datei);
			public event EventHandler<EventArgs> ClipboardContentChanged;
			public Task SetTextAsync(string text)
			{
				if (text == null) File.Delete(m_Datei); else File.WriteAllText(m_Datei, text);
				CHostAusgabe.SystemAnfrage("clipboard: " + text);
				// Raised only for text set through this process; another app writing the shared
				// file raises nothing here, unlike Android's clipboard listener.
				ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
				return Task.CompletedTask;
			}
			public Task<string> GetTextAsync() { return Task.FromResult(HasText ? File.ReadAllText(m_Datei) : null); }
		}

		/// <summary>Picking or taking a photo asks the user for a file path (a dialog answered with "answer PATH" or "answer cancel").</summary>
		class CMediaPicker : IMediaPicker
		{
			public bool IsCaptureSupported => true;
			async Task<FileResult> Frage(string Titel)
			{
				string Pfad = await CDialoge.Datei(Titel);
				return string.IsNullOrEmpty(Pfad) ? null : new FileResult(Pfad);
			}
			async Task<List<FileResult>> FrageListe(string Titel)
			{
				FileResult F = await Frage(Titel);
				return F == null ? new List<FileResult>() : new List<FileResult> { F };
			}
			public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) { return Frage(options?.Title ?? "pick photo"); }
			/// <summary>The camera writes each photo to a new file in the app's cache, as Android's capture does.</summary>
			public async Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null)
			{
				FileResult F = await Frage(options?.Title ?? "take photo");
				if (F == null)
					return null;
				string Foto = Path.Combine(FileSystem.CacheDirectory, Guid.NewGuid().ToString("N") + Path.GetExtension(F.FullPath));
				File.Copy(F.FullPath, Foto);
				return new FileResult(Foto);
			}
			public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) { return Frage(options?.Title ?? "pick video"); }
			public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) { return Frage(options?.Title ?? "take video"); }
			public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) { return FrageListe(options?.Title ?? "pick photos"); }
			public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) { return FrageListe(options?.Title ?? "pick videos"); }
		}

		/// <summary>The phone's position: "LAT LON" in standort.txt of the device folder; none there means location off.</summary>
		class CGeolocation : IGeolocation
		{
			readonly string m_Datei;
			public CGeolocation(string Datei) { m_Datei = Datei; }
			Location Lesen()
			{
				if (!File.Exists(m_Datei))
					return null;
				string[] Teile = File.ReadAllText(m_Datei).Split(new[] { ' ', ';', ',', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				return Teile.Length >= 2
					&& double.TryParse(Teile[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double Lat)
					&& double.TryParse(Teile[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double Lon)
					? new Location(Lat, Lon) { Timestamp = File.GetLastWriteTimeUtc(m_Datei) } : null;
			}
			public Task<Location> GetLastKnownLocationAsync() { return Task.FromResult(Lesen()); }
			/// <summary>
			/// The request's accuracy and timeout and the token are ignored; the file is read again
			/// on each call.
			/// </summary>
			public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) { return Task.FromResult(Lesen()); }
			public bool IsListeningForeground { get; private set; }
			public bool IsEnabled => File.Exists(m_Datei);
			public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged;
			public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed;
			/// <summary>
			/// Only sets the flag: LocationChanged and ListeningFailed are never raised, even when
			/// the file changes.
			/// </summary>
			public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) { IsListeningForeground = true; return Task.FromResult(true); }
			public void StopListeningForeground() { IsListeningForeground = false; }
		}
	}
}
