/*
 * Lists extra files by path in a list view that shows only their file names. Selecting an entry
 * starts the download-and-open assistant for that file with the view's cache type.
 * CNachladenDateiTaskHelper guards that start: the download runs only on a web-server connection,
 * and otherwise the user gets an alert instead.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace WebServerBase.Base
{
    public class CFrameContent_ListView_StringData_SonstDateien : CFrameContent_ListView_StringData
    {
        public CFrameContent_ListView_StringData_SonstDateien(string _Text) : base(_Text)
        {
        }

        protected override string GetText()
        {
            // m_Data keeps the full path for the download; only the display text is cut down to
            // the file-name part.
            return CFileHelper.GetFilename(base.GetText());
        }
    }

    public class CFrameContent_ListView_SonstDateien: CFrameContent_ListView_String
    {
        private string m_CacheType;

        public CFrameContent_ListView_SonstDateien(ObbeNex.Pages.PageBaseWithProgress _Parent, string _CacheType, List<string> SonstDateien, string _FrameTitle)
            :base(_Parent, _FrameTitle)
        {
            m_CacheType = _CacheType;
            foreach (var item in SonstDateien)
            {
                m_Data.Add(new CFrameContent_ListView_StringData_SonstDateien(item));
            }
        }

        protected async override void OnItemSelected(CFrameContent_ListView_StringData Item)
        {
            await CNachladenDateiTaskHelper.Starte(m_ParentPage, () =>{
                return CSonstigeDateienverwaltung.DownloadAndExecuteFile(m_ParentPage, Item.m_Data, m_CacheType);
            });
        }
    }

    public static class CNachladenDateiTaskHelper
    {
        public delegate Task T_CreateTask();
        /// <summary>
        /// CreateTask is a factory, so no download work begins at all when the connection is not of
        /// the web-server type.
        /// </summary>
        public static Task Starte(ObbeNex.Pages.PageBaseWithProgress Parent, T_CreateTask CreateTask)
        {
            if (WebServerBase.Zugangsdaten.CZugangsdaten.IstVerbindungsTypWebServer)
            {
                return CreateTask();
            }

            return Parent.DisplayAlert("Achtung", "Das nachträgliche Herunterladen von Dateien funtkioniert nur in Verbindung mit dem MF WebServer.", "OK");
        }
    }
}
