/*
 * Download task for one batch of a bulk file request, taking its command from the owning bulk
 * update step. It posts the number of names and each name as file0, file1 and so on. For a name
 * with an existing local copy, it also posts that copy's last write time in UTC as zeitstempel
 * with the same index.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using PlattformSpecific.Download;
using System;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace WebServerBase.Datenaktualisierung
{
    public class CDownloadTaskWebServer_Files_Bulk : CDownloadTaskWebServer
    {
        private CDatenaktualisierung_Files_Bulk m_Parent;

        /// <summary>
        /// Filled by the owning step before the download; the bulk file's entries are read back in
        /// this same order.
        /// </summary>
        public List<string> m_Dateinamen = new List<string>();

        public CDownloadTaskWebServer_Files_Bulk(CDatenaktualisierung_Files_Bulk _Parent)
        {
            m_Parent = _Parent;
        }

        protected override string GetCommand()
        {
            return m_Parent.GetCommand();
        }


        /// <summary>
        /// Replaces colon, backslash and slash with an underscore, so "docs/a:b.pdf" becomes
        /// "docs_a_b.pdf".
        /// </summary>
        public static string ConvertLinkNameToLokalName(string LinkName)
        {
            return LinkName.Replace(':', '_').Replace('\\', '_').Replace('/', '_');
        }

        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
            {
                return false;
            }
            HttpPostDataEntityArray.AddPostData("count", m_Dateinamen.Count);
            for (int i = 0; i < m_Dateinamen.Count; i++)
            {
                HttpPostDataEntityArray.AddPostData(String.Format("file{0}", i), m_Dateinamen[i]);
                MFFSDirectory SubDir = MFFSFileSystem.Current.AppData.CreateSubdirectory(m_Parent.GetSubDir(m_Dateinamen[i]));
                String LokaltName = ConvertLinkNameToLokalName(m_Dateinamen[i]);
                MFFSFile LokalFile = SubDir.CreateFile(LokaltName);
                // Without a local file, no timestamp is posted for that index.
                if (LokalFile.Exists)
                {
                    HttpPostDataEntityArray.AddPostData(String.Format("zeitstempel{0}", i), XmlElementDataValueZeitstempel.GetZeitstempelAsString(FileExtensions.GetLastWriteTimeUTC(LokalFile)));
                }
            }
            return true;
        }


    }
}
