/*
 * Document bound to one fixed data file, named from a base filename and an extension, with no view
 * or new-document assistant of its own. The open, save and file-lookup wrappers all pass that one
 * filename to the CDocument methods. StarteSimpleOnlyDataDocument runs LoadDocumentAndOpenView on
 * a worker task. That method checks access, then either opens the existing file or starts a new
 * page from CreateView.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Threading.Tasks;

namespace ObbeNex.DocView
{
    public abstract class CSimpleOnlyDataDocument : CDocument
    {

        public string m_Extension;
        public string m_BasePath;
        public string m_DataFilename;

        public CSimpleOnlyDataDocument(string _Extension, string _BasePath, string _DataFilename)
        {
            m_Extension = _Extension;
            m_BasePath = _BasePath;
            m_DataFilename = _DataFilename;
        }

        public override CView CreateView()
        {
            return null;
        }
        public override string GetProjektFilesBasePath()
        {
            return m_BasePath;
        }
        public override string GetProjektFilesExtension()
        {
            return m_Extension;
        }
        protected override CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
        {
            return null;
        }

        private string GetDataFilename()
        {
            // For example, m_DataFilename "daten" and m_Extension "xml" give "daten.xml". An empty
            // extension still leaves a trailing dot.
            return m_DataFilename + "." + m_Extension;
        }



        public bool FileExists()
        {
                return base.FileExists(GetDataFilename());
        }

        public async Task<CSuccessResult> OnOpenDocument()
        {
                return await base.OnOpenDocument(GetDataFilename());
        }

        /// <summary>
        /// Speichert die Datei asynchron
        /// </summary>
        public async Task<CSuccessResult> OnSaveDocument()
        {
                return await base.OnSaveDocument(GetDataFilename());
        }



        /// <summary>
        /// Speichert die Datei an Ort und Stelle
        /// </summary>
        public CSuccessResult OnSaveDocumentNow()
        {
                return base.OnSaveDocumentNow(GetDataFilename());
        }

        /// <summary>
        /// Lädt die Datei synchron
        /// </summary>
        public virtual CSuccessResult OnOpenDocumentNow()
        {
                return base.OnOpenDocumentNow(GetDataFilename());
        }


        public MFFSFile GetFile()
        {
            return base.GetFile(GetDataFilename());
        }


        public void LoadDocumentAndOpenView(ObbeNex.Pages.PageBaseWithProgress Parent)
        {
                if (!HabeZugangsrecht())
                {
                        // When started through StarteSimpleOnlyDataDocument this method runs on a
                        // worker task, so the alert is posted to the main thread.
                        Device.BeginInvokeOnMainThread(() => Parent.DisplayAlert("Information", "Kein Zugang zu " + GetProjektTitle(), "OK"));
                        return;
                }


                var ProjektDataFile = GetFile();

                // A null file and a file that does not exist are treated alike: both lead to a new
                // page.
                if (ProjektDataFile != null && ProjektDataFile.Exists)
                {
                        OpenDocument(Parent, ProjektDataFile);
                }
                else
                {
                        // StartNewPage receives whatever CreateView returns, which is null in this
                        // class; a derived class can override CreateView to supply a page.
                        Parent.StartNewPage(CreateView());
                }
        }


        public void StarteSimpleOnlyDataDocument(ContentPage _Parent)
        {
            // Only a PageBaseWithProgress is accepted; any other page fails the assertion and
            // nothing is loaded.
            PageBaseWithProgress Parent = _Parent as PageBaseWithProgress;
            if (Parent == null)
            {
                CObject.ASSERT(false);
                return;
            }
            Task.Run(() => LoadDocumentAndOpenView(Parent));
        }
    }
}
