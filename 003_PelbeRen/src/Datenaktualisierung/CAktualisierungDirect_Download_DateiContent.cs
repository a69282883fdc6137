/*
 * Downloads the content of one file from the server list into the local document folder, and tells
 * the download page when the run has finished. AddAktualisierungen builds the single update step.
 * CanHideNowDirect decides when the progress view may close. OnCompleted shows a toast on success
 * and marks the page as done.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using PlattformSpecific.NotificationImpl;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.XMLElement;
using System.Collections.Generic;

namespace PelbeRen.Datenaktualisierung
{
    public class CAktualisierungDirect_Download_DateiContent : CAktualisierungDirect
    {
        internal PelbeRen.Pages.PageStammdatenDateiDownload m_Parent;
        private CAssistentSchritt_Datenaktualisierung m_AssistentSchrittDatenaktualisierung;
        internal CDatenaktualisierung_DateilisteHelper m_DateilisteHelper;
        internal CDatenaktualisierung_DateiContentHelper m_DateiContentHelper;
        private XmlElement_Dateiliste_Item m_Item;
        private List<string> m_SubDir;

        /// <summary>
        /// The sub-directory list is stored by reference, not copied, so later changes by the
        /// caller reach the download path.
        /// </summary>
        internal CAktualisierungDirect_Download_DateiContent(PelbeRen.Pages.PageStammdatenDateiDownload _Parent
            , List<string> _SubDir
            , XmlElement_Dateiliste_Item _Item)
        {
            m_Parent = _Parent;
            m_Item = _Item;
            m_SubDir = _SubDir;
        }

        /// <summary>
        /// Must run before CanHideNowDirect, which reads the step stored here. A helper file-list
        /// step is passed to the page's factory, and the resulting content step is wrapped in a
        /// DateiContentHelper. Only that helper is added to Liste.
        /// </summary>
        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            m_AssistentSchrittDatenaktualisierung = AssistentSchritt as CAssistentSchritt_Datenaktualisierung;
            m_DateilisteHelper = new CDatenaktualisierung_DateilisteHelper(AssistentSchritt);

            m_DateiContentHelper = new CDatenaktualisierung_DateiContentHelper(AssistentSchritt
                , m_SubDir
                , m_Item
                , m_Parent.CreateDatenaktualisierung_DateiContent(AssistentSchritt, m_DateilisteHelper)
                );
            // The download runs even when the connection is metered or updates are switched off.
            m_DateiContentHelper.m_bIgnoreMeteredOderAusgeschaltet = true;
            Liste.Add(m_DateiContentHelper);

        }

        /// <summary>
        /// Hides at once when no connection test is running or has succeeded and the update is
        /// neither running nor waiting. Otherwise it hides only once the update was aborted.
        /// </summary>
        public override bool CanHideNowDirect(CDatenaktualisierungBase Aktualisierung)
        {
            if (!m_AssistentSchrittDatenaktualisierung.HabeLaufendenVerbindungstest()
                && !m_AssistentSchrittDatenaktualisierung.HabeErfolgreichenVerbindungstest()
                && !Aktualisierung.IstRunningOderWartestellung())
            {
                return true;
            }

            return Aktualisierung.IstAbgebrochen();
        }

        protected override void OnCompleted()
        {
            if (m_DateiContentHelper.IstErfolgreich())
            {
                CNotificator.DoShowToast("Erfolgreich heruntergeladen", PlattformSpecific.NotificationImpl.ToastNotificatorDuration.LENGTH_SHORT);
            }
            // Set whether or not the download succeeded, so the page sees completion of failed
            // runs too.
            m_Parent.m_bDownloadCompleted = true;
        }
        protected override string GetTitle()
        {
            return "Download Datei";
        }
    }
}
