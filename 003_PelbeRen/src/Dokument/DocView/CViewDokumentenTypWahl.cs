/*
 * Start page listing one flat button per document type. Null entries in the separator array become
 * spacing. Its "Aufräumen" menu entry opens a cleanup page covering every type from the array
 * without separators. The data status text comes from the first type whose last successful update
 * info is valid.
 */
using PelbeRen.Base;
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.Datenaktualisierung;
using PelbeRen.Pages;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System;

namespace PelbeRen.Dokument.DocView
{
    public class CViewDokumentenTypWahl : PageWithStartButtons
    {
        public CViewDokumentenTypWahl()
            : base()
        {
            // Enables the page's close shortcut.
            m_bHasShortcutPageSchliessen = true;

            // Updates on this page cover all documents rather than one type.
            m_AktualisierungDirect = new CAktualisierungDirect_AlleDocumente();
        }

        /// <summary>
        /// A null type acts as a separator and adds spacing instead of a button.
        /// </summary>
        protected void AddStartView(CDocumentTyp Typ)
        {
            if (Typ == null)
            {
                AddStartAbstand();
                return;
            }

            Typ.AddFlatStartPageButton(this, null);
        }

        protected override void AddStartViews()
        {
            foreach (CDocumentTyp curImage in CDocumentTypArray.GetArrayMitTrenner())
            {
                AddStartView(curImage);
            }
        }

        protected override void AddMenueEintraege()
        {
            base.AddMenueEintraege();
            AddMenuButton("Aufräumen", OnAufraumen);
        }

        /// <summary>
        /// Uses the array without separators, so no null types reach the cleanup page.
        /// </summary>
        private void OnAufraumen()
        {
            PageDokumentDateiListenAufraeumen page = new PageDokumentDateiListenAufraeumen();
            CDocumentTyp[] Array = CDocumentTypArray.GetArrayOhneTrenner().ToArray();

            foreach (CDocumentTyp curDoc in Array)
            {
                page.Add(curDoc);
            }

            StartNewPage(page);
        }

        public override string GetPageSubTitle()
        {
            return "Dokumente";
        }

        /// <summary>
        /// Returns text for the first type in array order with a valid last successful try,
        /// formatted as "z.B. &lt;type&gt;: &lt;content&gt;". It returns null when no type
        /// qualifies.
        /// </summary>
        public override string GetDatenstandTime()
        {
            CDocumentTyp[] Array = CDocumentTypArray.GetArrayOhneTrenner().ToArray();
            foreach (CDocumentTyp curDoc in Array)
            {
                CDatenstandInfo DatenstandInfo = CInfoUeberDatenstand.GetDatenstandInfoFromDocTyp(curDoc);
                if (DatenstandInfo!=null)
                {
                    if (DatenstandInfo.IsValid_LastSuccessfulTry())
                    {
                        return string.Format("z.B. {0}: {1}", curDoc.Type, DatenstandInfo.GetLastSuccessfulTryContent());
                    }
                }
            }

            return null;
        }
    }
}
