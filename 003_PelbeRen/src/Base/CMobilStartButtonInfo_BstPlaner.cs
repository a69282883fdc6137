/*
 * Start-button entry for the site planner: it supplies the title, checks the main site-planner
 * access right, and opens a site-planner document, created with a null argument, as a new page on
 * the parent.
 */
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Base
{
    class CMobilStartButtonInfo_BstPlaner : IMobilStartButtonInfo
    {
        CMobilStartButtonInfo_BstPlaner()
        {
        }

        public string GetTitle()
        {
            return "Baustellenplaner";
        }

        public bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_BstPlaner.m_MainZugang;
        }

        public async void OpenDocument(PageBaseWithProgress Parent)
        {
            await Parent.StartNewPage(new PelbeRen.BstPlaner.DocView.CBstPlanerDoc(null).CreateView());
        }

        /// <summary>
        /// Shared instance; the private constructor means this is the only one.
        /// </summary>
        public static CMobilStartButtonInfo_BstPlaner Current = new CMobilStartButtonInfo_BstPlaner();
    }
}
