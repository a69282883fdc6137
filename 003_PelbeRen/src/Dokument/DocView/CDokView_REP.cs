/*
 * View for CDokumentDoc_REP. It adds the Bst tab from the document's Bst item, then the inherited
 * customer tab, and always appends a header-data tab built over the document's paragraph
 * collection.
 */
using PelbeRen.Dokument.Pages;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Pages;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System;
using System.Collections.Generic;

namespace PelbeRen.Dokument.DocView
{
    class CDokView_REP : CDokView_BaseMitBst
    {
        private CDokumentDoc_REP m_RepDoc;

        public CDokView_REP(CDokumentDoc_REP _Doc)
            : base(_Doc)
        {
            m_RepDoc = _Doc;
        }

        protected override void AddTabs_Kunden(List<CTabHeaderCtrlItem> Array)
        {
            AddTabBst(Array, m_RepDoc.GetBaustellenItem());
            base.AddTabs_Kunden(Array);

            Array.Add(new CTabHeaderCtrlItem_DokumentKopfDaten(this, m_DokumentBaseDoc.m_Daten.m_XmlAbsaetze));
        }
    }
}
