/*
 * Edit dialog that starts from an existing entry and skips that same object, compared by
 * reference, in the overlap check, so an entry does not collide with its own old version.
 */
using PelbeRen.ZeitmgmtStdZettel.XMLElement;

namespace PelbeRen.ZeitmgmtStdZettel.DocView;

public class CStdZettelView_Edit : CStdZettelView_EditBase
{
  public CStdZettelView_Edit(CStdZettelDoc _Doc, XmlElementStdZettelItem _OldContent)
    : base(_Doc)
  {
    this.m_OldContent = _OldContent;
  }

  protected override XmlElementStdZettelItem CreateInitalItem() => this.m_OldContent;

  protected override bool IgnoreUeberschneidetMit(XmlElementStdZettelItem Item)
  {
    return Item == this.m_OldContent;
  }
}
