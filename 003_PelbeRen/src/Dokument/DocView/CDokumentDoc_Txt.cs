/*
 * Plain document class whose CreateView returns a CDokView_Txt for this document.
 */
using PelbeRen.Dokument.Base;

namespace PelbeRen.Dokument.DocView
{
    public class CDokumentDoc_Txt : CDokumentBaseDoc
    {
        public CDokumentDoc_Txt(CDocumentTyp _DocumentTyp) : base(_DocumentTyp)
        {
        }

        public override ObbeNex.DocView.CView CreateView()
        {
            return new CDokView_Txt(this);
        }

    }
}
