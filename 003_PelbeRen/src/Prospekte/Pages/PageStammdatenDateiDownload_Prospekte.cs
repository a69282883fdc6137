/*
 * Download page for brochures: it binds a new brochure document and supplies the same file list
 * and file content update step classes that the direct update uses.
 */
using PelbeRen.Pages;
using PelbeRen.Prospekte.DocView;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Prospekte.Pages
{
    public class PageStammdatenDateiDownload_Prospekte : PageStammdatenDateiDownload
    {
        public PageStammdatenDateiDownload_Prospekte() : base(new CProspektDocument())
        {

        }

        public override CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(CAssistentSchritt_DatenaktualisierungBase _Parent)
        {
            return new PelbeRen.Prospekte.Datenaktualisierung.CDatenaktualisierung_Dateiliste_Prospekte(_Parent);
        }

        /// <summary>
        /// The passed file list step is handed on unchanged, so the content step works with that
        /// same instance.
        /// </summary>
        public override CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
        {
            return new PelbeRen.Prospekte.Datenaktualisierung.CDatenaktualisierung_DateiContent_Prospekte(_Parent, _Dateiliste);
        }
    }
}
