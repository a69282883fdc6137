/*
 * A privacy tab: an HTML content tab fed by the DatenschutzErklaerung resource reader and titled
 * Datenschutz.
 */
using ObbeNex.HTMLDateien;

namespace ObbeNex.Pages
{
    public class PageProgrammInformationTab_Datenschutz : PageProgrammInformationTab_HtmlContent
    {
        public PageProgrammInformationTab_Datenschutz(PageBaseWithProgress _Parent) : base(_Parent, CHtmlDateienReader.DatenschutzErklaerung, "Datenschutz")
        {
        }
    }
}
