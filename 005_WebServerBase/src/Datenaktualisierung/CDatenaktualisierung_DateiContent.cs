/*
 * Base for update steps that download the content of named files listed by a separate file-list
 * update step. DoAktualisierung fills m_CurFNamen with the requested names and runs the base
 * update, which creates a task through CreateDownloadTask and calls OnDataLoaded once data
 * arrives. OnDataLoaded passes the result either to an attached bulk handler with all names or to
 * the single-file overload. CanStartTaskNow holds the step back while the file-list step is still
 * running or waiting, and fails it if the list could not be loaded.
 */
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Download;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace WebServerBase.Datenaktualisierung
{
    /// <summary>
    /// Optional handler that receives a finished download together with all requested file names,
    /// for steps that fetch several files in one request.
    /// </summary>
    public abstract class CSupportBulkDownload
    {
        public abstract CSuccessResult OnDataLoaded_Bulk(CDownloadTaskWebServer_DateiContent DownloadTask, List<string> FNamen);

        public int m_SupportBulkDownload = 1;
    }



    public abstract class CDatenaktualisierung_DateiContent : CDatenaktualisierung<CDownloadTaskWebServer_DateiContent>
    {
        protected CDatenaktualisierung_Dateiliste m_Dateiliste;
        protected String m_ZusatzProgressText;
        public bool m_bFromDokumentenAnhang = false;
        /// <summary>
        /// When set, OnDataLoaded delegates to this handler instead of the per-file overload.
        /// </summary>
        public CSupportBulkDownload m_SupportBulkDownload = null;

        /// <summary>
        /// Names requested by the latest DoAktualisierung call; this same list object is passed to
        /// each created download task and is cleared and refilled on every call.
        /// </summary>
        private List<String> m_CurFNamen = new List<string>();

        public CDatenaktualisierung_DateiContent(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
            : base(_Parent)
        {
            m_Dateiliste = _Dateiliste;
        }

        public abstract String GetCommand();

        protected override CDownloadTaskWebServer_DateiContent CreateDownloadTask()
        {
            CDownloadTaskWebServer_DateiContent NewDownloadTask = new CDownloadTaskWebServer_DateiContent(GetCommand(), m_CurFNamen, this);
            NewDownloadTask.m_Data = GetWebServerDataXml(NewDownloadTask);
			return NewDownloadTask;
        }

        protected abstract WebServerDataXml.CWebServerDataXml GetWebServerDataXml(ObbeNex.Download.CDownloadTask Task);

        protected override bool CanStartTaskNow()
        {
            if (!base.CanStartTaskNow())
            {
                return false;
            }
            // Waiting for the file list keeps a content download from starting before the list it
            // depends on is present.
            if (m_Dateiliste.IstRunningOderWartestellung())
            {
                return false;
            }
            if (m_Dateiliste.IstFehlgeschlagen())
            {
                // A failed file list fails this step with a status instead of only postponing it.
                OnNewStatus(T_DatenaktualisierungStatus.Fehler, "Dateiliste nicht geladen");
                return false;
            }
            return true;
        }

        public CSuccessResult DoAktualisierung(List<string> FNamen)
        {
            m_CurFNamen.Clear();
            m_CurFNamen.AddRange(FNamen);
            return base.DoAktualisierung();
        }
        public CSuccessResult DoAktualisierung(string FName)
        {
            return DoAktualisierung(new List<String>() { FName });
        }


        public override void SetProgress(int Prozent, string HinweisText)
        {
            StringBuilder Texte = new StringBuilder();
            if (!String.IsNullOrWhiteSpace(m_ZusatzProgressText))
            {
                Texte.Append(m_ZusatzProgressText);
                Texte.Append(" ");
            }
            // Example: extra text "Dokumente", names a.pdf and b.pdf and hint "50%" give
            // "Dokumente z.B. a.pdf: 50%"; with a single name the "z.B." is left out.
            if (m_CurFNamen.Count > 0)
            {
                if (m_CurFNamen.Count > 1)
                {
                    Texte.AppendFormat("z.B. ");
                }
                Texte.Append(m_CurFNamen[0]);
                Texte.Append(": ");
            }
            Texte.Append(HinweisText);

            base.SetProgress(Prozent, Texte.ToString());
        }


        protected virtual CSuccessResult OnDataLoaded_Bulk(CDownloadTaskWebServer_DateiContent DownloadTask, List<String> FNamen)
        {
            // Without a bulk-capable override only a single name can be handled; more names trip
            // the assertion and return an error.
            if (FNamen.Count == 1)
            {
                return OnDataLoaded(DownloadTask, FNamen[0]);
            }
            ObbeNex.CObject.ASSERT(false);
            return CSuccessResult.Fehler("OnDataLoaded_Bulk implementiert");
        }



        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_DateiContent DownloadTask)
        {
            if (m_SupportBulkDownload != null)
            {
                return m_SupportBulkDownload.OnDataLoaded_Bulk(DownloadTask, m_CurFNamen);
            }
            else
            {
                // Without a bulk handler, exactly one file name per task is expected.
                ObbeNex.CObject.ASSERT(DownloadTask.m_FNamen.Count == 1);
                return OnDataLoaded(DownloadTask, DownloadTask.m_FNamen[0]);
            }

        }
        protected abstract CSuccessResult OnDataLoaded(CDownloadTaskWebServer_DateiContent DownloadTask, String FName);


        protected abstract override CDatenaktualisierungNetworkProperty GetNetwork();

        public virtual bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref String Fehlermeldung)
        {
            return true;
        }


    }
}
