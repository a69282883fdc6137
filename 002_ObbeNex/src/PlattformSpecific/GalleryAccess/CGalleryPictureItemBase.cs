using System;
using System.IO;

namespace PlattformSpecific.GalleryAccess
{
	/// <summary>
	/// One picture of the gallery: date taken, selection state and access to its data.
	/// </summary>
	public abstract class CGalleryPictureItemBase : CGalleryItemPictDirBase
	{
		/// <summary>
		/// Date the picture was taken; pictures are sorted and grouped by it.
		/// </summary>
		public DateTime m_Date;

		public bool m_bSelected = false;

		/// <summary>
		/// False hides the date heading of the row the picture is shown in.
		/// </summary>
		public bool m_bShowDate = true;

		public abstract override string GetNameShort();

		/// <summary>
		/// Replaces the short name, e.g. when an empty name is repaired.
		/// </summary>
		public abstract void SetNewNameShort(string NewShortName);

		/// <summary>
		/// Writes the picture data to outstream; true on success.
		/// </summary>
		public abstract bool WriteTo(Stream outstream);

		/// <summary>
		/// True when the picture already is a file of the app (FullName), so it need not be copied.
		/// </summary>
		public abstract bool IsAlreadyLokalFile(out string FullName);
	}
}
