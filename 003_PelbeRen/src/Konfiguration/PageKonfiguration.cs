/*
 * Configuration page that assembles its tabs in the order they are added: default files, display,
 * input, photo documentation, then scheduler settings.
 */
using PelbeRen.Pages;
using ObbeNex.Pages;

namespace PelbeRen.Konfiguration
{
  class PageKonfiguration : PageKonfigurationBase
  {
    protected override void AddKonfigurationTabs(List<CTabPageKonfigurationBase> Array)
    {
      Array.Add(new CTabHeaderCtrlItem_StdDatei(this));
      this.AddTab_Anzeige(Array);
      Array.Add(new CTabHeaderCtrlItem_Eingabe(this));
      this.AddTab_FotoDoku(Array);
      Array.Add(new CTabHeaderCtrlItem_KonfigurationTerminplaner(this));
    }
  }
}
