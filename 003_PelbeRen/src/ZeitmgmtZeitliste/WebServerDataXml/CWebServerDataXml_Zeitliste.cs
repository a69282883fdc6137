/*
 * XML data for time-list downloads: binds a download task to a new, empty array of time-list
 * items.
 */
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.ZeitmgmtZeitliste.XMLElement;
using ObbeNex.Download;

namespace PelbeRen.ZeitmgmtZeitliste.WebServerDataXml;

public class CWebServerDataXml_Zeitliste : CWebServerDataXml_ZeitmgmtBase<XmlElementZeitItem>
{
  public CWebServerDataXml_Zeitliste(CDownloadTask _DownloadTask)
    : base(_DownloadTask, new XmlElementZeitItemArray())
  {
  }
}
