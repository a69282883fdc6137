/*
 * Downloads master data files from the server into an app data subfolder, choosing which ones by
 * comparing the server file list with the local files. BuildDownloadDateiliste collects local
 * files that the server knows and that NeedUpdate marks, or every such file when m_bResetAll is
 * set. It can also add server files with no local copy, newest first and up to a count limit.
 * Last, it lets AnpassenDownloadDateiliste add a default name when no known file was found.
 * DoAktualisierung then fetches the names one by one, or in batches when the server supports bulk
 * download, and reports any failures as one error.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Download;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.XMLElement;

namespace WebServerBase.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_StammdatenDateiContent
        : CDatenaktualisierung_DateiContent
    {
        protected abstract string GetDefaultDateiname();
        protected abstract string GetSubDirName();
        protected abstract string GetExtension();

        /// <summary>
        /// True by default, so only local files known to the server list are refreshed. When false,
        /// server files without a local copy are fetched as well.
        /// </summary>
        protected bool m_bUpdateOnlyExistentFiles = true;

        public CDatenaktualisierung_StammdatenDateiContent(
            CAssistentSchritt_DatenaktualisierungBase _Parent,
            CDatenaktualisierung_Dateiliste _Dateiliste)
            : base(_Parent, _Dateiliste)
        {
        }

        public MFFSDirectory GetDocumentFolder()
        {
            return MFFSFileSystem.Current.AppData.CreateSubdirectory(GetSubDirName());
        }

        protected virtual bool NeedUpdate(
            XmlElement_Dateiliste_Item Item
            , ObbeNex.AcrIOReplacement.MFFSFile file)
        {
            return Item.IstAelter(file.LastWriteTime);
        }

        protected virtual void AnpassenDownloadDateiliste(
            List<string> DownloadDateiliste
            , IEnumerable<MFFSFile> LokalFiles
            , bool bHasFiles
            )
        {
            // bHasFiles is true only if at least one local file with the extension appears in the
            // server list. Otherwise the default name, if not null, is added so that a first run
            // has something to fetch.
            if (!bHasFiles)
            {
                var DefaultDateiname = GetDefaultDateiname();
                if(DefaultDateiname != null)
                {
                    DownloadDateiliste.Add(DefaultDateiname);
                }
            }
        }

        protected virtual bool UpdateNonExistentFile(
            string SubDir
            , string FileName)
        {
            // Filter for the missing-file pass: returning false keeps that server file from being
            // fetched. The sub directory passed from BuildDownloadDateiliste is always "".
            return true;
        }

        protected virtual void BuildDownloadDateiliste(
            List<string> DownloadDateiliste)
        {
            var DocumentFolder = GetDocumentFolder();
            MFFSFile[] Dateien =
                CPathHelper.GetFilesNow(DocumentFolder).ToArray();
            CFilesystemDateiliste FSDateiliste = new CFilesystemDateiliste(Dateien);

            bool bHasFiles = false;
            foreach (var FSDatei in FSDateiliste.m_Dateien)
            {
                if (FSDatei.Extension.Equals("." + GetExtension()))
                {
                    // die XML-Datei behandeln wir jetzt
                    var sDateiname = CFileHelper.GetFilenameWithoutExtension(FSDatei.Name);
                    var WebItem = m_Dateiliste.Find(sDateiname);
                    if (WebItem == null)
                    {
                        // Local files the server does not know are ignored and do not count
                        // towards bHasFiles.
                        continue;
                    }
                    bHasFiles = true;

                    // m_bResetAll puts every known file on the list regardless of timestamps. The
                    // name is taken as the server spells it.
                    if (m_bResetAll
                        || NeedUpdate(
                        WebItem
                        , FSDatei))
                    {
                        CCommon.AddIfNotExist_IgnoreCase(
                            DownloadDateiliste
                            , WebItem.m_XmlFName.Value
                        );
                    }
                }
            }

            if(!m_bUpdateOnlyExistentFiles)
            {
                // Walks the server entries newest first, so a count limit keeps the newest files.
                foreach (var WebItem in m_Dateiliste.m_Dateiliste.m_DateienSortiertNachZeitstempelJungAlt)
                {
                    // A limit of 0 means no limit. The count includes names already chosen by the
                    // first loop, and the loop stops once the list holds more names than the
                    // limit.
                    if (m_Dateiliste.m_DownloadBegrenzungAnzahlDateien != 0
                        && DownloadDateiliste.Count > m_Dateiliste.m_DownloadBegrenzungAnzahlDateien)
                    {
                        break;
                    }
                    string FileName = WebItem.m_XmlFName.Value + "." + GetExtension();
                    if (UpdateNonExistentFile("", FileName))
                    {
                        // FSDateiliste.Find is given the name with its extension, such as
                        // "abc.xml", while m_Dateiliste.Find above takes the bare name.
                        if (m_bResetAll || (FSDateiliste.Find(FileName) == null))
                        {
                            CCommon.AddIfNotExist_IgnoreCase(
                                DownloadDateiliste
                                , WebItem.m_XmlFName.Value
                            );
                        }
                    }
                }
            }
            AnpassenDownloadDateiliste(DownloadDateiliste, FSDateiliste.m_Dateien, bHasFiles);
        }

        protected virtual void DoAktualisierung(
            List<string> DownloadDateiliste
            , List<(string, CSuccessResult)> NichtSynchronisiert)
        {
            // Batching is used only for a batch size above 1. For example, 7 names with size 3
            // give batches of 3, 3 and 1, with progress texts "0-3/7", "3-6/7" and "6-7/7".
            if(m_SupportBulkDownload != null
                && m_SupportBulkDownload.m_SupportBulkDownload > 1)
            {
                List<string> DownloadDateiliste2 = new List<string>();
                // Works on a copy so that the caller's list keeps its full count for the progress
                // text and the final message.
                DownloadDateiliste2.AddRange(DownloadDateiliste);
                int anz = 0;
                while(DownloadDateiliste2.Count > 0)
                {
                    List<string> CurList = new List<string>();
                    while (DownloadDateiliste2.Count > 0
                        && CurList.Count < m_SupportBulkDownload.m_SupportBulkDownload)
                    {
                        CurList.Add(DownloadDateiliste2[0]);
                        DownloadDateiliste2.RemoveAt(0);
                    }
                    anz = anz + CurList.Count;
                    m_ZusatzProgressText = $"{anz - CurList.Count}-{anz}/{DownloadDateiliste.Count}";
                    var Error = DoAktualisierung(CurList);
                    if (!CSuccessResult.Success(Error))
                    {
                        // A failed batch marks every name in it as not synchronised, each with the
                        // batch's error.
                        foreach (var item in CurList)
                        {
                            NichtSynchronisiert.Add((item, Error));
                        }
                    }
                }

                return;
            }
            for (int i = 0; i < DownloadDateiliste.Count; i++)
            {
                m_ZusatzProgressText = $"{i + 1}/{DownloadDateiliste.Count}";
                var Error = DoAktualisierung(DownloadDateiliste[i]);
                if (!CSuccessResult.Success(Error))
                {
                    NichtSynchronisiert.Add((DownloadDateiliste[i], Error));
                }
            }
        }

        protected override CSuccessResult DoAktualisierung()
        {
            List<string> DownloadDateiliste = new List<string>();
            BuildDownloadDateiliste(DownloadDateiliste);

            List<(string, CSuccessResult)> NichtSynchronisiert = new List<(string, CSuccessResult)>();
            DoAktualisierung(DownloadDateiliste, NichtSynchronisiert);
            // The error text gives the failure count, the total and the first failing name, for
            // example "1/4 nicht abgeglichen. Z.B. abc" followed by that name's error text.
            if (NichtSynchronisiert.Count > 0)
            {
                var CurResult = NichtSynchronisiert[0];
                return CSuccessResult.Fehler(
                    $"{NichtSynchronisiert.Count}/{DownloadDateiliste.Count} nicht abgeglichen. Z.B. {CurResult.Item1}\n{CSuccessResult.GetFehlermeldung(CurResult.Item2)}");
            }
            return CSuccessResult.OK();
        }

        public override bool CanHideWennFehlgeschlagen()
        {
            if (!IstFehlgeschlagen())
            {
                return false;
            }
            return IstGleicherStatus(m_Dateiliste);
        }
    }
}
