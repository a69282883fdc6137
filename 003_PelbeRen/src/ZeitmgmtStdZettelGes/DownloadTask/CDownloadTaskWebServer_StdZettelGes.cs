/*
 * Download task for "Stundenzettel Gesamt": it passes its key to the base task and creates the
 * document and XML parser that receive the downloaded items.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.DownloadTask;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.ZeitmgmtStdZettelGes.DocView;
using PelbeRen.ZeitmgmtStdZettelGes.WebServerDataXml;
using PelbeRen.ZeitmgmtStdZettelGes.XMLElement;

namespace PelbeRen.ZeitmgmtStdZettelGes.DownloadTask
{
    public class CDownloadTaskWebServer_StdZettelGes : CDownloadTaskWebServer_ZeitmgmtBase<XmlElementStdZettelGesItem>
    {
        public CDownloadTaskWebServer_StdZettelGes()
            : base("XamStdZettelGes")
        {
        }

        override public CZeitBaseDoc<XmlElementStdZettelGesItem> CreateDocument()
        {
            return new CStdZettelGesDoc();
        }

        protected override CWebServerDataXml_ZeitmgmtBase<XmlElementStdZettelGesItem> CreateXmlData()
        {
            // The parser is given this task.
            return new CWebServerDataXml_StdZettelGesListe(this);
        }



    }

}
