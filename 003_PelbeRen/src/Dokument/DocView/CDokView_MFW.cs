/*
 * View for CDokumentDoc_MFW. The customer tab group is built in this order: the Bst tab, contact
 * persons, the inherited customer tab, variables, the planning/date tab and attached documents.
 * Because CDokView_TabBase.AddTabs starts on Array[0], the Bst tab is the start tab whenever one
 * is added.
 */
using PelbeRen.Dokument.Pages;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System;
using System.Collections.Generic;

namespace PelbeRen.Dokument.DocView
{
    public class CDokView_MFW : CDokView_BaseMitBst
    {
        private CDokumentDoc_MFW m_DocMFW;

        public CDokView_MFW(CDokumentDoc_MFW _Doc)
            : base(_Doc)
        {
            m_DocMFW = _Doc;
        }

        protected override void AddTabs_Kunden(List<CTabHeaderCtrlItem> Array)
        {
            AddTabBst(Array, m_DocMFW.GetBaustellenDaten());
            CTabHeaderCtrlItem_Ansprechpartner.AddTo(this, m_DocMFW.m_Daten, Array);
            base.AddTabs_Kunden(Array);

            if (m_DocMFW.HabeVariablen())
            {
                Array.Add(new CTabHeaderCtrlItem_KontaktVariablen(this, m_DocMFW.GetVariablen()));
            }

            // One tab carries both the date data and the planning data; it is added if the
            // document reports either kind.
            if (m_DocMFW.HabePlanungsOderTerminDaten())
            {
                Array.Add(new CTabHeaderCtrlItem_Wartungsplanung(this, m_DocMFW.GetTerminDaten(), m_DocMFW.GetPlanungsdaten()));
            }

            AddTabs_Dokumente(Array, m_DocMFW.GetAngehaengteDokumente());
        }
    }
}
