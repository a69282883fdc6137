/*
 * Tab view over the document of an existing CStdZettelView. It holds a normal tab and an error
 * tab, both built once in the constructor from that view. AddTabs lists the normal tab and then
 * the error tab, and returns the normal tab.
 */
using PelbeRen.ZeitmgmtStdZettel.Pages;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System.Collections.Generic;

namespace PelbeRen.ZeitmgmtStdZettel.DocView;

public class CStdZettelView_NotSync : CView_TabBase
{
  private CTabHeaderCtrlItem_StdZettelNotSyncOverview_Normal m_TabNormal;
  private CTabHeaderCtrlItem_StdZettelNotSyncOverview_Fehler m_TabFehler;

  public CStdZettelView_NotSync(CStdZettelView _View)
    : base((CDocument) _View.m_StdZettelDoc)
  {
    this.m_TabNormal = new CTabHeaderCtrlItem_StdZettelNotSyncOverview_Normal(this, _View);
    this.m_TabFehler = new CTabHeaderCtrlItem_StdZettelNotSyncOverview_Fehler(this, _View);
  }

  protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
  {
    Array.Add((CTabHeaderCtrlItem) this.m_TabNormal);
    Array.Add((CTabHeaderCtrlItem) this.m_TabFehler);
    return (CTabHeaderCtrlItem) this.m_TabNormal;
  }

  public override string GetPageSubTitle() => "Fehler Aktualisierung";
}
