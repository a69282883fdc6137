/*
 * Project document view. It adds the Bst tab, contact persons, the inherited customer tab and
 * attached documents. The project calculation tab is appended last, and only when prices are
 * shown.
 */
using PelbeRen.Dokument.Pages;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System;
using System.Collections.Generic;

namespace PelbeRen.Dokument.DocView
{
    public class CDokView_PRJ : CDokView_BaseMitBst
    {
        private CDokumentDoc_PRJ m_DocPRJ;

        public CDokView_PRJ(CDokumentDoc_PRJ _Doc)
            : base(_Doc)
        {
            m_DocPRJ = _Doc;
        }

        protected override void AddTabs_Kunden(List<CTabHeaderCtrlItem> Array)
        {
            AddTabBst(Array, m_DocPRJ.GetBaustellenDaten());
            CTabHeaderCtrlItem_Ansprechpartner.AddTo(this, m_DocPRJ.m_Daten, Array);
            base.AddTabs_Kunden(Array);
            AddTabs_Dokumente(Array, m_DocPRJ.GetAngehaengteDokumente());
            // Uses the static price setting directly, not a view-level override like
            // CDokView_MitPos.ZeigePreise.
            if (XmlElementPosition.ZeigePreise())
            {
                Array.Add(new CTabHeaderCtrlItem_ProjektKalkulation(this, m_DocPRJ.GetPrjKalkDaten()));
            }
        }
    }
}
