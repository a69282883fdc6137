/*
 * Page that shows a PDF through the platform's web-view viewer by putting the view returned from
 * Open into the page layout. If the file is missing, it shows a label with the path instead. The
 * subtitle prefers the display name over the filename without extension.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using PlattformSpecific.PDF;
using System.IO;

namespace ObbeNex.PDF
{
    public class PageShowImagesViaWebView : PageBaseWithProgress
    {
        private IPDF_ShowPDF m_ShowPDF;
        private string m_Filename;
        private string m_ShowName;

        public PageShowImagesViaWebView(IPDF_ShowPDF _ShowPDF, string _Filename, string _ShowName)
        {
            this.m_bHasShortcutPageSchliessen = true;
            m_ShowPDF = _ShowPDF;
            m_Filename = _Filename;
            m_ShowName = _ShowName;
        }

        public void AddContentNow(CStackLayout Parent)
        {
            FileInfo FI = new FileInfo(m_Filename);
            // Existence is checked before Open so a missing file shows its path instead of being
            // handed to the viewer.
            if (FI.Exists)
                Parent.Add(m_ShowPDF.Open(this, m_Filename));
            else
                Parent.Add(CCommon.CreateTextLabel("Datei existiert nicht\n" + m_Filename));

        }
        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            AddContentNow(Parent);
        }

        public override string GetPageSubTitle()
        {
            if (!string.IsNullOrEmpty(m_ShowName))
                return m_ShowName;
            return CFileHelper.GetFilenameWithoutExtension(m_Filename);
        }
    }
}
