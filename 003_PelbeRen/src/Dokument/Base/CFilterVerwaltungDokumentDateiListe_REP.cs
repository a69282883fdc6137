/*
 * Gives the REP document list its own filter tab item. It adds nothing to the MitBst filter item
 * and only differs in type. CreateFilterMitBst returns a new instance tied to the list page kept
 * in m_Parent.
 */
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.Pages;

namespace PelbeRen.Dokument.Base
{
    class CTabHeaderCtrlItem_DokumentDateiListeFilter_REP : CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst
    {
        public CTabHeaderCtrlItem_DokumentDateiListeFilter_REP(PageDokumentDateiListe _PageDokumentDateiListe)
            : base(_PageDokumentDateiListe)
        {
        }
    }

    class CFilterVerwaltungDokumentDateiListe_REP : CFilterVerwaltungDokumentDateiListeMitBst
    {
        public CFilterVerwaltungDokumentDateiListe_REP(PageDokumentDateiListe _Parent)
            : base(_Parent)
        {
        }

        public override CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst CreateFilterMitBst()
        {
            return new CTabHeaderCtrlItem_DokumentDateiListeFilter_REP(m_Parent);
        }

    }
}
