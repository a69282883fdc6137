/*
 * Adds no members to the FotoDoku result base; the constructor only passes the download task on to
 * it.
 */
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Download;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.FotoDoku.WebServerDataXml
{
    class CWebServerDataXml_FotoDokuAdd : CWebServerDataXml_FotoDokuBase
    {
        public CWebServerDataXml_FotoDokuAdd(CDownloadTask _DownloadTask) : base(_DownloadTask)
        {
        }
    }
}
