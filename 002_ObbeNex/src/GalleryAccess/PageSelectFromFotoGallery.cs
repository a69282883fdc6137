using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.GalleryAccess;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using PlattformSpecific.GalleryAccess;
using System;

namespace ObbeNex.GalleryAccess
{
	public class PageSelectFromFotoGallery : PageSelectFromFotoGalleryBase
	{
		public PageSelectFromFotoGallery(ISelectFromFotoGallery _SelectFromFotoGallery)
			: base(_SelectFromFotoGallery, "Galerie")
		{
		}

		/// <summary>
		/// Blocks until the gallery has been filled, so the base page sorts and builds its
		/// lists only afterwards.
		/// </summary>
		protected override void BuildGallery_CanBlock()
		{
			CGalleryAccess.BuildGallery(m_MainItem).GetAwaiter().GetResult();
			// Extra folders are added only after the device gallery has been read.
			m_SelectFromFotoGallery.AddZusatzverzeichnisse(m_MainItem);
		}
	}
}
