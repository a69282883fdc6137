/*
 * Lets the user take or pick photos. Each photo is copied into the app's photo folder, optionally
 * shrunk to JPEG and saved to the device album, and its path is returned as a CRelPath. OnTakeFoto
 * and OnSelectFromOSFotoGallery build options and pass a MediaPicker method to OnDoAction.
 * OnDoAction runs that method, copies the result with CopyToLocal, and converts the full path.
 * Permission requests guard the camera and the gallery. A missing device or refused permission is
 * reported as a toast and ends the flow with null, or without opening a page. The gallery menu
 * offers app pages for multi-select and old photos, or the system picker.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.GalleryAccess;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using PlattformSpecific;
using PlattformSpecific.GalleryAccess;
using PlattformSpecific.NotificationImpl;

using PlattformSpecific.PermissionHelper;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;



namespace ObbeNex.Foto
{
    public static class CFotoHelper
    {

		/// <summary>
		/// The extension is always replaced with .jpg because the data holds JPEG bytes. For
		/// example, "Foto1.heic" is stored as "Foto1.jpg".
		/// </summary>
		private static MFFSFile SaveAsJPG(SKData data, MFFSDirectory Dir, String Filename)
        {
			Filename = CFileHelper.GetFilenameWithoutExtension(Filename) + ".jpg";
			MFFSFile MFFile = Dir.CreateFile(Filename);
			using (System.IO.Stream f = MFFile.OpenWrite())
			{
				data.SaveTo(f);
			}
			return MFFile;
		}
		/// <summary>
		/// With options the name is Name plus the source extension, e.g. Name "Foto1" and
		/// "/x/IMG_7.heic" give "Foto1.heic". Without options or Name the picker's own file name gets
		/// the prefix "Img_", so the photos of a series keep their own files.
		/// </summary>
		private static string GetFilename(FileResult file, MFMediaPickerOptions Param)
		{
            if (Param != null && !string.IsNullOrEmpty(Param.Name))
            {
				return Param.Name + CFileHelper.GetExtension(file.FullPath);
			}
			return "Img_" + file.FileName;
		}

        /// <summary>
        /// A null Directory means the default "Pictures" folder. A MaxWidthHeight of 0 turns
        /// shrinking off. OnTakeFoto and OnSelectFromOSFotoGallery set only Title, so their photos
        /// go to "Pictures" unscaled and are sent to the album.
        /// </summary>
        internal class MFMediaPickerOptions : MediaPickerOptions
        {
			internal MFFSDirectory Directory;
			internal int MaxWidthHeight = 0;
			internal int CompressionQuality = 0;

			internal bool SaveToAlbum = true;
			internal string Name = "";
		}							  
		private static async Task<String> CopyToLocal(FileResult file, MFMediaPickerOptions Param)
		{
			try
			{
				// Used when no options or no directory are given. The folder sits under
				// MainDirFotos.
				MFFSDirectory SubDir = Param?.Directory;
				if (SubDir == null)
				{
					SubDir = MFFSFileSystem.Current.MainDirFotos.CreateSubdirectory("Pictures");
					SubDir.Create();
				}

				// Only the scaling branch clears this flag. In every other case the picked bytes
				// are copied unchanged.
				var bNeedSaveFromOriginal = true;
				string Filename = GetFilename(file, Param);
				MFFSFile Foto = null;
				using (System.IO.Stream myFileStram = await file.OpenReadAsync())
				{
					if (Param != null && Param.MaxWidthHeight > 0)
					{
						string Formate;
						SKSizeI Size;

						// The image is fitted into a square box of MaxWidthHeight. Size reports
						// the source size.
						var image = ImageWithZoom.CreateSKImage(myFileStram, out Formate, out Size, new SKSize(Param.MaxWidthHeight, Param.MaxWidthHeight));
						if (image != null)
						{
							// The JPEG is re-encoded only when either side exceeds the bound. With
							// a bound of 1600, a 4000x3000 photo is re-encoded at quality 90,
							// while a 1200x900 photo keeps its original bytes.
							if (Size.Width > Param.MaxWidthHeight || Size.Height > Param.MaxWidthHeight)
							{
								using (SKData encodedData = image.Encode(SKEncodedImageFormat.Jpeg, 90))
								{
									Foto = SaveAsJPG(encodedData, SubDir, Filename);
									bNeedSaveFromOriginal = false;
								}
							}
						}
					}

					if (bNeedSaveFromOriginal)
					{
						Foto = SubDir.CreateFile(Filename);
						using (System.IO.Stream outputStream = Foto.OpenWrite())
						{
							myFileStram.CopyTo(outputStream);
						}
					}
				}

				if (Foto != null)
				{
					if (Param != null && Param.SaveToAlbum)
					{
						// The album copy reads the whole file into memory. A failure is only
						// logged, and the local file is still returned.
						try
						{
							using (var stream = Foto.OpenRead())
							{
								using (var memoryStream = new MemoryStream())
								{
									stream.CopyTo(memoryStream);
									ObbeNex.Platforms.Android.SavePictureToAlbumService.SavePicture(memoryStream.ToArray(), Foto.Name);
								}
							}
						}
						catch (Exception exi)
						{
							CObject.TraceDebug(exi.Message);
						}
					}
					return Foto.FullName;
				}
			}
			catch (Exception ex)
			{
				// Any failure while copying is logged, and the method returns null.
				CObject.TraceDebug(ex.Message);
			}
			return null;
		}

		


		/// <summary>
		/// This matches the shape of MediaPicker's PickPhotoAsync and CapturePhotoAsync, so either
		/// can be passed to OnDoAction.
		/// </summary>
		private delegate Task<FileResult> T_Action(MediaPickerOptions Param);

		/// <summary>
		/// An exception from the picker is shown as a toast. A null file, as on cancel, or a failed
		/// copy gives null.
		/// </summary>
		private static async Task<CRelPath> OnDoAction(String Title, T_Action Action, MFMediaPickerOptions Param)
		{
			FileResult file = null;
			try
			{
				CObject.TraceDebug("CFotoHelper: Action gestartet");

				file = await Action(Param);
				CObject.TraceDebug("CFotoHelper: Action beendet");
			}
			catch (Exception ex)
			{
				CNotificator.DoShowToast(Title + ": es ist ein Fehler aufgetreten.\n" + ex.Message, ToastNotificatorDuration.Default);
				return null;
			}

			if (file != null)
			{

				#region Datei in Localen Ordner kopieren

				string FullFilename = await CopyToLocal(file, Param);

				#endregion

				if (!string.IsNullOrEmpty(FullFilename))
                {
					return GetAsRelPath(FullFilename);
				}
			}

			return null;
		}

		public static Task<bool> IsCameraAvailable()
        {
			return Task.FromResult<bool>(MediaPicker.Default.IsCaptureSupported);
		}
		public static Task<bool> IsPickFotoAvailable()                      
        {
			return Task.FromResult<bool>(true);
		}

		private static void AddPermissionsReadWriteStorage(List<Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission> Permissions)
        {
			// The storage read and write permissions are requested only when CGalleryAccess asks
			// for them. Otherwise the lists hold just Camera or Photos.
			if (CGalleryAccess.UseXamarinPermissionsReadWriteStorage())
			{
				Permissions.Add(new Microsoft.Maui.ApplicationModel.Permissions.StorageRead());
				Permissions.Add(new Microsoft.Maui.ApplicationModel.Permissions.StorageWrite());
			}
		}

		public static Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission[] GetFotoPermissions()
        {
			var Res = new List<Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission>();
			Res.Add(new Microsoft.Maui.ApplicationModel.Permissions.Camera());

			AddPermissionsReadWriteStorage(Res);
			return Res.ToArray();
		}

		public static Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission[] GetGalleryPermissions()
        {
			var Res = new List<Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission>();
			Res.Add(new Microsoft.Maui.ApplicationModel.Permissions.Photos());

			AddPermissionsReadWriteStorage(Res);
			return Res.ToArray();
		}

		/// <summary>
		/// An empty string from RequestPermissions means granted. Any other text is shown as a
		/// toast and gives false.
		/// </summary>
		public async static Task<bool> IsCameraAvailableAndHavePermissionMitNotification()
        {
			if (await IsCameraAvailable() == false)
			{
				CNotificator.DoShowToast("Keine Kamera gefunden", ToastNotificatorDuration.Default);
				return false;
			}
			var Perm = GetFotoPermissions();
			if (Perm.Length > 0)
			{
				var Res = await CPermissionHelper.RequestPermissions(Perm);
				if (!string.IsNullOrEmpty(Res))
				{
					CNotificator.DoShowToast(Res, ToastNotificatorDuration.Default);
					return false;
				}

			}
			return true;

		}

		/// <summary>
		/// Gallery permissions are requested before HasGallery is checked. NeedsPermissions asks
		/// once more, and PermissionDenied returns without a message.
		/// </summary>
		public static async Task OnSelectFromMFFotoGallery(PageBaseWithProgress Parent, ISelectFromFotoGallery OnSelectFromFotoGalleryInterface, bool _bMultiSelect = true)
		{
			var Rights = GetGalleryPermissions();

			if (Rights.Length > 0)
			{ 
				var Res = await CPermissionHelper.RequestPermissions(Rights);
				if (!string.IsNullOrEmpty(Res))
				{
					CNotificator.DoShowToast(Res, ToastNotificatorDuration.Default);
					return;
				}
			}

			switch (CGalleryAccess.HasGallery())
			{
				case T_GalleryPermission.NeedsPermissions:
					var Res = await CPermissionHelper.RequestPermissions(GetGalleryPermissions());
					if (!string.IsNullOrEmpty(Res))
                    {
						CNotificator.DoShowToast(Res, ToastNotificatorDuration.Default);
						return;
					}
					break;
				case T_GalleryPermission.Yes:
					break;
				case T_GalleryPermission.PermissionDenied:
					return;
				case T_GalleryPermission.No:
					CNotificator.DoShowToast("Keine Foto-Galerie verfügbar.", ToastNotificatorDuration.Default);
					return;
			}

			PageSelectFromFotoGallery Page = new PageSelectFromFotoGallery(OnSelectFromFotoGalleryInterface);
			Page.m_bMultiSelect = _bMultiSelect;
			Parent.StartNewPage(Page);
		}

		public static void OnSelectFromOldMFFotos(PageBaseWithProgress Parent, ISelectFromFotoGallery OnSelectFromFotoGalleryInterface)
		{
			Parent.StartNewPage(new PageSelectFromOldMFFotos(OnSelectFromFotoGalleryInterface));
		 	
		}

		public static async Task<CRelPath> OnSelectFromOSFotoGallery()
		{


				try
				{

					// Picking is offered only when IsCaptureSupported is true. Otherwise a toast
					// is shown and null is returned.
					if (MediaPicker.Default.IsCaptureSupported)
					{
						CObject.TraceDebug("CFotoHelper: Afrage MediaPicker.Default.PickPhotoAsync");
						MFMediaPickerOptions Param = new MFMediaPickerOptions();
						Param.Title = "Foto auswählen";
						return await OnDoAction("Foto auswählen", MediaPicker.Default.PickPhotoAsync, Param);
					}
				   else
					{
						CNotificator.DoShowToast("Pickfoto ist nicht verfügbar", ToastNotificatorDuration.Default);
					}
				}
				catch (Exception ex)
				{
					CNotificator.DoShowToast("Foto auswählen: es ist ein Fehler aufgetreten.\n" + ex.Message, ToastNotificatorDuration.Default);
				}


			return null;
		}

		public static async Task<CRelPath> OnTakeFoto(string Title)
		{
            try
            {
                if (await IsCameraAvailableAndHavePermissionMitNotification())
				{

					MFMediaPickerOptions Param = new MFMediaPickerOptions();
					Param.Title = Title;
					return await OnDoAction(Title, MediaPicker.Default.CapturePhotoAsync, Param);

				}
			}
			catch (Exception ex)
            {
				CNotificator.DoShowToast(Title + ": es ist ein Fehler aufgetreten.\n" + ex.Message, ToastNotificatorDuration.Default);
				return null;
			}

			return null;
		}

		/// <summary>
		/// Blank paths give null. Any other path is split into a CRelPath by InitFromFullPath.
		/// </summary>
		private static CRelPath GetAsRelPath(String Fullname)
		{
			if (String.IsNullOrWhiteSpace(Fullname))
				return null;

			CRelPath Res = new CRelPath("", "");
			Res.InitFromFullPath(Fullname);

			return Res;
		}	   

		public static async Task OnAction_MitGallerieWahl(PageBaseWithProgress Parent, ISelectFromFotoGallery OnSelectFromFotoGalleryInterface)
		{

			String[] buttons = { "MF Galerie mit Mehrfachauswahl", "Standardgalerie vom Betriebssystem", "Alte Fotodokumentation"};
			String strCancel = "Abbrechen";
			String Antw = await Parent.DisplayActionSheet("Galerie", strCancel, null, buttons);
			// Cancel, and an empty answer such as a dismissed sheet, do nothing.
			if (String.IsNullOrEmpty(Antw) || Antw.Equals(strCancel))
				return;

			// Answers are matched by label text. Any answer other than the first two buttons opens
			// the old-photos page.
			if (Antw.Equals(buttons[0]))
			{
				await CFotoHelper.OnSelectFromMFFotoGallery(Parent, OnSelectFromFotoGalleryInterface, true);
			}  
			else if (Antw.Equals(buttons[1]))
			{
				CRelPath File = await CFotoHelper.OnSelectFromOSFotoGallery();
				// File may be null when picking fails or is cancelled. It is passed on unchanged.
				OnSelectFromFotoGalleryInterface.AddFromFotoGallery(File);
			}
			else
			{
				CFotoHelper.OnSelectFromOldMFFotos(Parent, OnSelectFromFotoGalleryInterface);
			}

		}

		public static async Task OnSerienaufnahme(ISerienaufnahme Parent)
		{
                var MF_Parent = Parent.GetMainParent();
                // The series page opens on the main parent returned by GetMainParent.
                MF_Parent.StartNewPage(new PageSerienaufnahme(Parent));
        }

		public static async Task AddMenueEintraege(PageBaseWithProgress Parent, ISelectFromFotoGallery OnSelectFromFotoGalleryInterface)
		{
			// The "Galerie" button opens the same three-way choice as OnAction_MitGallerieWahl.
			Parent.AddMenuButton("Galerie", async () =>
			{
				await OnAction_MitGallerieWahl(Parent, OnSelectFromFotoGalleryInterface);
			}, false);

			Parent.AddMenuButton("Konfiguration", () =>
			{
				Parent.StartNewPage(new CPageFotoDokuKonfigurationMain());
			}, false);

		}

	}
}
