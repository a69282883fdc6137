using System;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using PlattformSpecific.PDF;

namespace PlattformSpecific.Android
{
	/// <summary>
	/// PDF support on Android: the pages are rendered to PNG images with the system's PdfRenderer;
	/// there is no view that shows the PDF itself.
	/// </summary>
	public class CPDF_Android : IPDF_Plattform, IPDF_ImagePages
	{
		private PdfRenderer m_Renderer;

		public IPDF_ImagePages GetInterface_ImagePages()
		{
			return this;
		}

		public IPDF_ShowPDF GetInterface_ShowPDF()
		{
			return null;
		}

		/// <summary>
		/// Opens the file read-only; a file opened before is closed first. The renderer owns the
		/// file descriptor and closes it.
		/// </summary>
		public Task<bool> Open(string Filename)
		{
			m_Renderer?.Dispose();
			m_Renderer = null;
			ParcelFileDescriptor FileDescriptor = null;
			try
			{
				FileDescriptor = ParcelFileDescriptor.Open(new Java.IO.File(Filename), ParcelFileDescriptorMode.ReadOnly);
				m_Renderer = new PdfRenderer(FileDescriptor);
				return Task.FromResult(true);
			}
			catch (Exception)
			{
				FileDescriptor?.Dispose();
				return Task.FromResult(false);
			}
		}

		/// <summary>
		/// 0 when no file is open.
		/// </summary>
		public uint GetPageCount()
		{
			return m_Renderer == null ? 0 : (uint)m_Renderer.PageCount;
		}

		/// <summary>
		/// The page is rendered at the largest size that fits into MaxWidth x MaxHeight with the
		/// page's aspect ratio, on white, and returned as PNG; the image control starts at zoom 1.
		/// </summary>
		public (Stream ImageStream, double InitialZoom) GetImageStream(uint Page, double MaxWidth, double MaxHeight)
		{
			using (PdfRenderer.Page RenderPage = m_Renderer.OpenPage((int)Page))
			{
				double dblFaktor = Math.Min(MaxWidth / RenderPage.Width, MaxHeight / RenderPage.Height);
				int iWidth = Math.Max(1, (int)(RenderPage.Width * dblFaktor));
				int iHeight = Math.Max(1, (int)(RenderPage.Height * dblFaktor));
				Bitmap bitmap = Bitmap.CreateBitmap(iWidth, iHeight, Bitmap.Config.Argb8888);
				// PdfRenderer leaves the background transparent, so the page is filled white first.
				bitmap.EraseColor(global::Android.Graphics.Color.White.ToArgb());
				RenderPage.Render(bitmap, null, null, PdfRenderPageMode.ForDisplay);
				MemoryStream stream = new MemoryStream();
				bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
				bitmap.Recycle();
				stream.Position = 0;
				return (stream, 1.0);
			}
		}
	}
}
