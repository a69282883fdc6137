/*
 * Downloads a server file into a local per-type cache, then opens it inside the app, shares it, or
 * hands it to an external app. Each Download method pushes an assistant page whose step runs the
 * inherited cached-file update and then CDatenaktualisierungBase_ExecuteFile. That step waits for
 * the update, looks up the cached copy, and sets m_bCanCallExecute only if the file exists. The
 * page's CloseNow reads that flag to decide whether to act on the file. ExecuteFile picks a viewer
 * by extension, and LoescheAlteCacheDateien trims a cache directory by age.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace WebServerBase.Base
{
    class CAssistentMainPage_Aktualisierung_DownloadAndExecute : WebServerBase.Assistenten.CAssistentMainPage_Aktualisierung
    {
        private string m_Filename;
        private string m_CacheType;
        CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute;

        public CAssistentMainPage_Aktualisierung_DownloadAndExecute(string _Filename, string _CacheType)
            : base(null, false, false)
        {
            m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute = new CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute(_Filename, _CacheType, this);
            SetDatenaktualisierung(m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute, false, false);
            m_Filename = _Filename;
            m_CacheType = _CacheType;
        }

        protected async override Task CloseNow()
        {
            // CloseNow dereferences the step's m_DatenaktualisierungBase_ExecuteFile, which is
            // assigned only in AppendAktualisierungen, so that method must have run before the
            // page closes. With a ready file this page opens it and then takes itself off the
            // navigation stack directly; otherwise the base close handles it.
            if (m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute.m_DatenaktualisierungBase_ExecuteFile.m_bCanCallExecute)
            {
                await CSonstigeDateienverwaltung.ExecuteFile(this, m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute.m_DatenaktualisierungBase_ExecuteFile.m_LokalFile);
                Navigation.RemovePage(this);
            }
            else
            {
                await base.CloseNow();
            }
        }
    }

    class CAssistentMainPage_Aktualisierung_DownloadAndShare : WebServerBase.Assistenten.CAssistentMainPage_Aktualisierung
    {
        CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute;

        public CAssistentMainPage_Aktualisierung_DownloadAndShare(string _Filename, string _CacheType)
            : base(null, false, false)
        {
            m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute = new CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute(_Filename, _CacheType, this);
            SetDatenaktualisierung(m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute, false, false);
        }

        protected async override Task CloseNow()
        {
            // Sharing happens only with a ready file, but the base close runs in either case,
            // after the share call has completed.
            if (m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute.m_DatenaktualisierungBase_ExecuteFile.m_bCanCallExecute)
            {
                await CSonstigeDateienverwaltung.ShareFile(this, m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute.m_DatenaktualisierungBase_ExecuteFile.m_LokalFile);
            }

            await base.CloseNow();
        }
    }

    class CAssistentMainPage_Aktualisierung_DownloadAndOpenExtern : WebServerBase.Assistenten.CAssistentMainPage_Aktualisierung
    {
        CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute;

        public CAssistentMainPage_Aktualisierung_DownloadAndOpenExtern(string _Filename, string _CacheType)
            : base(null, false, false)
        {
            m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute = new CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute(_Filename, _CacheType, this);
            SetDatenaktualisierung(m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute, false, false);
        }

        protected async override Task CloseNow()
        {
            // The external-app page is pushed first, and this page is removed afterwards in both
            // cases. Unlike the share page, this one never calls the base CloseNow.
            if (m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute.m_DatenaktualisierungBase_ExecuteFile.m_bCanCallExecute)
            {
                await StartNewPage(new PageOpenInExternalApp(m_AssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute.m_DatenaktualisierungBase_ExecuteFile.m_LokalFile));
            }

            Navigation.RemovePage(this);
        }
    }

    class CDatenaktualisierungBase_ExecuteFile : WebServerBase.Datenaktualisierung.CDatenaktualisierungBase
    {
        internal WebServerBase.Datenaktualisierung.CDatenaktualisierung_UpdateCachedFile m_Update;
        private string m_Dokument;
        private string m_CacheType;
        internal MFFSFile m_LokalFile;
        /// <summary>
        /// This flag is set only by a successful DoAktualisierung and never reset in this class, so
        /// after one success the close paths act on m_LokalFile.
        /// </summary>
        internal bool m_bCanCallExecute;

        public CDatenaktualisierungBase_ExecuteFile(string _Dokument, string _CacheType, WebServerBase.Datenaktualisierung.CDatenaktualisierung_UpdateCachedFile _Update, WebServerBase.Assistenten.CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
            m_Dokument = _Dokument;
            m_CacheType = _CacheType;
            m_Update = _Update;
        }

        public override string GetBezeichnung()
        {
            return "lokale Datei starten";
        }

        public override string GetStatus()
        {
            // While the step still waits to start, the status reads as waiting for the server
            // check, because this step begins only after the download step. The file name is
            // always added on a second line.
            string Ret = m_Status == WebServerBase.Datenaktualisierung.T_DatenaktualisierungStatus.WarteAufStart ? "warte auf Server-Check" : base.GetStatus();
            Ret += "\n";
            Ret += CFileHelper.GetFilename(m_Dokument);

            return Ret;
        }
        /// <summary>
        /// The step may start only from WarteAufStart or Cancelled, and only once the download step
        /// m_Update is neither running nor queued, which keeps the local check after the download.
        /// </summary>
        protected override bool CanStartTaskNow()
        {
            if (m_Status != WebServerBase.Datenaktualisierung.T_DatenaktualisierungStatus.WarteAufStart && m_Status != WebServerBase.Datenaktualisierung.T_DatenaktualisierungStatus.Cancelled)
                return false;

            if (m_Update.IstRunningOderWartestellung())
                return false;

            return true;
        }

        protected override bool HabeZugangsrecht()
        {
            return true;
        }

        /// <summary>
        /// No connection test or access right is needed, since this step only touches the local
        /// cache.
        /// </summary>
        protected override bool NeedForStart_Verbindungstest()
        {
            return false;
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return false;
        }

        protected override CSuccessResult DoAktualisierung()
        {
            // A missing cached file ends the step with an error and leaves m_bCanCallExecute
            // false, so none of the pages acts on the file.
            m_LokalFile = CSonstigeDateienverwaltung.GetFileFromLokalCache(m_Dokument, m_CacheType);
            if (m_LokalFile.Exists == false)
                return CSuccessResult.Fehler("Datei wurde nicht heruntergeladen und kann nicht gestartet werden.");

            m_bCanCallExecute = true;

            return CSuccessResult.OK();
        }

        protected override WebServerBase.Datenaktualisierung.CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return WebServerBase.Datenaktualisierung.CDatenaktualisierungNetworkProperty.Always;
        }
    }

    class CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute : WebServerBase.Assistenten.CAssistentSchritt_Datenaktualisierung_UpdateCachedFile
    {
        internal CDatenaktualisierungBase_ExecuteFile m_DatenaktualisierungBase_ExecuteFile;

        public CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecute(string _Dokument, string _CacheType, ObbeNex.AssistentBase.CAssistentMainPage _Parent)
            : base(_Dokument, _CacheType, _Parent)
        {
        }

        /// <summary>
        /// Once the file is ready, the step can be closed and left backward even if the base would
        /// refuse, so the page can go on to open or share the file.
        /// </summary>
        protected override bool CanCloseDatenaktualisierung()
        {
            bool Ret = base.CanCloseDatenaktualisierung();

            if (m_DatenaktualisierungBase_ExecuteFile.m_bCanCallExecute)
                return true;

            return Ret;
        }

        public override Task<CSuccessResult> OnLeaveBackward()
        {
            if (m_DatenaktualisierungBase_ExecuteFile.m_bCanCallExecute)
            {
                return Task.FromResult(CSuccessResult.OK());
            }

            return base.OnLeaveBackward();
        }

        protected override void AppendAktualisierungen(List<WebServerBase.Datenaktualisierung.CDatenaktualisierungBase> Array)
        {
            base.AppendAktualisierungen(Array);
            // The execute step is added after the base entries and gets the same
            // m_Datenaktualisierung_UpdateCachedFile instance, which CanStartTaskNow polls to wait
            // for the download. This assignment is also what CloseNow later depends on.
            Array.Add(m_DatenaktualisierungBase_ExecuteFile = new CDatenaktualisierungBase_ExecuteFile(m_Dokument, m_CacheType, m_Datenaktualisierung_UpdateCachedFile, this));
        }
    }

    public static class CSonstigeDateienverwaltung
    {
        /// <summary>
        /// Trimming deletes files until fewer than this many remain, so LoescheAlteCacheDateien
        /// leaves at most 19 files in a cache directory.
        /// </summary>
        const int MaxCacheSize = 20;

        public const string CacheType_Termin = "Termin";
        public const string CacheType_IntMail = "IntMail";
        public const string CacheType_Dokumente = "Dok";
        public const string CacheType_Kunden = "Knd";

        /// <summary>
        /// For "Dok" the result is "FileCache", then the directory end added by
        /// CPathHelper.AnhaengenDirEnde, then "Dok", giving a path relative to the app data
        /// directory.
        /// </summary>
        public static string GetRelAppDataSubDir(string CacheType)
        {
            StringBuilder SB = new StringBuilder();
            SB.Append("FileCache");
            CPathHelper.AnhaengenDirEnde(SB);
            SB.Append(CacheType);

            return SB.ToString();
        }

        public static MFFSDirectory GetCacheDirectory(string CacheType)
        {
            return MFFSFileSystem.Current.AppData.CreateSubdirectory(GetRelAppDataSubDir(CacheType));
        }

        private static int CompareDate(MFFSFile Item1, MFFSFile Item2)
        {
            return CCompare.Compare(Item1.LastWriteTime, Item2.LastWriteTime);
        }

        public static async Task LoescheAlteCacheDateien(ObbeNex.Pages.PageBaseWithProgress Parent, string CacheType)
        {
            MFFSDirectory CacheDir = GetCacheDirectory(CacheType);
            List<MFFSFile> list = new List<MFFSFile>();
            list.AddRange(CacheDir.GetFiles());
            // CompareDate sorts by LastWriteTime ascending, so index 0 is always the oldest
            // remaining file. Example: with 23 files the loop deletes the four oldest and stops at
            // 19.
            list.Sort(CompareDate);

            while (list.Count >= MaxCacheSize)
            {
                MFFSFile LokalFile2 = list[0];
                list.RemoveAt(0);
                // A failed delete is ignored, but the entry is still taken out of the list, so the
                // loop always ends. Such a file stays on disk and is not counted again in this
                // call.
                try
                {
                    LokalFile2.DeleteIfExists();
                }
                catch (Exception)
                {
                }
            }
        }

        private static string ConvertServerFilenameToLokalFilename(string Filename)
        {
            //MFForm müssen in .pdf umgestzt werden, damit sie betrachtet werden können.
            if (CCompare.CompareNoCase(CFileHelper.GetExtension(Filename), "MFForm") == 0)
                return Filename + ".pdf";

            return Filename;
        }

        public static MFFSFile GetFileFromLokalCache(string Filename, string CacheType)
        {
            // Only the file-name part of the server path is used, so equal names from different
            // server folders share one cache file within a cache type. For example, "Plan.MFForm"
            // becomes "Plan.MFForm.pdf" here.
            return GetCacheDirectory(CacheType).CreateFile(ConvertServerFilenameToLokalFilename(CFileHelper.GetFilename(Filename)));
        }

        public static Task DownloadAndExecuteFile(ObbeNex.Pages.PageBaseWithProgress Parent, string Filename, string CacheType)
        {
            return Parent.StartNewPage(new CAssistentMainPage_Aktualisierung_DownloadAndExecute(Filename, CacheType));
        }

        public static Task DownloadAndShareFile(ObbeNex.Pages.PageBaseWithProgress Parent, string Filename, string CacheType)
        {
            return Parent.StartNewPage(new CAssistentMainPage_Aktualisierung_DownloadAndShare(Filename, CacheType));
        }

        public static Task DownloadAndOpenExtern(ObbeNex.Pages.PageBaseWithProgress Parent, string Filename, string CacheType)
        {
            return Parent.StartNewPage(new CAssistentMainPage_Aktualisierung_DownloadAndOpenExtern(Filename, CacheType));
        }

        private static async Task<bool> IsSupportedImageFile(MFFSFile LokalFile)
        {
            bool bSupport = false;
            // Decoding runs on the thread pool. The file counts as an image only if SkiaSharp can
            // create an SKImage from its bytes, and any exception, such as an unreadable file,
            // yields false.
            await Task.Run(() =>
            {
                try
                {
                    using (System.IO.Stream stream = LokalFile.OpenRead())
                    {
                        using (var imageData = SkiaSharp.SKData.Create(stream))
                        {
                            if (imageData != null)
                            {
                                using (var surface = SkiaSharp.SKImage.FromEncodedData(imageData))
                                {
                                    if (surface != null)
                                    {
                                        bSupport = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                return;
            });

            return bSupport;
        }

        public static async Task ShareFile(ObbeNex.Pages.PageBaseWithProgress Parent, MFFSFile LokalFile)
        {
            Microsoft.Maui.Graphics.Rect r = Microsoft.Maui.Graphics.Rect.Zero;

            // On iOS tablets the share request gets a zero-sized source rectangle at (0, 20) as
            // its presentation anchor; everywhere else Rect.Zero is passed.
            if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS && Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet)
            {
                r = new Microsoft.Maui.Graphics.Rect(0, 20, 0, 0);
            }

            Microsoft.Maui.ApplicationModel.DataTransfer.ShareFileRequest FileData = new Microsoft.Maui.ApplicationModel.DataTransfer.ShareFileRequest();
            FileData.Title = LokalFile.Name;
            FileData.File = new Microsoft.Maui.ApplicationModel.DataTransfer.ShareFile(LokalFile.FullName);
            FileData.PresentationSourceBounds = r;
            await Microsoft.Maui.ApplicationModel.DataTransfer.Share.RequestAsync(FileData);
        }

        public static async Task ExecuteFile(ObbeNex.Pages.PageBaseWithProgress Parent, MFFSFile LokalFile)
        {
            string FileExtension = CFileHelper.GetExtension(LokalFile.Name);

            // Checks run in a fixed order: sound extensions first, then PDF and MFForm, then the
            // two document formats by case-insensitive extension. The image probe comes last
            // because it has to read and decode the file, and anything left gets an alert with the
            // file name.
            if (ObbeNex.SoundRecording.CSoundRecording.SupportExtension(FileExtension))
            {
                await Parent.StartNewPage(new ObbeNex.Pages.PageSoundPlayback(LokalFile.FullName));
                return;
            }

            if (CCompare.CompareNoCase(FileExtension, "PDF") == 0 || CCompare.CompareNoCase(FileExtension, "MFForm") == 0)
            {
                await ObbeNex.PDF.CPDFViewerHelper.ShowPDF(Parent, LokalFile.FullName);
                return;
            }

            if (CCompare.CompareNoCase(FileExtension, "AlmeNo") == 0)
            {
                await new ObbeNex.AlmeNo.CMFDokuDoc().OpenDocument(Parent, LokalFile);
                return;
            }

            if (CCompare.CompareNoCase(FileExtension, "OblaBex") == 0)
            {
                await new ObbeNex.AlmeNo.CMFScanDoc().OpenDocument(Parent, LokalFile);
                return;
            }

            if (await IsSupportedImageFile(LokalFile))
            {
                await Parent.StartNewPage(new ObbeNex.Pages.PageGrafikFromFile(LokalFile.FullName));
                return;
            }

            await Parent.DisplayAlert("Datei kann nicht geöffnet werden.", LokalFile.Name, "OK");
        }
    }
}
