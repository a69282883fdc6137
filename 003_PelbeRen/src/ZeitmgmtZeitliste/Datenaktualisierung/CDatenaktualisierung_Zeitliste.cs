/*
 * Binds the generic time-management data update to the time-list XML item and the web-server
 * download task. It supplies the label, the data-state record, the network settings and the access
 * check, each taken from a shared Current singleton.
 */
using PelbeRen.Base;
using PelbeRen.ZeitmgmtBase.Datenaktualisierung;
using PelbeRen.ZeitmgmtZeitliste.DownloadTask;
using PelbeRen.ZeitmgmtZeitliste.XMLElement;
using ObbeNex.Base;
using WebServerBase.Zugriffsrechte;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.ZeitmgmtZeitliste.Datenaktualisierung;

public class CDatenaktualisierung_Zeitliste : CDatenaktualisierung_ZeitmgmtBase<XmlElementZeitItem, CDownloadTaskWebServer_Zeitliste>
{
  public CDatenaktualisierung_Zeitliste(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
  {
  }

  public override string GetBezeichnung()
  {
    return "Zeitliste";
  }

  protected override CDatenstandInfo GetDatenstandInfo()
  {
    return CInfoUeberDatenstand.Current.m_PropZeitliste;
  }

  protected override CDatenaktualisierungNetworkProperty GetNetwork()
  {
    return CDatenaktualisierungNetworkConfig.Current.m_Zeitliste;
  }

  /// <summary>
  /// Reads the same time-list main-access flag as CZeitlisteDoc, so the update and the document are
  /// gated alike.
  /// </summary>
  protected override bool HabeZugangsrecht()
  {
    return CZugangsrecht.Current.ZugangsInformation_Zeitliste.m_MainZugang;
  }
}
