/*
 * File-list page for Posten documents, with all behaviour inherited from PageStammdatenDateiListe
 * specialised on CPostenDoc.
 */
using PelbeRen.Pages;
using PelbeRen.Posten.DocView;
using PelbeRen.Posten.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using static WebServerBase.Zugriffsrechte.CZugangsrecht;

namespace PelbeRen.Posten.Pages
{
    class PagePostenDateiListe : PageStammdatenDateiListe<CPostenDoc>
    {
    }
}
