/*
 * Start-button entry for the absences module: it supplies the title, checks the main absences
 * access right, and opens a new absences document view on the parent page.
 */
using ObbeNex.Pages;
using PelbeRen.Abwesenheiten.DocView;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Base
{
    class CMobilStartButtonInfo_Abwesenheiten : IMobilStartButtonInfo
    {
        CMobilStartButtonInfo_Abwesenheiten()
        {
        }

        public string GetTitle()
        {
            return "Abwesenheiten";
        }

        public bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Abwesenheiten.m_MainZugang;
        }

        public async void OpenDocument(PageBaseWithProgress Parent)
        {
            await Parent.StartNewPage((new CAbwesenheitenDoc().CreateView()));
        }

        /// <summary>
        /// Shared instance; the private constructor means this is the only one.
        /// </summary>
        public static CMobilStartButtonInfo_Abwesenheiten Current = new CMobilStartButtonInfo_Abwesenheiten();
    }
}
