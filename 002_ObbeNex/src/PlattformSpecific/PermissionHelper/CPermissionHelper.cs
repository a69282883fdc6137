using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;

namespace PlattformSpecific.PermissionHelper
{
	/// <summary>
	/// Checks and requests runtime permissions through MAUI's Permissions.
	/// </summary>
	public static class CPermissionHelper
	{
		/// <summary>
		/// Asks for every permission not yet granted. Returns "" when all are granted, otherwise a
		/// text naming the missing ones.
		/// </summary>
		public static async Task<string> RequestPermissions(params Permissions.BasePlatformPermission[] PermissionArray)
		{
			List<string> Fehlend = new List<string>();
			foreach (Permissions.BasePlatformPermission Permission in PermissionArray)
			{
				PermissionStatus Status;
				try
				{
					Status = await Permission.CheckStatusAsync();
					if (Status != PermissionStatus.Granted)
					{
						// Requests must run on the main thread.
						Status = await MainThread.InvokeOnMainThreadAsync(() => Permission.RequestAsync());
					}
				}
				catch (PermissionException ex)
				{
					// The app does not declare this permission.
					return ex.Message;
				}
				if (Status != PermissionStatus.Granted)
				{
					Fehlend.Add(GetBezeichnung(Permission));
				}
			}
			if (Fehlend.Count == 0)
				return "";
			return "Fehlende Berechtigung: " + string.Join(", ", Fehlend);
		}

		/// <summary>
		/// True when every permission is granted already; asks for none.
		/// </summary>
		public static async Task<bool> CheckStatusPermissions(params Permissions.BasePlatformPermission[] PermissionArray)
		{
			foreach (Permissions.BasePlatformPermission Permission in PermissionArray)
			{
				if (await Permission.CheckStatusAsync() != PermissionStatus.Granted)
					return false;
			}
			return true;
		}

		private static string GetBezeichnung(Permissions.BasePlatformPermission Permission)
		{
			switch (Permission)
			{
				case Permissions.Camera:
					return "Kamera";
				case Permissions.Photos:
					return "Fotos";
				case Permissions.StorageRead:
					return "Speicher lesen";
				case Permissions.StorageWrite:
					return "Speicher schreiben";
				case Permissions.LocationWhenInUse:
					return "Standort";
				case Permissions.Microphone:
					return "Mikrofon";
				case Permissions.Speech:
					return "Spracherkennung";
				case Permissions.Phone:
					return "Telefon";
			}
			return Permission.GetType().Name;
		}
	}
}
