/*
 * Base for update steps that download a file list from the web server and keep it in m_Dateiliste
 * for later lookups by file name. The download task is built from GetCommand. Through
 * InitHttpPostData it posts the subdirectory, a hint to list only files younger than a number of
 * days, and a recursion flag, each supplied by an overridable method. After each run, and whenever
 * the status changes to an unsuccessful end, the outcome is recorded through
 * CInfoUeberDatenstandBase.SetNow together with the step's data state info.
 */
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Download;
using System;
using System.Collections.Generic;
using System.Text;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.XMLElement;

namespace WebServerBase.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_Dateiliste : CDatenaktualisierung<CDownloadTaskWebServer_Dateiliste>
    {
        //speziell für Dokumente
        public UInt32 m_DownloadBegrenzungAnzahlDateien;
        /// <summary>
        /// When set, the days hint posted to the server is 0, whatever
        /// GetHttpEntityHintNurDateienJuengerAlsTage returns.
        /// </summary>
        public bool m_bIgnoreHintNurDateienJuengerInTagen;


        public abstract String GetCommand();

        protected abstract override CDatenaktualisierungNetworkProperty GetNetwork();

        /// <summary>
        /// Path segments of the subdirectory to list; when empty, an empty subdir string is posted.
        /// </summary>
        public List<string> m_CurSubDir = new List<string>();
        public CXmlElementDateiliste m_Dateiliste = new CXmlElementDateiliste();

        public CDatenaktualisierung_Dateiliste(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {

        }

        protected override CDownloadTaskWebServer_Dateiliste CreateDownloadTask()
        {
            return new CDownloadTaskWebServer_Dateiliste(GetCommand(), this);
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_Dateiliste DownloadTask)
        {
            // Replaces the stored list with the one parsed by the download task; the previous list
            // is not merged in.
            m_Dateiliste.m_Dateien = DownloadTask.m_XmlDateiliste.m_XmlDateiliste.GetList();
            return ObbeNex.Base.CSuccessResult.OK(null);
        }


        public XmlElement_Dateiliste_Item Find(String FName)
        {
            return m_Dateiliste.Find(FName);
        }

        protected virtual string GetHttpEntitySubDir()
        {
            if (m_CurSubDir.Count == 0)
            {
                return "";
            }
            StringBuilder SubDir = new StringBuilder();
            // Segments are joined in order, with AnhaengenDirEnde applied before each segment
            // after the first, so nothing is added before the first segment.
            foreach (string Element in m_CurSubDir)
            {
                if (SubDir.Length > 0)
                {
                    ObbeNex.Base.CPathHelper.AnhaengenDirEnde(SubDir);
                }
                SubDir.Append(Element);
            }
            return SubDir.ToString();
        }

        protected virtual int GetHttpEntityHintNurDateienJuengerAlsTage()
        {
            return 0;
        }

        protected virtual bool GetHttpEntityRecursive()
        {
            return false;
        }

        public virtual bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref String Fehlermeldung)
        {

            HttpPostDataEntityArray.AddPostData("subdir", GetHttpEntitySubDir());
            int TageAnzahlAktuell = m_bIgnoreHintNurDateienJuengerInTagen ? 0 : GetHttpEntityHintNurDateienJuengerAlsTage(); 
            HttpPostDataEntityArray.AddPostData("HintNurDateienJuengerInTagen", TageAnzahlAktuell);
            HttpPostDataEntityArray.AddPostData("recursive", GetHttpEntityRecursive());

            return true;
        }

        protected virtual CDatenstandInfo GetDatenstandInfo()
        {
            return null;
        }

        protected virtual CInfoUeberDatenstandBase GetInfoUeberDatenstand()
        {
            return null;
        }


        /// <summary>
        /// The data state is recorded with the result of every run, whether it succeeded or failed.
        /// </summary>
        protected override CSuccessResult DoAktualisierung()
        {
            var Result = base.DoAktualisierung();
            CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), Result, this);
            return Result;
        }

        protected override void OnStatusChanged()
        {
            // Failures that end the step through a status change rather than through
            // DoAktualisierung's return value are recorded here too, before the base handling
            // runs.
            if (IstStatusFuerBeendetOhneErfolg())
            {
                CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), CSuccessResult.Fehler(GetStatus()), this);
            }
            base.OnStatusChanged();
        }

    }
}
