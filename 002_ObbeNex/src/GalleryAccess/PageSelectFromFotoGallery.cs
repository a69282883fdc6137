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
		/// Declared async void, so the base page resumes after the first await and goes on with
		/// sorting and list building before the gallery has been filled.
		/// </summary>
		protected override async void BuildGallery_CanBlock()
		{
			await CGalleryAccess.BuildGallery(m_MainItem);
			// Extra folders are added only after the device gallery has been read.
			m_SelectFromFotoGallery.AddZusatzverzeichnisse(m_MainItem);
		}
	}
}
