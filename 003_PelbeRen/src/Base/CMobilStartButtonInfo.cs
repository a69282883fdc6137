/*
 * Start-button descriptors for the mobile start page. Each supplies a title, an access check and a
 * way to open its document or page on a parent page. The generic variant wraps a simple data
 * document type and creates a fresh document to open. The master-data variant creates its document
 * lazily through a delegate and falls back to a file list page when no default file exists. The
 * customer variants build on it, and one also passes a search term on start. Several descriptors
 * expose one shared instance behind a private constructor.
 */
using PelbeRen.InterneMail.DocView;
using PelbeRen.Kunden.DocView;
using PelbeRen.FotoDoku.DocView;
using PelbeRen.ZeitmgmtStdZettel.DocView;
using ObbeNex.DocView;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using ObbeNex.AcrIOReplacement;
using PelbeRen.DocView;

namespace PelbeRen.Base
{
    /// <summary>
    /// Zeigt die direkte Projektdatei eines Projektes an.
    /// </summary>
    public class CMobilStartButtonInfo_SimpleOnlyDataDocument<T> : IMobilStartButtonInfo where T : CSimpleOnlyDataDocument, new()
    {
        /// <summary>
        /// This instance serves only the title and the access check. OpenDocument creates and loads
        /// a separate document.
        /// </summary>
        private T m_Doc = new T();
        public virtual string GetTitle()
        {
            return m_Doc.GetProjektTitle();
        }
        public bool HabeZugangsrecht()
        {
            return m_Doc.HabeZugangsrecht();
        }
        public void OpenDocument(PageBaseWithProgress Parent)
        {
            T Doc = new T();
            Doc.LoadDocumentAndOpenView(Parent);
        }


        /// <summary>
        /// For a document that already exists: without access it shows a notice and stops; an
        /// existing file is opened directly; otherwise the document's view page is started.
        /// </summary>
        public static void OpenDocument(PageBaseWithProgress Parent, T Doc)
        {
            if (!Doc.HabeZugangsrecht())
            {
                Parent.DisplayAlert("Information", "Kein Zugang zu " + Doc.GetProjektTitle(), "OK");
                return;
            }
            MFFSFile file = Doc.GetFile();
            if (file != null && file.Exists)
            {
                Doc.OpenDocument(Parent, file);
            }
            else
            {
                Parent.StartNewPage(Doc.CreateView());
            }
        }

    }

    internal class CMobilStartButtonInfo_Termine : IMobilStartButtonInfo
    {
        /// <summary>
        /// The only instance, since the constructor is private.
        /// </summary>
        public static CMobilStartButtonInfo_Termine Current = new CMobilStartButtonInfo_Termine();
        private CMobilStartButtonInfo_Termine() { }
        public string GetTitle()
        {
            return "Terminplaner";
        }
        public bool HabeZugangsrecht()
        {
            return WebServerBase.Zugriffsrechte.CZugangsrecht.Current.ZugangsInformation_Termine.m_MainZugang;
        }
        public async void OpenDocument(PageBaseWithProgress Parent)
        {
            // Opens a new appointment document created with a null argument. The async void method
            // gives control back to the caller before the page start completes.
            await Parent.StartNewPage(new PelbeRen.Termine.DocView.CTerminDoc(null).CreateView());
        }
    }
    public class CMobilStartButtonInfo_InterneMail : CMobilStartButtonInfo_SimpleOnlyDataDocument<CInterneMailDoc>
    {
        public static CMobilStartButtonInfo_InterneMail Current = new CMobilStartButtonInfo_InterneMail();
        private CMobilStartButtonInfo_InterneMail() { }
    }
    public class CMobilStartButtonInfo_Kunden : CMobilStartButtonInfo_StammdatenDoc
    {
        public CMobilStartButtonInfo_Kunden() : base("Kunden", null)
        {
            // Sets the factory after base construction, because the base receives null. m_Doc is
            // first read later, so it is created through CreateKundenDoc.
            m_CreateDocument = CreateKundenDoc;
        }

        protected virtual CKundenDoc CreateKundenDoc()
        {
            return new CKundenDoc();
        }
    }

    public class CMobilStartButtonInfo_Kunden_MitSuche:CMobilStartButtonInfo_Kunden
    {
        string m_strSuchbegriffOnStart;
        public CMobilStartButtonInfo_Kunden_MitSuche(string _strSuchbegriffOnStart)
        {
            m_strSuchbegriffOnStart = _strSuchbegriffOnStart;
        }

        /// <summary>
        /// Starts the file list page without awaiting it, unlike the base version.
        /// </summary>
        protected override void OpenDocument_FileNotExist(PageBaseWithProgress Parent)
        {
            Parent.StartNewPage(m_Doc.CreatePageDateiliste());
        }

        protected override CKundenDoc CreateKundenDoc()
        {
            // Copies the start search term onto the new customer document. This runs lazily, on
            // the first read of m_Doc.
            CKundenDoc d=base.CreateKundenDoc();
            d.m_strSuchbegriffOnStart = m_strSuchbegriffOnStart;
            return d;
        }
    }
    public class CMobilStartButtonInfo_FotoDoku : CMobilStartButtonInfo_SimpleOnlyDataDocument<CFotoDokuDoc>
    {
        public static CMobilStartButtonInfo_FotoDoku Current = new CMobilStartButtonInfo_FotoDoku();
        private CMobilStartButtonInfo_FotoDoku() { }
    }
    public class CMobilStartButtonInfo_StdZettel : CMobilStartButtonInfo_SimpleOnlyDataDocument<CStdZettelDoc>
    {
        public static CMobilStartButtonInfo_StdZettel Current = new CMobilStartButtonInfo_StdZettel();
        private CMobilStartButtonInfo_StdZettel() { }
    }

    /// <summary>
    /// Eine mobile Startschaltfläche für eine Stammdaten-Dokument Übersicht
    /// </summary>
    public class CMobilStartButtonInfo_StammdatenDoc : IMobilStartButtonInfo
    {
        public delegate CStammdatenDocumentBase T_CreateDocument();

        private string m_Title;
        protected T_CreateDocument m_CreateDocument;
        CStammdatenDocumentBase _Doc;
        /// <summary>
        /// Created on first read through the delegate. A null delegate or a null result leaves it
        /// null, and the next read tries again.
        /// </summary>
        protected CStammdatenDocumentBase m_Doc
        {
            get
            {
                if (_Doc == null)
                    _Doc = m_CreateDocument?.Invoke();
                return _Doc;
            }
        }

        public CMobilStartButtonInfo_StammdatenDoc(string _Title, T_CreateDocument _CreateDocument)
        {
            m_Title = _Title;
            m_CreateDocument = _CreateDocument;
        }
        public string GetTitle()
        {
            return m_Title;
        }
        public bool HabeZugangsrecht()
        {
            // No document means no access.
            if (m_Doc == null)
                return false;
            return m_Doc.HabeZugangsrecht();
        }

        protected virtual async void OpenDocument_FileNotExist(PageBaseWithProgress Parent)
        {
            await Parent.StartNewPage(m_Doc.CreatePageDateiliste());
        }
        public void OpenDocument(PageBaseWithProgress Parent)
        {
            if (!HabeZugangsrecht())
            {
                Parent.DisplayAlert("Information", "Kein Zugang zu " + GetTitle(), "OK");
                return;
            }
            if (m_Doc == null)
                return;

            // Opens the default file if it exists. A null or missing file goes to the overridable
            // fallback.
            MFFSFile file = m_Doc.GetDefaultFile();
            if (file != null && file.Exists)
            {
                m_Doc.OpenDocument(Parent, file);
            }
            else
            {
                OpenDocument_FileNotExist(Parent);
            }
        }
    }


    /// <summary>
    /// Not a shared instance. Every instance opens a new prospect file list page.
    /// </summary>
    class CMobilStartButtonInfo_Prospekte : IMobilStartButtonInfo
    {
        public CMobilStartButtonInfo_Prospekte()
        {
        }
        public string GetTitle()
        {
            return "Prospekte";
        }
        public bool HabeZugangsrecht()
        {
            return WebServerBase.Zugriffsrechte.CZugangsrecht.Current.ZugangsInformation_ProspektBrowser.m_MainZugang;
        }
        public void OpenDocument(PageBaseWithProgress Parent)
        {
            Parent.StartNewPage(new PelbeRen.Prospekte.Pages.PageProspekteDateiListe());
        }
    }
}
