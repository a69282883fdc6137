/*
 * Uploads local files of one extension when the server has no copy or an older one, one file at a
 * time. DoAktualisierung builds the list of names by scanning the local document folder and
 * matching each base name against the server file list in m_Dateiliste. For each name it then sets
 * the current file name and reruns the single-file upload of the base class. CanStartTaskNow holds
 * the run back until that server list has finished loading. Failures are collected and reported as
 * one error that gives the count and the first failing file.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.Zugangsdaten;

namespace WebServerBase.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_SendeDateiContent
        : CDatenaktualisierung_SendeEineDateiContent
    {
        /// <summary>
        /// The server-side file list. Both the upload decision and CanHideWennFehlgeschlagen read
        /// it, so it must be loaded before DoAktualisierung runs.
        /// </summary>
        private CDatenaktualisierung_Dateiliste m_Dateiliste;

        protected abstract CDatenstandInfo GetDatenstandInfo();
        protected abstract CInfoUeberDatenstandBase GetInfoUeberDatenstand();

        public CDatenaktualisierung_SendeDateiContent(
            CAssistentSchritt_DatenaktualisierungBase _Parent
            , CDatenaktualisierung_Dateiliste _Dateiliste)
            : base(_Parent)
        {
            m_Dateiliste = _Dateiliste;
        }

        protected override bool CanStartTaskNow()
        {
            if (!base.CanStartTaskNow())
            {
                return false;
            }
            // While the list is still loading or queued, the start is only postponed and is not
            // reported as an error.
            if (m_Dateiliste.IstRunningOderWartestellung())
            {
                return false;
            }
            if (m_Dateiliste.IstFehlgeschlagen())
            {
                OnNewStatus(
                 T_DatenaktualisierungStatus.Fehler
                 , "Dateiliste nicht geladen");
                return false;
            }
            return true;
        }

        protected virtual bool NeedUpload(
            WebServerBase.XMLElement.XmlElement_Dateiliste_Item WebItem
            , ObbeNex.AcrIOReplacement.MFFSFile LokalFile)
        {
            // A file the server does not know is always uploaded. Otherwise it is uploaded only
            // when the server timestamp compares as older than the local last write time, which is
            // a negative result.
            if(WebItem == null)
            {
                return true;
            }

            return (WebItem.CompareZeitstempel(LokalFile.LastWriteTime) < 0);
        }

        protected virtual void BuildDownloadDateiliste(
            List<string> DownloadDateiliste)
        {
            var DocumentFolder = GetDocumentFolder();
            ObbeNex.AcrIOReplacement.MFFSFile[] Dateien =
                CPathHelper.GetFilesNow(DocumentFolder).ToArray();
            CFilesystemDateiliste FSDateiliste = new CFilesystemDateiliste(Dateien);

            foreach (var FSDatei in FSDateiliste.m_Dateien)
            {
                // Extension includes the leading dot, so "." is prepended. The comparison is
                // case-sensitive: "a.XML" is skipped when GetExtension returns "xml".
                if (FSDatei.Extension.Equals("." + GetExtension()))
                {
                    // die XML-Datei behandeln wir jetzt
                    var sDateiname = CFileHelper.GetFilenameWithoutExtension(FSDatei.Name);
                    var WebItem = m_Dateiliste.Find(sDateiname);
                    if (NeedUpload(
                        WebItem
                        , FSDatei))
                    {
                        // Names stay unique ignoring case, so two local files that differ only in
                        // case produce one upload.
                        CCommon.AddIfNotExist_IgnoreCase(
                            DownloadDateiliste
                            , sDateiname
                        );
                    }
                }
            }
        }

        protected override CSuccessResult DoAktualisierung()
        {
            List<string> DownloadDateiliste = new List<string>();
            BuildDownloadDateiliste(DownloadDateiliste);

            List<string> Error__CurFName = new List<string>();
            List<CSuccessResult> Error__Message = new List<CSuccessResult>();
            for (int i = 0; i < DownloadDateiliste.Count; i++)
            {
                // Progress prefix such as "2/5", which SetProgress in the base class puts before
                // the file name.
                m_ZusatzProgressText = $"{i + 1}/{DownloadDateiliste.Count}";
                var Error = DoAktualisierung(DownloadDateiliste[i]);
                if(!CSuccessResult.Success(Error))
                {
                    Error__CurFName.Add(DownloadDateiliste[i]);
                    Error__Message.Add(Error);
                }
            }
            // Only the first failure's message is reported. For example, 2 failures out of 5 with
            // first file "abc" give "2/5 nicht abgeglichen. Z.B. abc" followed by that file's
            // error text.
            if(Error__CurFName.Count > 0)
            {
                return CSuccessResult.Fehler(
                    $"{Error__CurFName.Count}/{DownloadDateiliste.Count} nicht abgeglichen. Z.B. {Error__CurFName[0]}\n{CSuccessResult.GetFehlermeldung(Error__Message[0])}");
            }
            return CSuccessResult.OK();
        }

        public override bool CanHideWennFehlgeschlagen()
        {
            if(!IstFehlgeschlagen())
            {
                return false;
            }
            // A run that did not fail is never hidden. A failed one may be hidden only if
            // IstGleicherStatus holds against the file list.
            return IstGleicherStatus(m_Dateiliste);
        }

        /// <summary>
        /// Sets m_CurFName before calling the base update, because GetFile, CreateDownloadTask and
        /// SetProgress all read it. The field keeps the last name after the call returns.
        /// </summary>
        public CSuccessResult DoAktualisierung(string FName)
        {
            m_CurFName = FName;
            return base.DoAktualisierung();
        }
    }
}
