/*
 * Download task that fetches time-list data from the web server under the name "XamZeitliste". It
 * supplies the base with a new CZeitlisteDoc and with an XML data object bound to this task.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.DownloadTask;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.ZeitmgmtZeitliste.DocView;
using PelbeRen.ZeitmgmtZeitliste.WebServerDataXml;
using PelbeRen.ZeitmgmtZeitliste.XMLElement;

namespace PelbeRen.ZeitmgmtZeitliste.DownloadTask;

public class CDownloadTaskWebServer_Zeitliste :
  CDownloadTaskWebServer_ZeitmgmtBase<XmlElementZeitItem>
{
  public CDownloadTaskWebServer_Zeitliste() : base("XamZeitliste")
  {
  }

  public override CZeitBaseDoc<XmlElementZeitItem> CreateDocument()
  {
    return new CZeitlisteDoc();
  }

  protected override CWebServerDataXml_ZeitmgmtBase<XmlElementZeitItem> CreateXmlData()
  {
    return new CWebServerDataXml_Zeitliste(this);
  }
}
