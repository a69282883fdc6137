/*
 * Opens a PDF in a new page using whichever viewer the platform layer offers. It prefers
 * page-by-page image rendering over the web-view viewer, and shows an alert that PDF display isn't
 * supported when neither is available. Embedded resources are first copied to a temporary file and
 * then go through the same choice.
 */
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using PlattformSpecific;
using PlattformSpecific.NotificationImpl;
using PlattformSpecific.PDF;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ObbeNex.PDF
{
    public class CPDFViewerHelper
    {
        public static async Task ShowPDF(PageBaseWithProgress Parent, string Filename, string ShowName = null)
        {
            // The platform object and its PDF component must both exist; otherwise control drops
            // straight to the unsupported alert.
            if (CPlattformSpecific.Current !=null && CPlattformSpecific.Current.m_PDF !=null)
            {
                IPDF_ImagePages ImagePages = CPlattformSpecific.Current.m_PDF.GetInterface_ImagePages();
                if (ImagePages != null)
                {   
                    await Parent.StartNewPage(new PageShowImagesRenderedFromPDF(ImagePages, Filename, ShowName));
                    // Returning after a page is started keeps the unsupported alert from also
                    // appearing.
                    return;
                }

                IPDF_ShowPDF ShowPDF = CPlattformSpecific.Current.m_PDF.GetInterface_ShowPDF();
                if (ShowPDF != null)
                {
                    await Parent.StartNewPage(new PageShowImagesViaWebView(ShowPDF, Filename, ShowName));
                    return;
                }
            }
            await Parent.DisplayAlert("Information", "Anzeige von PDF wird auf dieser Plattform nicht unterstützt.", "OK");
        }

        public static async Task ShowEmbeddedPDF(PageBaseWithProgress Parent, CBaseResourceStreamReader StreamReader)
        {
            string strTmpFilename = await StreamReader.CopyToTmp();
            // A null filename means the resource couldn't be copied; the alert names the resource
            // and no viewer is tried.
            if (strTmpFilename == null)
            {
                await Parent.DisplayAlert("Achtung", "Kein Zugriff auf die Resource " + StreamReader.GetResourceName(), "OK");
                return;
            }
            await ShowPDF(Parent, strTmpFilename);
        }
    }
}
