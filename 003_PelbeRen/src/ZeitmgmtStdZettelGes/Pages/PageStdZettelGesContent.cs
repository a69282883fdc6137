/*
 * Content page for a single "Stundenzettel Gesamt" item; all display logic comes from the shared
 * base page.
 */
using PelbeRen.Pages;
using PelbeRen.ZeitmgmtStdZettelGes.XMLElement;
using PelbeRen.ZeitmgmtZeitliste.Pages;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtStdZettelGes.Pages
{
    class PageStdZettelGesContent : PageZeitmgmtContent
    {
        /// <summary>
        /// Keeps the typed item, which the base only receives untyped.
        /// </summary>
        XmlElementStdZettelGesItem m_Content;


        public PageStdZettelGesContent(XmlElementStdZettelGesItem _Content) : base(_Content)
        {
            m_Content = _Content;
        }



    }
}
