/*
 * Page that shows a PDF as a sequence of images, one per PDF page, rendered by the platform's
 * image-pages interface inside the image-browsing base page. Loading opens the file and reads the
 * page count. The UI step after loading shows a toast and closes the page if opening failed. Each
 * image request renders the current index at the display's maximum size and records the zoom the
 * renderer reports.
 */
using System.IO;
using System.Threading.Tasks;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

using PlattformSpecific.PDF;
using SkiaSharp;
using PlattformSpecific.NotificationImpl;

namespace ObbeNex.PDF
{
    public class PageShowImagesRenderedFromPDF : PageShowImages
    {
        public IPDF_ImagePages m_ImagePages;
        private string m_Filename;
        private string m_ShowName;
        public bool m_bOpened;
        /// <summary>
        /// Read right after Open; it becomes the image count the base page browses through.
        /// </summary>
        private uint m_MaxCountPages;
        public double m_InitialZoom;

        public PageShowImagesRenderedFromPDF(IPDF_ImagePages _ImagePages, string _Filename, string _ShowName = null) : base(null)
        {
            m_ImagePages = _ImagePages;
            m_ShowName = _ShowName;
            m_Filename = _Filename;
        }

        public void LadeDatenNow()
        {
            Task<bool> TaskOpen = m_ImagePages.Open(m_Filename);
            // Blocks until Open finishes so the opened flag and the page count are both set before
            // the load step returns.
            TaskOpen.Wait();
            m_bOpened = TaskOpen.Result;
            m_MaxCountPages = m_ImagePages.GetPageCount();
        }

        protected override void LadeDaten_CanBlock()
        {
            LadeDatenNow();
        }

        protected override void AfterLoadData_UITask()
        {
            base.AfterLoadData_UITask();
            if (!m_bOpened)
            {
                CNotificator.DoShowToast("PDF konnte nicht geladen werden.", ToastNotificatorDuration.ToastLengthLong);
                OnPageSchliessen();
            }
        }

        public override string GetPageSubTitle()
        {
            if (!string.IsNullOrEmpty(m_ShowName))
                return m_ShowName;
            return CFileHelper.GetFilenameWithoutExtension(m_Filename);
        }

        public override Stream GetImage()
        {
            double dblMaxWidth = m_Image.GetSkiaMaxAusgabeWidth();
            double dblMaxHeight = m_Image.GetSkiaMaxAusgabeHeight();
            (Stream ImageStream, double InitialZoom) = m_ImagePages.GetImageStream((uint)m_CurIndex, dblMaxWidth, dblMaxHeight);
            m_InitialZoom = InitialZoom;
            return ImageStream;
        }

        public override int GetImageCount()
        {
            return (int)m_MaxCountPages;
        }

        public override bool NeedShowPageNumber()
        {
            return true;
        }

        public override void OnZoomChanged()
        {
            // A zoom change only starts a recalculation of the current image through the image
            // control; nothing is rendered here directly.
            m_Image.StarteRecalcCurrentImageTask();
        }
        public override string GetTextLadeBild()
        {
            return "Rendere Bild";
        }
    }
}
