/*
 * XML parser for the "Stundenzettel Gesamt" download; it gives the base parser the task and a new,
 * empty item list to fill.
 */
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.ZeitmgmtStdZettelGes.XMLElement;
using ObbeNex.Download;

namespace PelbeRen.ZeitmgmtStdZettelGes.WebServerDataXml
{
    public class CWebServerDataXml_StdZettelGesListe : CWebServerDataXml_ZeitmgmtBase<XmlElementStdZettelGesItem>
    {

        public CWebServerDataXml_StdZettelGesListe(CDownloadTask _DownloadTask)
            : base(_DownloadTask, new XmlElementStdZettelGesItemArray())
        {
        }


    }
}
