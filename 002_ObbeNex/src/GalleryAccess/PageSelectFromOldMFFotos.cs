/*
 * Lists JPEG photos stored by the app itself rather than by the system gallery. Two sources are
 * scanned: the Pictures folder in public storage and the VonGallerie folder in app data. Each is
 * walked recursively and every .jpg file is wrapped as a CGalleryPictureItem_DirectFile. AddSubDir
 * returns the item it is given, so pictures from all folders and subfolders are added directly to
 * m_MainItem.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using PlattformSpecific.GalleryAccess;
using System;
using System.Collections.Generic;

namespace ObbeNex.GalleryAccess
{
	public class PageSelectFromOldMFFotos : PageSelectFromFotoGalleryBase
	{
		/// <summary>
		/// Folder name that PageSerienaufnahme passes to the capture helper.
		/// </summary>
		public const string m_PathFotos_FotoDoku = "MF_FotoDoku";
		public const string m_PathFotos_InterneMail = "MF_InterneMail";

        public PageSelectFromOldMFFotos(ISelectFromFotoGallery _SelectFromFotoGallery)
			: base(_SelectFromFotoGallery, "Alte Fotodokumentation")
		{
		}

		protected override void BuildGallery_CanBlock()
        {
			AddFotos(m_MainItem, MFFSFileSystem.Current.Public, "Pictures", "direkt aufgenommen");
			AddFotos(m_MainItem, MFFSFileSystem.Current.AppData, "VonGallerie", "über Galerie gewählt");
		}

		private static CGalleryDirectoryItemBase AddSubDir(CGalleryDirectoryItemBase ParentItem, string PublicName)
        {
			return ParentItem;
		}

		private void AddFotos(CGalleryDirectoryItemBase ParentItem, MFFSDirectory ParentDir, string SubDirName, string PublicName)
        {
			CGalleryDirectoryItemBase SubDir = AddSubDir(ParentItem, PublicName);
			try
			{
				// CreateSubdirectory creates the folder if it is missing. Wait blocks until the
				// recursive scan has finished, and any failure leaves that source without entries.
				AddFotos(SubDir, ParentDir.CreateSubdirectory(SubDirName)).Wait();
			}
			catch (Exception ) 
			{ 
            }
        }

		private async System.Threading.Tasks.Task AddFotos(CGalleryDirectoryItemBase ParentItem, MFFSDirectory Dir)
		{
            if (!Dir.Exists)
				return;

			// Subdirectories are scanned before the files of the same directory, and the "." and
			// ".." entries are skipped so the walk cannot loop back on itself.
			IEnumerable <MFFSDirectory>? allSubDir = Dir.GetDirectories();
			foreach (MFFSDirectory subDir in allSubDir)
			{
				if (CCompare.Compare(subDir.Name, ".") != 0 && CCompare.Compare(subDir.Name, "..") != 0)
				{
					CGalleryDirectoryItemBase NewDirItem = AddSubDir(ParentItem, subDir.Name);
				
					await AddFotos(NewDirItem, subDir);
				}
			}
			foreach (MFFSFile File in Dir.GetFiles())
			{
				AddFoto(ParentItem, File);
			}
		}

		private void AddFoto(CGalleryDirectoryItemBase ParentItem, MFFSFile File)
        {
			try
			{
				// Only files whose extension compares equal to jpg, ignoring case, become items. A
				// file that fails here is skipped.
				if (CCompare.CompareNoCase(CFileHelper.GetExtension(File.Name), "jpg") != 0)
					return;
				CGalleryPictureItem_DirectFile NewItem = new CGalleryPictureItem_DirectFile(File);
				ParentItem.Add(NewItem);
			}
			catch (Exception )
            {
            }
        }
	}
}
