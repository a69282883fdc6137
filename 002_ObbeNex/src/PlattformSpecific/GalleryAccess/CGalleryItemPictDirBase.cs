using Microsoft.Maui.Controls;

namespace PlattformSpecific.GalleryAccess
{
	/// <summary>
	/// Common base of the gallery tiles (pictures and folders): name and a cached thumbnail.
	/// </summary>
	public abstract class CGalleryItemPictDirBase
	{
		/// <summary>
		/// Full name (picture: its unique name or path; folder: its title).
		/// </summary>
		public string m_Name = "";

		private byte[] m_ThumbnailCache = null;
		private bool m_bThumbnailCacheValid = false;
		private readonly object m_CacheLock = new object();

		/// <summary>
		/// Text under the tile.
		/// </summary>
		public virtual string GetNameShort()
		{
			return m_Name;
		}

		public virtual FontAttributes GetFontAttribute_TextLine()
		{
			return FontAttributes.None;
		}

		/// <summary>
		/// The thumbnail is read once and then kept until ResetCache; null when there is none.
		/// </summary>
		public byte[] GetThumbnailDataCache()
		{
			lock (m_CacheLock)
			{
				if (!m_bThumbnailCacheValid)
				{
					m_ThumbnailCache = GetThumbnailData();
					m_bThumbnailCacheValid = true;
				}
				return m_ThumbnailCache;
			}
		}

		/// <summary>
		/// Frees the cached thumbnail, e.g. when its folder is left.
		/// </summary>
		public void ResetCache()
		{
			lock (m_CacheLock)
			{
				m_ThumbnailCache = null;
				m_bThumbnailCacheValid = false;
			}
		}

		protected abstract byte[] GetThumbnailData();
	}
}
