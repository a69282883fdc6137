using PelbeRen.ZeitmgmtStdZettel.XMLElement;

namespace PelbeRen.ZeitmgmtStdZettel.Pages;

/// <summary>
/// Anzeigeseite, welche die Tabs im View und PageNurAnzeige nutzt
/// </summary>
public class PageStdZettelContent_ShowOnly : PageStdZettelContentBase
{
	private string m_Tile;
	/// <summary>
	/// The title is shown as page subtitle, e.g. "neuer Eintrag" or "alter Eintrag" from the
	/// not-synced list.
	/// </summary>
	public PageStdZettelContent_ShowOnly(string _Tile, XmlElementStdZettelItem _Content) : base(_Content)
	{
		m_Tile = _Tile;
	}

	public override string GetPageSubTitle()
	{
		return m_Tile;
	}
}
