/*
 * Keeps one document in a local cache up to date. The task asks the server for the document's
 * download data, and OnDataLoaded checks the cached file against it. If the check fails or
 * m_bResetAll is set, it creates a temporary file in the cache folder, removes old cache files and
 * downloads into the temporary file. It then deletes the cached file and moves the temporary file
 * into its place. The step requires a connection test before it starts but no access right check.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using PlattformSpecific.Download;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.XMLElement;


namespace WebServerBase.Datenaktualisierung
{
    public class CDatenaktualisierung_UpdateCachedFile 
        : CDatenaktualisierung<CDownloadTaskWebServer_GetDokumentDownloadLink>
    {
        protected string m_CacheType;
        protected string m_Dokument;

        /// <summary>
        /// Resolved from the document name and cache type in the constructor, and resolved again
        /// after a replacement. It names the cache location even when no file exists there yet.
        /// </summary>
        protected MFFSFile LokalFile;

        public CDatenaktualisierung_UpdateCachedFile(
            string _Dokument,
            string _CacheType,
            CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
            LokalFile = CSonstigeDateienverwaltung.GetFileFromLokalCache(_Dokument, _CacheType);
            m_Dokument = _Dokument;
            m_CacheType = _CacheType;
        }

        protected override CDownloadTaskWebServer_GetDokumentDownloadLink CreateDownloadTask()
        {
            var task = base.CreateDownloadTask();
            task.m_Dokument = m_Dokument;
            return task;
        }

        public override string GetBezeichnung()
        {
            return "Prüfe Datei am Server";
        }
        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_GetDokumentDownloadLink DownloadTask)
        {
            // When neither condition holds, the cached file is kept and the step succeeds without
            // downloading.
            if(m_bResetAll || !DownloadTask.m_Data.m_Data.LokalFileIsUpToDate(LokalFile))
            {
                var CacheFolder = CSonstigeDateienverwaltung.GetCacheDirectory(m_CacheType);
                string sRelAppDataSubDir = CSonstigeDateienverwaltung.GetRelAppDataSubDir(m_CacheType);

                // erzeugen einer temporären Datei im zuständigen Cache-Verzeichnis
                string sTempFile = CTempFileHelper.CreateTempFile(CacheFolder);
                // Blocks until old cache files for this cache type have been removed. This happens
                // after the temporary file has been created.
                CSonstigeDateienverwaltung.LoescheAlteCacheDateien(m_Parent.m_Parent, m_CacheType).Wait();
                // herunterladen
                string DatenaktualisierungUrl = GetUrl() + "/" + DownloadTask.m_Data.m_Data.m_XmlDownloadURL.Value;
                // The server path from the reply is appended to the base URL with "/". The
                // download is then waited for synchronously, using the step's cancellation token.
                var ret = DownloadTask.DoDownloadAsync(
                        DatenaktualisierungUrl,
                        GetUrlZertifikatFingerabdruck(),
                        sRelAppDataSubDir,
                        sTempFile,
                        cancelTokenSource.Token,
                        this);
                ret.Wait();
                if (!ret.Result)
                {
                    return CSuccessResult.Fehler("Download fehlgeschlagen");
                }
                // der Rest muss synchronisiert erfolgen
                var TempFile = CacheFolder.GetFile(sTempFile);
                if (!ret.Result)
                {
                    TempFile.DeleteIfExists();
                    return CSuccessResult.Fehler("Download fehlgeschlagen");
                }

                // die alte Datei löschen
                LokalFile.DeleteIfExists();
                // die Datei im Cache umbenennen
                TempFile.MoveTo(LokalFile.FullName);
                // Resolves the file object again so that LokalFile reflects the moved file.
                LokalFile = CSonstigeDateienverwaltung.GetFileFromLokalCache(m_Dokument, m_CacheType);
            }

            return CSuccessResult.OK();
        }


        protected override bool HabeZugangsrecht()
        {
            return true;
        }

        protected override bool NeedForStart_Verbindungstest()
        {
            return true;
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return false;
        }
    }
}
