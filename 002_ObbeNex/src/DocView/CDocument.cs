/*
 * Base for documents whose files live in a subfolder of AppData. Opening and saving go through the
 * XmlLoadAndSave base, each inside a using block with a CLockFile. That lock is taken in the
 * constructor and released on Dispose, and its registry is static, so every document shares it. A
 * save writes to a temp file in the same folder, deletes the existing target and moves the temp
 * file into place, then clears the modified flag. Subclasses supply the title, folder, extension,
 * view and new-document assistant.
 */
namespace ObbeNex.DocView
{
    /// <summary>
    /// Takes a named lock from the shared registry in its constructor and gives it up on Dispose,
    /// so a using block spans exactly the time the lock is held.
    /// </summary>
    class CLockFile : IDisposable
    {
        public CLockFile(string _Filename)
        {
            m_Filename = _Filename;
            m_bHasLock = LockFile();
        }
        public void Dispose()
        {
            UnlockFile();
        }
        public bool HasLock()
        {
            return m_bHasLock;
        }
        public bool HasLock(out string Fehlermeldung)
        {
            // The message is whatever the last TryAquireLock attempt returned.
            Fehlermeldung = m_strLockResult;
            return HasLock();
        }
        private bool LockFile()
        {
            var Start = DateTime.Now;
            const int maxversuche = 50;
            // Makes up to 50 attempts back to back, with no delay between them.
            for (int i = 0; i < maxversuche; i++)
            {
                if (LockVerwaltung.TryAquireLock(m_Filename, out m_strLockResult))
                {
                    return true;
                }
            }
            return false;
        }
        private void UnlockFile()
        {
            if (m_bHasLock)
            {
                // The flag is cleared before the release, so a second Dispose does nothing.
                m_bHasLock = false;
                LockVerwaltung.ReleaseLock(m_Filename);
            }
        }
        //===============================================================================
        private static readonly Base.CLockVerwaltungBase LockVerwaltung = new Base.CLockVerwaltungBase("gesperrt da bereits geöffnet");
        private readonly string m_Filename;
        private bool m_bHasLock;
        private string m_strLockResult;
    }
    public abstract class CDocument : XmlLoadAndSave
    {
        public abstract string GetProjektTitle();
        public abstract string GetProjektFilesBasePath();
        public abstract string GetProjektFilesExtension();
        public abstract CView CreateView();

        public CDocument()
            : base("DOC")
        {
        }

        public async Task<Base.CSuccessResult> StarteNewDocumentAssistent(Pages.PageBaseWithProgress Parent)
        {
            var LoginPage = CreateNewDocumentAssistent();
            // A subclass that returns no assistant makes "new document" fail with an error result
            // instead of opening a page.
            if (LoginPage == null)
            {
                return Base.CSuccessResult.Fehler("\"Neu\" wird nicht unterstützt.");
            }
            await Parent.StartNewPage(LoginPage);
            return Base.CSuccessResult.OK();
        }

        protected abstract AssistentBase.CAssistentMainPage_NewDocument CreateNewDocumentAssistent();

        //===============================================================================
        public AcrIOReplacement.MFFSDirectory GetDocumentFolder()
        {
            // All file access in this class goes through this folder, AppData combined with the
            // subclass's base path.
            return Base.CFileSystem.CreateSubdirectory(AcrIOReplacement.MFFSFileSystem.Current.AppData, GetProjektFilesBasePath());
        }

        //===============================================================================
        public override AcrIOReplacement.MFFSFile GetFile(string Filename)
        {
            var di = GetDocumentFolder();
            return di.GetFile(Filename);
        }

        //===============================================================================
        public AcrIOReplacement.MFFSFile GetFileWennEindeutigGrossKleinschreibung(string Filename)
        {
            var di = GetDocumentFolder();
            return ObbeNex.Base.CFileHelper.GetFileWennEindeutigGrossKleinschreibung(di, Filename);
        }

        public string GetFilePathName()
        {
            // m_Filename comes from the base class and must be set before this is called.
            var item = GetFile(m_Filename);
            return item.FullName;
        }

        //===============================================================================
        public override Stream OpenStreamForRead(string _Filename)
        {
            // Overrides the base so that reading uses the document folder, not embedded resources.
            AcrIOReplacement.MFFSFile item = GetFile(_Filename);
            return item.OpenRead();
        }

        //===============================================================================
        public virtual bool FileExists(string _Filename)
        {
            AcrIOReplacement.MFFSDirectory di = GetDocumentFolder();
            return di.FileExists(_Filename);
        }

        protected AcrIOReplacement.MFFSFile GetTmpFileItemForWrite()
        {
            AcrIOReplacement.MFFSDirectory di = GetDocumentFolder();
            // The temp file is created in the document folder itself, so the later MoveTo stays
            // within one directory.
            string TmpFilename = Base.CTempFileHelper.CreateTempFile(di);
            return di.CreateFile(TmpFilename);
        }

        //===============================================================================
        protected override Stream OpenTmpStreamForWrite(string _Filename, out AcrIOReplacement.MFFSFile TmpFile)
        {
            TmpFile = GetTmpFileItemForWrite();
            return TmpFile.OpenWrite();
        }

        //===============================================================================
        protected override void DoneSaveTo(string _Filename, AcrIOReplacement.MFFSFile TmpFile)
        {
            // es gibt einen Fall auf Android, bei dem die Datei nach löschen noch da ist, 
            var TargetFile = ObbeNex.Base.CFileHelper.GetFileWennEindeutigGrossKleinschreibung(TmpFile.Directory, _Filename);
            // The target path uses _Filename exactly as given, so the saved file takes the
            // caller's case.
            var TargetFilePath = TmpFile.Directory.CreateFile(_Filename).FullName;
            if (TargetFile != null) 
            { 
                TargetFile.DeleteIfExists(); 
            }
            else
            {
                // If no unique match was found, deletion falls back to the exact target path.
                AcrIOReplacement.MFFSFile newfile = AcrIOReplacement.MFFSFileSystem.GetFile(TargetFilePath);
                newfile.DeleteIfExists();
            }
            TmpFile.MoveTo(TargetFilePath);

            // The modified flag is cleared only after the move has completed.
            m_bIsModified = false;
        }

        //===============================================================================
        public virtual Base.CSuccessResult InitDataFromNewAssistent_CanBlock(AssistentBase.CAssistentMainPage_NewDocument _Assistent)
        {
            return Base.CSuccessResult.OK();
        }

        //===============================================================================
        public virtual bool IsModified()
        {
            return m_bIsModified;
        }

        //===============================================================================
        public virtual void SetModified(bool _bModified = true)
        {
            m_bIsModified = _bModified;
        }

        //===============================================================================
        public virtual bool SupportEmailProjektData()
        {
            return false;
        }

        //===============================================================================
        //===============================================================================
        public virtual Task OpenDocument(Pages.PageBaseWithProgress Parent, AcrIOReplacement.MFFSFile File)
        {
            var View = CreateView();
            View.FileNameToOpen = File.Name;

            return Parent.StartNewPage(View);
        }

        //===============================================================================
        public virtual bool HabeZugangsrecht()
        {
            return true;
        }

        //===============================================================================
        public string GetDatenstandLastWriteTime()
        {
            if (string.IsNullOrEmpty(m_Filename))
            {
                return null;
            }
            AcrIOReplacement.MFFSFile FileItem = GetFile(m_Filename);
            // Returns null when no file name is set, no file item exists, or the file is missing.
            if (FileItem == null)
            {
                return null;
            }
            if (!FileItem.Exists)
            {
                return null;
            }

            // Day.month.year with hours and minutes on a 24-hour clock.
            return string.Format("{0:dd.MM.yyyy HH:mm}", FileItem.LastWriteTime);
        }

        //===============================================================================
        public override Base.CSuccessResult OnOpenDocumentNow(string _Filename)
        {
            // The lock is held across the existence check and the base load, and released when the
            // using ends, including on early returns.
            using (CLockFile locked = new CLockFile(_Filename))
            {
                if (!locked.HasLock(out string Fehlermeldung))
                {
                    // Lock failure returns the registry's message without touching the file.
                    return Base.CSuccessResult.Fehler(Fehlermeldung);
                }

                if (!FileExists(_Filename))
                {
                    return Base.CSuccessResult.Fehler("Datei existiert nicht");
                }
                return base.OnOpenDocumentNow(_Filename);
            }
        }

        //===============================================================================
        public override Base.CSuccessResult OnSaveDocumentNow(string _Filename)
        {
            // Saving uses the same per-name lock as opening, so opening and saving the same file
            // cannot overlap.
            using (CLockFile locked = new CLockFile(_Filename))
            {
                if (!locked.HasLock(out string Fehlermeldung))
                {
                    return Base.CSuccessResult.Fehler(Fehlermeldung);
                }
                return base.OnSaveDocumentNow(_Filename);
            }
        }

        /// <summary>
        /// Set by SetModified and cleared by DoneSaveTo.
        /// </summary>
        private bool m_bIsModified;
    }
}
