/*
 * Pairs a document class for CDocumentTyp_ABS with its view: CreateView returns a CDokView_ABS,
 * which adds nothing to the CDokView_Txt it derives from.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;

namespace PelbeRen.Dokument.DocView
{
    class CDokumentDoc_ABS : CDokumentDoc_Txt
    {
        public CDokumentDoc_ABS(CDocumentTyp_ABS _DocumentTyp) : base(_DocumentTyp)
        {

        }

        public override ObbeNex.DocView.CView CreateView()
        {
            return new CDokView_ABS(this);
        }
    }

    class CDokView_ABS : CDokView_Txt
    {
        public CDokView_ABS(CDokumentDoc_ABS _Doc) : base(_Doc)
        {
        }
    }
}
