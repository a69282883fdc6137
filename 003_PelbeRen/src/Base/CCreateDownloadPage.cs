/*
 * Opens a download page for a chosen subfolder: a subclass supplies the page, and StarteDownload
 * gives it the folder path and starts loading the file list. Downloads are offered only on
 * web-server connections.
 */
using PelbeRen.Datenaktualisierung;
using PelbeRen.Pages;
using ObbeNex.Pages;
using System.Collections.Generic;
using WebServerBase.Zugangsdaten;

namespace PelbeRen.Base
{
    public abstract class CCreateDownloadPage : ICreateDownloadPage
    {
        public abstract PageStammdatenDateiDownload CreatePageStammdatenDateiDownload();
        public void StarteDownload(PageBaseWithProgress Parent, List<string> CurSubDir)
        {
            PageStammdatenDateiDownload page = CreatePageStammdatenDateiDownload();
            // AddRange copies the path segments into the page's own list, and the same list also
            // goes to the loader.
            page.m_StartSubDir.AddRange(CurSubDir);
            new CAktualisierungDirect_Download_Dateiliste(Parent, page, CurSubDir).Starten(Parent, false, false);
        }
        public virtual bool HasDownload()
        {
            return CZugangsdaten.IstVerbindungsTypWebServer;
        }
    }
}
