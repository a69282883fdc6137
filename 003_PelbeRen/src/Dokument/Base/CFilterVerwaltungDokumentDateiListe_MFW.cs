/*
 * Gives the MFW document list its own filter tab item, which adds nothing to the shared MitBst
 * filter item but is a distinct type. CreateFilterMitBst returns a new one of these items, bound
 * to the list page stored in m_Parent.
 */
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.Pages;

namespace PelbeRen.Dokument.Base
{
    class CTabHeaderCtrlItem_DokumentDateiListeFilter_MFW : CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst
    {
        public CTabHeaderCtrlItem_DokumentDateiListeFilter_MFW(PageDokumentDateiListe _PageDokumentDateiListe)
            : base(_PageDokumentDateiListe)
        {
        }
    }

    class CFilterVerwaltungDokumentDateiListe_MFW : CFilterVerwaltungDokumentDateiListeMitBst
    {
        public CFilterVerwaltungDokumentDateiListe_MFW(PageDokumentDateiListe _Parent)
            : base(_Parent)
        {
        }

        public override CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst CreateFilterMitBst()
        {
            return new CTabHeaderCtrlItem_DokumentDateiListeFilter_MFW(m_Parent);
        }

    }
}
