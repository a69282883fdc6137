/*
 * Web server download task whose only behaviour of its own is returning a fixed command string.
 */
using FenveLio.XMLElement;
using ObbeNex.DocView;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.Zugangsdaten;


namespace FenveLio.DownloadTask
{
    public class CDownloadTaskWebServer_MobilKonverterZugangDone : CDownloadTaskWebServer
    {
        protected override string GetCommand()
        {
            return "XamMobilKonverterZugangDone";
        }

  
    }
}
