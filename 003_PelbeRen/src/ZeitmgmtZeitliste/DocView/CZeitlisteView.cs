/*
 * View for the time list: it opens a PageZeitmgmtContent page for an item, builds an overview tab
 * grouped by hours type, and reports the time-list data state. The constructor also sets a
 * direct-update object that holds only the time-list update.
 */
using PelbeRen.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtZeitliste.Datenaktualisierung;
using PelbeRen.ZeitmgmtZeitliste.Pages;
using PelbeRen.ZeitmgmtZeitliste.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtZeitliste.DocView;

public class CZeitlisteView : CZeitBaseItemView<XmlElementZeitItem>
{
  private CZeitlisteDoc m_ZeitlisteDoc;

  public CZeitlisteView(CZeitlisteDoc _ZeitlisteDoc) : base(_ZeitlisteDoc)
  {
    m_ZeitlisteDoc = _ZeitlisteDoc;
    // The direct-update object adds only the time-list update to its list.
    m_AktualisierungDirect = new CAktualisierungDirect_Zeitliste();
  }

  protected override PageBaseWithProgress CreatePageShowContent(XmlElementZeitItem Item)
  {
    return new PageZeitmgmtContent(Item);
  }

  protected override CTabHeaderCtrlItem_BaseZeitUeberblick CreateTabUeberblick()
  {
    return new CTabHeaderCtrlItem_ZeitlisteUeberblick(this);
  }

  protected override CDatenstandInfo GetDatenstandInfo()
  {
    return CInfoUeberDatenstand.Current.m_PropZeitliste;
  }

  public override string GetPageSubTitle()
  {
    return "gebuchte Zeiten";
  }
}
