/*
 * Content page for a single time-list item, adding nothing to its base.
 */
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtZeitliste.XMLElement;

namespace PelbeRen.ZeitmgmtZeitliste.Pages;

public class PageZeitmgmtContent : PageZeitmgmtBaseContent
{
  public PageZeitmgmtContent(XmlElementZeitItem _Content) : base(_Content)
  {
  }
}
