/*
 * Overview tab of the time list; it overrides only the overview array and picks one that sums
 * times per hours type.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.Pages;

namespace PelbeRen.ZeitmgmtZeitliste.Pages;

class CTabHeaderCtrlItem_ZeitlisteUeberblick : CTabHeaderCtrlItem_BaseZeitUeberblick
{
  public CTabHeaderCtrlItem_ZeitlisteUeberblick(CZeitBaseView _Parent) : base(_Parent)
  {
  }

  protected override CUeberblickArrayZeitBase CreateZeitUeberblickArray()
  {
    return new CUeberblickArrayZeitJeStundenart();
  }
}
