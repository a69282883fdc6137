/*
 * Represents a gallery picture backed directly by a file on local storage. Its name, short name
 * and date come from the file when the item is created. Both WriteTo and the thumbnail source read
 * the whole file, and the item reports itself as a local file.
 */
using ObbeNex.AcrIOReplacement;
using PlattformSpecific.GalleryAccess;
using System;
using System.Collections.Generic;

namespace ObbeNex.GalleryAccess
{
	class CGalleryPictureItem_DirectFile : CGalleryPictureItemBase
	{
		MFFSFile m_File;
		string m_KurzName;

		public CGalleryPictureItem_DirectFile(MFFSFile _File)
		{
			m_File = _File;
			m_Name = m_File.FullName;
			// The short name is held separately, so SetNewNameShort changes only the displayed
			// name and never the file on disk.
			m_KurzName = m_File.Name;
			m_Date = m_File.LastWriteTime;
		}

        public override string GetNameShort()
        {
            return m_KurzName;
        }

        public override void SetNewNameShort(string NewShortName)
        {
            m_KurzName = NewShortName;
		}

        public override bool WriteTo(System.IO.Stream outstream)
        {
            try
            {
                using (System.IO.Stream srcstream = m_File.OpenRead())
                    srcstream.CopyTo(outstream);
                return false;
            }
            catch (Exception )
            {
			}
            return false;
        }

        protected override byte[] GetThumbnailData()
        { 
            // The thumbnail is the complete file content rather than a scaled-down copy. The
            // method returns null if reading fails.
            try
            {
				using (System.IO.Stream srcstream = m_File.OpenRead())
				using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
				{
					srcstream.CopyTo(ms);
					return ms.ToArray();
				}
			}
			catch (Exception )
            {
            }
            return null;
        }

        /// <summary>
        /// Always true, and returns the file's full path.
        /// </summary>
        public override bool IsAlreadyLokalFile(out string FullName)
        {
			FullName = m_File.FullName;
			return true;
		}
    }
}
