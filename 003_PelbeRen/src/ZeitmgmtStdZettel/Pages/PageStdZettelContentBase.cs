/*
 * A base content page that passes the entry to the general base and keeps it typed as
 * XmlElementStdZettelItem for derived pages.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;

namespace PelbeRen.ZeitmgmtStdZettel.Pages;

public class PageStdZettelContentBase : PageZeitmgmtBaseContent
{
    protected XmlElementStdZettelItem m_Content;

    public PageStdZettelContentBase(XmlElementStdZettelItem _Content)
        : base(_Content)
    {
        m_Content = _Content;
    }
}
