/*
 * Describes the brochure document type. Its files are under base path "Prospekte" with extension
 * "PDF", the title reuses the base path, and CreateView returns null, so no view is created.
 */
using ObbeNex.DocView;

namespace PelbeRen.Prospekte.DocView
{
    public class CProspektDocument : CEmptyDocument
    {
        public const string Extension = "PDF";
        public const string BasePath = "Prospekte";

        public override string GetProjektFilesBasePath()
        {
            return BasePath;
        }

        public override string GetProjektFilesExtension()
        {
            return Extension;
        }

        public override string GetProjektTitle()
        {
            return BasePath;
        }

        public override CView? CreateView()
        {
            return null;
        }
    }
}
