/*
 * Runs a direct update that downloads a batch of server files. AddAktualisierungen queues one
 * file-list update first and then one content-download helper per entry of the download list, each
 * helper created against that same file list. CanHideNowDirect decides for each update whether its
 * entry may be hidden, based on the assistant step's connection test state. When the run
 * completes, OnCompleted counts the helpers that succeeded, shows a summary that also counts files
 * already present locally, and then closes the parent page.
 */
using System.Collections.Generic;

using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;

using ObbeNex;
using ObbeNex.Base;
using ObbeNex.DocView;

using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.XMLElement;

namespace PelbeRen.Pages
{
    #region CAktualisierungDirect_Download_DateiContent_DownloadAll

    internal class CAktualisierungDirect_Download_DateiContent_DownloadAll : CAktualisierungDirect
    {
        /// <summary>
        /// Number of files that already exist locally and are not downloaded again; it is used only
        /// in the summary message.
        /// </summary>
        private int m_CountExist;

        internal PageStammdatenDateiDownload m_Parent;
        private List<XmlElement_Dateiliste_Item> m_DownloadArray;
        /// <summary>
        /// Indexed in parallel to m_DownloadArray, so entry i holds the subdirectory parts for file
        /// i and must exist for every download entry.
        /// </summary>
        private List<List<string>> m_SubDirArray;
        private CAssistentSchritt_Datenaktualisierung m_AssistentSchrittDatenaktualisierung;

        internal CDatenaktualisierung_Dateiliste m_Dateiliste;
        internal List<CDatenaktualisierung_DateiContentHelper> m_DateiContentHelper = new List<CDatenaktualisierung_DateiContentHelper>();

        internal CAktualisierungDirect_Download_DateiContent_DownloadAll(PageStammdatenDateiDownload _Parent, List<XmlElement_Dateiliste_Item> _DownloadArray, List<List<string>> _SubDirArray, int _CountExist)
        {
            m_Parent = _Parent;
            m_DownloadArray = _DownloadArray;
            m_SubDirArray = _SubDirArray;
            m_CountExist = _CountExist;
        }

        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            // Kept so CanHideNowDirect can query the connection test state of this step later.
            m_AssistentSchrittDatenaktualisierung = AssistentSchritt as CAssistentSchritt_Datenaktualisierung;

            // The file list is added before any content helper, so it precedes every download in
            // the list, and each content update below is created with a reference to it.
            m_Dateiliste = m_Parent.CreateDatenaktualisierung_Dateiliste(AssistentSchritt);
            Liste.Add(m_Dateiliste);
            for (int i = 0; i < m_DownloadArray.Count; i++)
            {
                CDatenaktualisierung_DateiContentHelper Item = new CDatenaktualisierung_DateiContentHelper(AssistentSchritt, m_SubDirArray[i], m_DownloadArray[i], m_Parent.CreateDatenaktualisierung_DateiContent(AssistentSchritt, m_Dateiliste));

                Item.m_bIgnoreMeteredOderAusgeschaltet = true;
                // Labels count from one: with 3 files they read "Datei 1/3 herunterladen" through
                // "Datei 3/3 herunterladen".
                Item.m_Bezeichnung = string.Format("Datei {0}/{1} herunterladen", i + 1, m_DownloadArray.Count);

                m_DateiContentHelper.Add(Item);
            }
            Liste.AddRange(m_DateiContentHelper);
        }

        public override bool CanHideNowDirect(CDatenaktualisierungBase Aktualisierung)
        {
            // An update is hidden when no connection test is running or has succeeded and the
            // update itself is neither running nor waiting; in every other case it is hidden only
            // once it has been aborted.
            if (!m_AssistentSchrittDatenaktualisierung.HabeLaufendenVerbindungstest() && !m_AssistentSchrittDatenaktualisierung.HabeErfolgreichenVerbindungstest() && !Aktualisierung.IstRunningOderWartestellung()) return true;
            return Aktualisierung.IstAbgebrochen();
        }

        protected override async void OnCompleted()
        {
            int CountSuccess = 0;
            foreach (CDatenaktualisierung_DateiContentHelper Item in m_DateiContentHelper)
            {
                if (Item.IstErfolgreich()) CountSuccess++;
            }

            System.Text.StringBuilder StringBuilder = new System.Text.StringBuilder();
            if (m_CountExist > 0)
            {
                StringBuilder.AppendFormat("bereits heruntergeladen: {0} Dateien\n", m_CountExist);
            }
            // The total includes files that already existed but the success count does not: 2
            // existing, 5 queued and 4 succeeded give "bereits heruntergeladen: 2 Dateien" and
            // then "Heruntergeladen: 4/7 Dateien".
            StringBuilder.AppendFormat("Heruntergeladen: {0}/{1} Dateien", CountSuccess, m_DateiContentHelper.Count + m_CountExist);

            await m_Parent.DisplayAlert("Information", StringBuilder.ToString(), "OK");
            // Both calls are awaited in order, so the page closes only after the user has
            // dismissed the alert.
            await m_Parent.OnPageSchliessen();
        }

        protected override string GetTitle()
        {
            return $"Download {m_DownloadArray.Count} Dateien";
        }
    }

    #endregion
}
