namespace ObbeNex.DocView
{
    /// <summary>
    /// A placeholder document: empty title, base path and extension, a plain CView, no new-document
    /// assistant, so StarteNewDocumentAssistent returns an error, and no per-component work on load
    /// or save.
    /// </summary>
    public class CEmptyDocument : CDocument
    {
        public override CView CreateView()
        {
            return new CView(this);
        }

        public override string GetProjektFilesBasePath()
        {
            return "";
        }

        public override string GetProjektFilesExtension()
        {
            return "";
        }

        public override string GetProjektTitle()
        {
            return "";
        }

        protected override AssistentBase.CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
        {
            return null;
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
        }

    }
}
