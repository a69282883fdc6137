/*
 * Empty subclass of the FotoDoku result base; all parsing and GetID come from that base.
 */
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Download;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.FotoDoku.WebServerDataXml
{
    class CWebServerDataXml_FotoDokuCreate : CWebServerDataXml_FotoDokuBase
    {
        public CWebServerDataXml_FotoDokuCreate(CDownloadTask _DownloadTask) : base(_DownloadTask)
        {
        }
    }
}
