/*
 * Runs the Stundenzettel data update on top of the generic Zeitmgmt update base, supplying the
 * lock name, data-state info, network settings and access right the base asks for. After the base
 * has applied the downloaded data, a second pass reconciles the entries that the download task had
 * sent to the server. It pairs each of them, by position, with the server's per-entry result
 * string. It then puts back into the document's pending list every entry whose result is neither
 * empty nor "ok".
 */
using PelbeRen.Base;
using PelbeRen.ZeitmgmtBase.Datenaktualisierung;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.ZeitmgmtStdZettel.DocView;
using PelbeRen.ZeitmgmtStdZettel.DownloadTask;
using PelbeRen.ZeitmgmtStdZettel.WebServerDataXml;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtStdZettel.Datenaktualisierung;

public class CDatenaktualisierung_StdZettelUpdate : 
  CDatenaktualisierung_ZeitmgmtBase<XmlElementStdZettelItem, CDownloadTaskWebServer_StdZettelUpdate>
{
  public CDatenaktualisierung_StdZettelUpdate(CAssistentSchritt_DatenaktualisierungBase _Parent)
    : base(_Parent)
  {
    // Same lock name that CStdZettelView_EditBase sets in its constructor.
    this.m_strDocumentLockObject = "Stundenzettel";
  }

  public override string GetBezeichnung() => "Stundenzettel";

  protected override CDatenstandInfo GetDatenstandInfo()
  {
    return CInfoUeberDatenstand.Current.m_PropStundenzettel;
  }

  protected override CDatenaktualisierungNetworkProperty GetNetwork()
  {
    return CDatenaktualisierungNetworkConfig.Current.m_StdZettel;
  }

  protected override bool HabeZugangsrecht()
  {
    return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_MainZugang;
  }

  protected override void UpdateNewData(
    CZeitBaseDoc<XmlElementStdZettelItem> Doc,
    CWebServerDataXml_ZeitmgmtBase<XmlElementStdZettelItem> Data,
    CDownloadTaskWebServer_StdZettelUpdate DownloadTask)
  {
    base.UpdateNewData(Doc, Data, DownloadTask);
    // The base update always runs first. The typed pass below runs only when both objects are the
    // concrete Stundenzettel types; otherwise the assertion fires and the reconciliation is
    // skipped.
    if (Doc is CStdZettelDoc && Data is CWebServerDataXml_StdZettelListe)
      this.UpdateNewData(Doc as CStdZettelDoc, Data as CWebServerDataXml_StdZettelListe, DownloadTask);
    else
      CObject.ASSERT(false);
  }

  private void UpdateNewData(
    CStdZettelDoc Doc,
    CWebServerDataXml_StdZettelListe Data,
    CDownloadTaskWebServer_StdZettelUpdate DownloadTask)
  {
    // Without an original document in the download task there is nothing to reconcile.
    if (DownloadTask.m_OriginalStdZettelDoc == null)
      return;
    for (int index = 0; index < DownloadTask.m_OriginalStdZettelDoc.m_DataUpdateAtServer.GetList().Count; ++index)
    {
      XmlElementStdZettelUpdateAtServerItem item = DownloadTask.m_OriginalStdZettelDoc.m_DataUpdateAtServer.GetList()[index];
      // Results are matched by index. If the server returned 3 results for 5 pending entries,
      // entries 3 and 4 get the internal-error text, so they stay pending.
      if (index >= Data.m_XmlUpdateFehler.GetList().Count)
        item.m_XmlFehlermeldungSyncServer.Value = "interner Fehler: Kein Synchronisieren mit Server";
      else
        item.m_XmlFehlermeldungSyncServer.Value = Data.m_XmlUpdateFehler.GetList()[index];
      // An empty result or "ok" in any letter case counts as success, and the entry is dropped.
      // Any other text keeps the entry, with its message, in the document's upload list.
      if (!string.IsNullOrEmpty(item.m_XmlFehlermeldungSyncServer.Value) && CCompare.CompareNoCase(item.m_XmlFehlermeldungSyncServer.Value, "ok") != 0)
        Doc.m_DataUpdateAtServer.GetList().Add(item);
    }
  }
}
