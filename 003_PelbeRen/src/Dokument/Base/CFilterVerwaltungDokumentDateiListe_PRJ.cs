/*
 * Gives the PRJ document list its own filter tab item; it inherits all behaviour from the MitBst
 * filter item but is a separate type. CreateFilterMitBst returns a new one of these, bound to the
 * page held in m_Parent.
 */
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.Pages;

namespace PelbeRen.Dokument.Base
{
    class CTabHeaderCtrlItem_DokumentDateiListeFilter_PRJ : CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst
    {
        public CTabHeaderCtrlItem_DokumentDateiListeFilter_PRJ(PageDokumentDateiListe _PageDokumentDateiListe)
            : base(_PageDokumentDateiListe)
        {
        }
    }

    class CFilterVerwaltungDokumentDateiListe_PRJ : CFilterVerwaltungDokumentDateiListeMitBst
    {
        public CFilterVerwaltungDokumentDateiListe_PRJ(PageDokumentDateiListe _Parent)
            : base(_Parent)
        {
        }

        public override CTabHeaderCtrlItem_DokumentDateiListeFilterMitBst CreateFilterMitBst()
        {
            return new CTabHeaderCtrlItem_DokumentDateiListeFilter_PRJ(m_Parent);
        }

    }
}
