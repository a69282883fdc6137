/*
 * Plain text document view; it adds nothing beyond the base menu entries. CDokView_MitPos builds
 * on it.
 */
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.DocView;

namespace PelbeRen.Dokument.DocView
{
    public class CDokView_Txt : CDokumentBaseView
    {
        public CDokView_Txt(CDokumentDoc_Txt _Doc)
            : base(_Doc)
        {
        }

        protected override void AddMenueEintraege()
        {
            base.AddMenueEintraege();
        }
    }
}
