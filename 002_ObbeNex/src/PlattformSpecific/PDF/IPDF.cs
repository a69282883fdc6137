using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace PlattformSpecific.PDF
{
	/// <summary>
	/// PDF support of the platform, registered in CPlattformSpecific.Current.m_PDF: either page
	/// rendering to images or a view that shows the PDF; null where a way is missing.
	/// </summary>
	public interface IPDF_Plattform
	{
		IPDF_ImagePages GetInterface_ImagePages();

		IPDF_ShowPDF GetInterface_ShowPDF();
	}

	/// <summary>
	/// Renders the pages of an opened PDF file as images.
	/// </summary>
	public interface IPDF_ImagePages
	{
		/// <summary>
		/// False when the file cannot be opened as PDF.
		/// </summary>
		Task<bool> Open(string Filename);

		uint GetPageCount();

		/// <summary>
		/// Image of page Page (0-based) fitted into the given size, and the zoom to start with.
		/// </summary>
		(Stream ImageStream, double InitialZoom) GetImageStream(uint Page, double MaxWidth, double MaxHeight);
	}

	/// <summary>
	/// Shows a PDF file in a view placed on the host page.
	/// </summary>
	public interface IPDF_ShowPDF
	{
		View Open(ContentPage Parent, string Filename);
	}
}
