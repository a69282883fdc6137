/*
 * Document class that differs from CDokumentDoc_Txt only in its view: CreateView returns a
 * CDokView_MitPos for this document.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;

namespace PelbeRen.Dokument.DocView
{
    public class CDokumentDoc_MitPos : CDokumentDoc_Txt
    {



        public CDokumentDoc_MitPos(CDocumentTyp _DocumentTyp) : base(_DocumentTyp)
        {
        }

        public override ObbeNex.DocView.CView CreateView()
        {
            return new CDokView_MitPos(this);
        }

    }

}
