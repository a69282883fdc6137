/*
 * Inherits everything from the FotoDoku result base, only forwarding the download task.
 */
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Download;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.FotoDoku.WebServerDataXml
{
    class CWebServerDataXml_FotoDokuDone : CWebServerDataXml_FotoDokuBase
    {
        public CWebServerDataXml_FotoDokuDone(CDownloadTask _DownloadTask) : base(_DownloadTask)
        {
        }
    }
}
