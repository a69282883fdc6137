using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PlattformSpecific.GalleryAccess
{
	/// <summary>
	/// Reads the device's photo gallery: a folder (set by the platform layer or host) whose
	/// pictures form the top level and whose subfolders are the albums.
	/// </summary>
	public static class CGalleryAccess
	{
		private static readonly string[] m_BildEndungen = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp", ".heic" };

		/// <summary>
		/// Folder of the photo gallery; null or empty: the device has none.
		/// </summary>
		public static string m_strGalleryDirectory = null;

		/// <summary>
		/// True when reading the gallery needs the storage read/write permissions.
		/// </summary>
		public static bool m_bUseXamarinPermissionsReadWriteStorage = false;

		public static bool UseXamarinPermissionsReadWriteStorage()
		{
			return m_bUseXamarinPermissionsReadWriteStorage;
		}

		public static T_GalleryPermission HasGallery()
		{
			if (string.IsNullOrEmpty(m_strGalleryDirectory) || !Directory.Exists(m_strGalleryDirectory))
				return T_GalleryPermission.No;
			return T_GalleryPermission.Yes;
		}

		/// <summary>
		/// Fills Root with the gallery. It reads on the calling thread (the page calls it from its
		/// loading task) and returns a finished task; a read error is shown in the folder it
		/// happened in.
		/// </summary>
		public static Task BuildGallery(CGalleryDirectoryItemBase Root)
		{
			if (HasGallery() != T_GalleryPermission.Yes)
			{
				Root.SetFehler("Keine Foto-Galerie verfügbar.");
				return Task.CompletedTask;
			}
			AddVerzeichnis(Root, new DirectoryInfo(m_strGalleryDirectory));
			return Task.CompletedTask;
		}

		private static void AddVerzeichnis(CGalleryDirectoryItemBase DirItem, DirectoryInfo Dir)
		{
			try
			{
				foreach (DirectoryInfo SubDir in Dir.GetDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase))
				{
					// Hidden folders (".thumbnails" and the like) are no albums.
					if (SubDir.Name.StartsWith("."))
						continue;
					CGalleryDirectoryItemBase SubDirItem = new CGalleryDirectoryItemBase(SubDir.Name);
					AddVerzeichnis(SubDirItem, SubDir);
					DirItem.AddSubDir(SubDirItem);
				}
				foreach (FileInfo File in Dir.GetFiles())
				{
					if (m_BildEndungen.Contains(File.Extension.ToLowerInvariant()))
						DirItem.Add(new CGalleryPictureItem_Datei(File));
				}
			}
			catch (Exception ex)
			{
				DirItem.SetFehler(ex.Message);
			}
		}
	}

	/// <summary>
	/// Picture of the device gallery stored as a file outside the app; it is copied when taken over.
	/// </summary>
	internal class CGalleryPictureItem_Datei : CGalleryPictureItemBase
	{
		private readonly FileInfo m_File;
		private string m_KurzName;

		public CGalleryPictureItem_Datei(FileInfo _File)
		{
			m_File = _File;
			m_Name = _File.FullName;
			m_KurzName = _File.Name;
			m_Date = _File.LastWriteTime;
		}

		public override string GetNameShort()
		{
			return m_KurzName;
		}

		public override void SetNewNameShort(string NewShortName)
		{
			m_KurzName = NewShortName;
		}

		public override bool WriteTo(Stream outstream)
		{
			try
			{
				using (Stream srcstream = m_File.OpenRead())
					srcstream.CopyTo(outstream);
				return true;
			}
			catch (Exception)
			{
			}
			return false;
		}

		public override bool IsAlreadyLokalFile(out string FullName)
		{
			FullName = null;
			return false;
		}

		/// <summary>
		/// The whole file serves as thumbnail; null when it cannot be read.
		/// </summary>
		protected override byte[] GetThumbnailData()
		{
			try
			{
				return File.ReadAllBytes(m_File.FullName);
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
