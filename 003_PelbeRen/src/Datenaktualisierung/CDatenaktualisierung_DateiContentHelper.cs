/*
 * Update step that downloads one listed file into the document folder of the content step it
 * wraps. It works under any network condition and needs no extra access right. DoAktualisierung
 * creates the needed sub-directories, builds the relative path, and lets the wrapped step do the
 * transfer.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.XMLElement;
using System.Collections.Generic;
using System.Text;

namespace PelbeRen.Datenaktualisierung
{
    internal class CDatenaktualisierung_DateiContentHelper : CDatenaktualisierungBase
    {
        private CDatenaktualisierung_StammdatenDateiContent m_DateiContent;
        private List<string> m_SubDir;
        private XmlElement_Dateiliste_Item m_Item;
        /// <summary>
        /// Internal and mutable, so the owner can replace the default label shown for this step.
        /// </summary>
        internal string m_Bezeichnung = "Datei herunterladen";

        public CDatenaktualisierung_DateiContentHelper(CAssistentSchritt_DatenaktualisierungBase _Parent,
            List<string> _SubDir,
            XmlElement_Dateiliste_Item _Item,
            CDatenaktualisierung_StammdatenDateiContent _DateiContent
            )
            : base(_Parent)
        {
            m_DateiContent = _DateiContent;
            m_Item = _Item;
            m_SubDir = _SubDir;
        }

        public override string GetBezeichnung()
        {
            return m_Bezeichnung;
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return true;
        }

        protected override bool HabeZugangsrecht()
        {
            return true;
        }

        protected override CSuccessResult DoAktualisierung()
        {
            // Builds the relative target path. For sub-directories ["A","B"] and file "x.pdf", the
            // path is "A", the directory end, "B", the directory end, then "x.pdf". The folders
            // RootDir/A and RootDir/A/B are created along the way. With no sub-directories, the
            // path is just the file name and no folder is created.
            StringBuilder FilePath = new StringBuilder();
            MFFSDirectory RootDir = m_DateiContent.GetDocumentFolder();
            if (m_SubDir.Count > 0)
            {
                MFFSDirectory CurDir = RootDir;
                foreach (string strSubDir in m_SubDir)
                {
                    FilePath.Append(strSubDir);
                    CPathHelper.AnhaengenDirEnde(FilePath);
                    // CurDir advances to each new sub-directory, so each following one is created
                    // inside the previous one.
                    CurDir = CurDir.CreateSubdirectory(strSubDir);
                }
            }
            FilePath.Append(m_Item.m_XmlFName.Value);

            // The URL data is taken from this helper before the transfer starts.
            m_DateiContent.SetUrlData(this);
            return m_DateiContent.DoAktualisierung(FilePath.ToString());
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }
    }
}
