/*
 * Downloads the contents of one document type's files from the web server and saves each file as a
 * document of that type. DoAktualisierung does not load files itself: it splits the file list into
 * numbered batch steps inserted into the parent. Each batch calls back through the internal _P
 * methods to run the single-file download, read the network setting and check access. OnDataLoaded
 * then turns the received XML into a document and saves it, and the m_bFromDokumentenAnhang flag
 * relaxes the network and access requirements.
 */
using PelbeRen.Base;
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.WebServerDataXml;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Download;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_DateiContent_Dokument : CDatenaktualisierung_StammdatenDateiContent_MFBase
    {
        CDocumentTyp m_Typ;

        public CDatenaktualisierung_DateiContent_Dokument(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste, CDocumentTyp _Typ)
            : base(_Parent, _Dateiliste)
        {
            m_Typ = _Typ;
            m_bUpdateOnlyExistentFiles = false;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            // Steps started from a document attachment always use the network; otherwise the
            // network configuration for this type decides.
            if (m_bFromDokumentenAnhang) return CDatenaktualisierungNetworkProperty.Always;
            return CDatenaktualisierungNetworkConfig.GetDatenaktualisierungNetworkPropertyFromDocTyp(m_Typ);
        }

        public override string GetBezeichnung()
        {
            return String.Format("Dokument ({0})", m_Typ.Type);
        }

        public override string GetCommand()
        {
            return "XamFileDok";
        }

        protected override bool HabeZugangsrecht()
        {
            return m_Typ.HabeZugangsrecht();
        }

        protected override string GetDefaultDateiname()
        {
            return null;
        }

        protected override string GetSubDirName()
        {
            return CDokumentBaseDoc.GetBasePath(m_Typ.Type);
        }

        protected override string GetExtension()
        {
            return CDokumentBaseDoc.GetExtension(m_Typ.Type);
        }

        protected override CWebServerDataXml GetWebServerDataXml(CDownloadTask Task)
        {
            return new CWebServerDataXml_Dokument(Task, m_Typ);
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_DateiContent DownloadTask, string FName)
        {
            // The task's data must be the CWebServerDataXml_Dokument created in
            // GetWebServerDataXml. Any other type, or null, yields an error result and nothing is
            // saved.
            if (!(DownloadTask.m_Data is CWebServerDataXml_Dokument WebServerData))
                return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_Dokument");

            CDokumentBaseDoc Doc = m_Typ.CreateDoc();
            Doc.m_Daten = WebServerData.m_XmlData;

            // The extension comes from the freshly created document, e.g. FName "A1" with
            // extension "x" gives "A1.x".
            String FNameWithExtension = FName + "." + Doc.GetProjektFilesExtension();

            CSuccessResult Result = Doc.OnSaveDocumentNow(FNameWithExtension);
            return Result;
        }

        /// <summary>
        /// Adds the type key as the "ext" post entry only after the base entries succeed; if the
        /// base fails, the method returns false and adds nothing. The cast throws
        /// InvalidCastException when the array is of another type.
        /// </summary>
        public override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref String Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;

            ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("ext", m_Typ.Type);
            return true;
        }

        /// <summary>
        /// Attachment-driven steps skip the access precondition; otherwise the base rule applies.
        /// </summary>
        protected override bool NeedForStart_Zugangsrecht()
        {
            if (m_bFromDokumentenAnhang)
                return false;

            return base.NeedForStart_Zugangsrecht();
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.GetDatenstandInfoFromDocTyp(m_Typ);
        }

        protected override void DoAktualisierung(List<string> DownloadDateiliste, List<(string, CSuccessResult)> NichtSynchronisiert)
        {
            // Works on a copy because the loop removes files as it hands them out, which leaves
            // the caller's list unchanged.
            List<string> TempDownloadDateiliste = new List<string>();
            TempDownloadDateiliste.AddRange(DownloadDateiliste);

            // Splits the list into at most 9 batches. Each pass takes the remaining count divided
            // by the passes left, but at least one file, so the last pass divides by 1 and takes everything that remains.
            // With 20 files the batches hold 2,2,2,2,2,2,2,3,3.
            int AnzahlParallel = 9;
            for (int i = 0; i < AnzahlParallel; i++)
            {
                // An empty list creates no batches. With fewer than nine files, such as 4, each
                // pass takes one file, which gives four batches before this break.
                if (TempDownloadDateiliste.Count == 0)
                    break;
                
                List<string> TempDateien = new List<string>();
                int AnzahlAbzugeben = Math.Max(1, TempDownloadDateiliste.Count / (AnzahlParallel - i));
                for (int j = 0; j < AnzahlAbzugeben; j++)
                {
                    TempDateien.Add(TempDownloadDateiliste[0]);
                    TempDownloadDateiliste.RemoveAt(0);
                }
                // Batches are numbered from 1 through i + 1 and share this step as their owner,
                // which supplies the command, the labels and the single-file download.
                m_Parent.InsertAfter(new CDatenaktualisierung_DateiContent_DokumenteVonListe(m_Parent, this, TempDateien, i + 1), this);
            }
        }

        /// <summary>
        /// The internal _P wrappers expose protected members to the batch class, which does not
        /// derive from this class and so could not call them directly.
        /// </summary>
        internal CDatenaktualisierungNetworkProperty GetNetwork_P()
        {
            return GetNetwork();
        }

        internal CWebServerDataXml GetWebServerDataXml_P(CDownloadTaskWebServer_DateiContent downloadTask)
        {
            return GetWebServerDataXml(downloadTask);

        }

        /// <summary>
        /// Calls the base class's single-task overload, so one download task runs without being
        /// split into batches again.
        /// </summary>
        internal CSuccessResult DoAktualisierung_P(CDownloadTaskWebServer_DateiContent downloadTask)
        {
            return base.DoAktualisierung(downloadTask);
        }

        internal CDatenstandInfo GetDatenstandInfo_P()
        {
            return this.GetDatenstandInfo();
        }

        internal bool NeedForStart_Verbindungstest_P()
        {
            return NeedForStart_Verbindungstest();
        }

        internal bool NeedForStart_Zugangsrecht_P()
        {
            return NeedForStart_Zugangsrecht();
        }

        internal bool HabeZugangsrecht_P()
        {
            return HabeZugangsrecht();
        }
    }
}
