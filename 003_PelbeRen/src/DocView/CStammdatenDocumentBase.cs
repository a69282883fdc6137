/*
 * Base for master-data documents that open a fixed default file and offer a file list and a
 * download page. The default file name comes from the subclass. The document's project extension
 * is appended, and the file is looked up before it is opened.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using PelbeRen.Base;
using PelbeRen.Pages;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace PelbeRen.DocView
{
    abstract public class CStammdatenDocumentBase : CDocument
    {
        abstract protected string GetDefaultDateiname();

        abstract public PageBaseWithProgress CreatePageDateiliste();

        override protected CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
        {
            // Master-data documents offer no assistant for creating a new document.
            return null;
        }

        /// <summary>
        /// A null name from the subclass gives null. For example, "Artikel" with extension "xml"
        /// gives "Artikel.xml".
        /// </summary>
        public string GetDefaultDateinameWithExtension()
        {
            string strDateiname = GetDefaultDateiname();
            if (strDateiname == null) return null;
            return strDateiname + "." + GetProjektFilesExtension();
        }

        public MFFSFile GetDefaultFile()
        {
            string DateinameWithExtension = GetDefaultDateinameWithExtension();
            if (DateinameWithExtension == null) return null;
            return GetFileWennEindeutigGrossKleinschreibung(DateinameWithExtension);
        }

        /// <summary>
        /// Returns null unless a subclass provides a download page.
        /// </summary>
        virtual public PageStammdatenDateiDownload CreatePageStammdatenDateiDownload()
        {
            return null;
        }

        public CCreateDownloadPage CreateInterfaceDownloadPage()
        {
            return new CCreateDownloadPage_StammdatenDocumentBase(this);
        }

        /// <summary>
        /// Adapter that lets the file-list page request the download page from this document.
        /// </summary>
        internal class CCreateDownloadPage_StammdatenDocumentBase : CCreateDownloadPage
        {
            private CStammdatenDocumentBase m_Parent;

            internal CCreateDownloadPage_StammdatenDocumentBase(CStammdatenDocumentBase _Parent)
            {
                m_Parent = _Parent;
            }

            public override PageStammdatenDateiDownload CreatePageStammdatenDateiDownload()
            {
                return m_Parent.CreatePageStammdatenDateiDownload();
            }
        }

        /// <summary>
        /// Returns a completed failure task when access is missing, or when the file cannot be
        /// found or does not exist. Only the bare file name, without its folder, is passed to
        /// OnOpenDocument.
        /// </summary>
        public Task<CSuccessResult> OpenDefaultFileNow()
        {
            if (!HabeZugangsrecht()) return Task.FromResult(CSuccessResult.Fehler("Kein Zugang zu " + GetProjektTitle()));

            MFFSFile DefaultFile = GetDefaultFile();
            if (DefaultFile == null
                || !DefaultFile.Exists)
            {
                return Task.FromResult(CSuccessResult.Fehler("Datei existiert nicht: " + GetDefaultDateinameWithExtension()));
            }
            return OnOpenDocument(CFileHelper.GetFilename(DefaultFile.FullName));
        }
    }
}
