/*
 * Read-only appointment page whose subtitle is the string passed in, such as "neuer Eintrag" or
 * "alter Eintrag" from the pending-update tabs.
 */
#pragma warning disable IDE1006, RCS1090, CS1591
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
namespace PelbeRen.Termine.Pages
{
    public class PageTerminContent_ShowOnly : PageTerminContentBase
    {
        string? m_Tile;
        public PageTerminContent_ShowOnly(
            CTerminView _TerminView, string? _Tile, XmlElementTermin _Content)
            : base(_TerminView, _Content)
        {
            m_Tile = _Tile;
        }
        public override string GetPageSubTitle()
        {
            return m_Tile!;
        }
    }
}
