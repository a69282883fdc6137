using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using PlattformSpecific.PDF;

namespace PlattformSpecific
{
	/// <summary>
	/// Registry of the platform services the shared code asks for (map helper, PDF viewer, default
	/// font, external storage) and entry point of the platform-only actions (battery and
	/// notification settings, opening a file in another app, handing an action to PelbeRen).
	/// The platform layer or a host replaces the instance with Init(subclass); what no subclass
	/// overrides answers as a platform without that feature.
	/// </summary>
	public class CPlattformSpecific
	{
		#region Current

		private static CPlattformSpecific _Current = new CPlattformSpecific();

		public static CPlattformSpecific Current
		{
			get { return _Current; }
		}

		/// <summary>
		/// null restores the plain instance.
		/// </summary>
		public static void Init(CPlattformSpecific _Impl)
		{
			_Current = _Impl ?? new CPlattformSpecific();
		}
		#endregion

		#region Registrierte Helfer

		/// <summary>
		/// null: the platform has no map app; the map actions then give no Uri.
		/// </summary>
		public IMapLocationHelper m_MapLocationHelper = null;

		/// <summary>
		/// null: PDF files cannot be shown on this platform.
		/// </summary>
		public IPDF_Plattform m_PDF = null;

		/// <summary>
		/// Font family for HTML content; null or empty keeps the web view's own font.
		/// </summary>
		public string m_DefaultFontFamily = null;

		/// <summary>
		/// Folder for photos on the external storage; null or empty means there is none.
		/// </summary>
		public static string? m_strDirExternalStorage = null;
		#endregion

		#region Datei in externer App öffnen

		public static bool SupportOpenInExternalApp()
		{
			return Current.SupportOpenInExternalApp_Impl();
		}

		/// <summary>
		/// Returns true when the file was handed to another app; otherwise Fehler says why.
		/// </summary>
		public static bool OpenInExternalApp(string FullPath, out string Fehler)
		{
			return Current.OpenInExternalApp_Impl(FullPath, out Fehler);
		}

		/// <summary>
		/// Files are handed on through the MAUI launcher, which every platform offers.
		/// </summary>
		protected virtual bool SupportOpenInExternalApp_Impl()
		{
			return true;
		}

		/// <summary>
		/// The launcher runs asynchronously: an error it reports at once is returned, a later
		/// result cannot be awaited here because the caller runs on the UI thread.
		/// </summary>
		protected virtual bool OpenInExternalApp_Impl(string FullPath, out string Fehler)
		{
			try
			{
				Task<bool> TaskOpen = Launcher.Default.OpenAsync(new OpenFileRequest(Path.GetFileName(FullPath), new ReadOnlyFile(FullPath)));
				if (TaskOpen.IsFaulted)
				{
					Fehler = TaskOpen.Exception?.InnerException?.Message ?? "Die Datei konnte nicht geöffnet werden.";
					return false;
				}
				if (TaskOpen.IsCompletedSuccessfully && !TaskOpen.Result)
				{
					Fehler = "Es wurde keine App zum Öffnen der Datei gefunden.";
					return false;
				}
				Fehler = null;
				return true;
			}
			catch (Exception ex)
			{
				Fehler = ex.Message;
				return false;
			}
		}
		#endregion

		#region Energiesparen (Battery optimization)

		/// <summary>
		/// True when the platform can tell whether battery optimization is on for this app.
		/// </summary>
		public static bool HabeBatteryOptimizationInformation()
		{
			return Current.HabeBatteryOptimizationInformation_Impl();
		}

		public static bool BatteryOptimizationAngeschaltet()
		{
			return Current.BatteryOptimizationAngeschaltet_Impl();
		}

		public static string GetMessageTextBatteryOptimization()
		{
			return Current.GetMessageTextBatteryOptimization_Impl();
		}

		/// <summary>
		/// Opens the settings screen; OnChanged is called when the setting may have changed. False
		/// when the screen could not be opened.
		/// </summary>
		public static bool StarteKonfigurationTextBatteryOptimization(Action OnChanged)
		{
			return Current.StarteKonfigurationTextBatteryOptimization_Impl(OnChanged);
		}

		protected virtual bool HabeBatteryOptimizationInformation_Impl()
		{
			return false;
		}

		protected virtual bool BatteryOptimizationAngeschaltet_Impl()
		{
			return false;
		}

		protected virtual string GetMessageTextBatteryOptimization_Impl()
		{
			return "";
		}

		protected virtual bool StarteKonfigurationTextBatteryOptimization_Impl(Action OnChanged)
		{
			return false;
		}
		#endregion

		#region Benachrichtigungen (Notification information)

		/// <summary>
		/// True when the platform can tell whether the app may show notifications.
		/// </summary>
		public static bool HabeNotificationInformation()
		{
			return Current.HabeNotificationInformation_Impl();
		}

		public static bool NotificationInformationAngeschaltet()
		{
			return Current.NotificationInformationAngeschaltet_Impl();
		}

		public static string GetMessageTextNotificationInformation()
		{
			return Current.GetMessageTextNotificationInformation_Impl();
		}

		/// <summary>
		/// Opens the notification settings. Fehler empty: started. Otherwise Fehler is shown, and
		/// a Handler (with the button text Aktion) offers a follow-up the user may run.
		/// </summary>
		public static (string Fehler, Action Handler, string Aktion) StarteKonfigurationNotificationInformation(Action OnChanged)
		{
			return Current.StarteKonfigurationNotificationInformation_Impl(OnChanged);
		}

		protected virtual bool HabeNotificationInformation_Impl()
		{
			return false;
		}

		protected virtual bool NotificationInformationAngeschaltet_Impl()
		{
			return true;
		}

		protected virtual string GetMessageTextNotificationInformation_Impl()
		{
			return "";
		}

		protected virtual (string Fehler, Action Handler, string Aktion) StarteKonfigurationNotificationInformation_Impl(Action OnChanged)
		{
			return ("Die Einstellung der Benachrichtigungen gibt es auf dieser Plattform nicht.", null, null);
		}
		#endregion

		#region Aktion an PelbeRen übergeben

		/// <summary>
		/// Intent action and extras of an action handed to PelbeRen; the receiver builds its
		/// start data (Befehl, Hinweistext, Dateien) from these extras.
		/// </summary>
		public const string m_IntentActionPelbeRen = "de.belnera.PelbeRen.DoAction";
		public const string m_ExtraBefehl = "Befehl";
		public const string m_ExtraHinweistext = "Hinweistext";
		public const string m_ExtraDateien = "Dateien";

		/// <summary>
		/// True when actions can be handed to other apps on this platform.
		/// </summary>
		public static bool DoSupportActionPelbeRen()
		{
			return Current.SupportIntentAnAndereApp_Impl();
		}

		/// <summary>
		/// Hands the command (e.g. "Terminnotiz", "iMail", "iMailDocChat"), its text and the
		/// documents (joined with ";") to the PelbeRen app. False with Fehler when it failed.
		/// </summary>
		public static bool DoActionPelbeRen(string Befehl, string Text, string Dokumente, out string Fehler)
		{
			if (!Current.SupportIntentAnAndereApp_Impl())
			{
				Fehler = "Die Übergabe an PelbeRen wird auf dieser Plattform nicht unterstützt.";
				return false;
			}
			var Extras = new Dictionary<string, string>()
			{
				{ m_ExtraBefehl, Befehl ?? "" },
				{ m_ExtraHinweistext, Text ?? "" },
				{ m_ExtraDateien, Dokumente ?? "" },
			};
			return Current.SendeIntentAnAndereApp_Impl(m_IntentActionPelbeRen, Extras, out Fehler);
		}

		protected virtual bool SupportIntentAnAndereApp_Impl()
		{
			return false;
		}

		/// <summary>
		/// Starts the app that handles Action with the given string extras.
		/// </summary>
		protected virtual bool SendeIntentAnAndereApp_Impl(string Action, IReadOnlyDictionary<string, string> Extras, out string Fehler)
		{
			Fehler = "Die Übergabe an andere Apps wird auf dieser Plattform nicht unterstützt.";
			return false;
		}
		#endregion
	}
}
