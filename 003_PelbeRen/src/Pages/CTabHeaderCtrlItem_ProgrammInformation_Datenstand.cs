/*
 * Two program-information tabs. The data status tab lists frames from the data status info
 * followed by those of the appointment reminder trace. The rights tab shows a heading that depends
 * on the connection type, then one frame per access info received from the web server, titled by
 * its section name, or a note that no rights have been set yet.
 */
using System.Collections.Generic;

using PelbeRen.Base;
using PelbeRen.Termine;

using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;

using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Pages
{
    #region PageProgrammInformationTab_ShowDatenstand

    internal class PageProgrammInformationTab_ShowDatenstand : PageProgrammInformationTab
    {
        public PageProgrammInformationTab_ShowDatenstand(PageBaseWithProgress _Parent) : base(_Parent, "Datenstand")
        {
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            CInfoUeberDatenstand.Current.GetFrameContentList(m_ParentContentPage, content);
            CTerminErinnerungTrace.Current.GetFrameContentList(m_ParentContentPage, content);
        }
    }

    #endregion

    #region PageProgrammInformationTab_ShowRechte

    internal class PageProgrammInformationTab_ShowRechte : PageProgrammInformationTab
    {
        public PageProgrammInformationTab_ShowRechte(PageBaseWithProgress _Parent) : base(_Parent, "Rechte")
        {
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // The heading names the mobile converter settings or the web server access rights
            // depending on the connection type.
            if (CZugangsdaten.IstVerbindungsTypMobilKonverter)
            {
                content.Add(new CFrameContent_SimpleText(m_ParentContentPage, "", "Einstellungen am MF Mobilkonverter"));
            }
            else
            {
                content.Add(new CFrameContent_SimpleText(m_ParentContentPage, "", "Zugangsrechte MF WebServer"));
            }

            // Access infos are listed only once data from the web server exists; otherwise a
            // single placeholder frame is shown.
            if (CZugangsrecht.Current.m_HabeDatenVonWebServer)
            {
                foreach (CZugangsInformationBase Item in CZugangsrecht.Current.m_ZugangsInformationen)
                {
                    content.Add(new CFrameContent_SimpleText(m_ParentContentPage, Item.m_Rubrik.m_External, Item.GetUeberblick()));
                }
            }
            else
            {
                content.Add(new CFrameContent_SimpleText(m_ParentContentPage, "", "Bisher wurden noch keine Verbindungsrechte gesetzt."));
            }
        }
    }

    #endregion
}
