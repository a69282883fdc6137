/*
 * View for CDokumentDoc_MFO. It replaces the default customer tab with a tab built from the
 * document's customers and object data, then adds contact persons, variables if present, and
 * attached documents.
 */
using PelbeRen.Dokument.Pages;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System;
using System.Collections.Generic;

namespace PelbeRen.Dokument.DocView
{
    public class CDokView_MFO : CDokView_TabBase
    {
        private CDokumentDoc_MFO m_DocMFO;

        public CDokView_MFO(CDokumentDoc_MFO _Doc)
            : base(_Doc)
        {
            m_DocMFO = _Doc;
        }

        /// <summary>
        /// Does not call base.AddTabs_Kunden, so the single default customer tab from
        /// CDokView_TabBase is not added here.
        /// </summary>
        protected override void AddTabs_Kunden(List<CTabHeaderCtrlItem> Array)
        {
            Array.Add(new CTabHeaderCtrlItem_ObjektBauherr(this, m_DocMFO.GetKunden(), m_DocMFO.GetObjektdaten()));
            CTabHeaderCtrlItem_Ansprechpartner.AddTo(this, m_DocMFO.m_Daten, Array);
            if (m_DocMFO.HabeVariablen())
            {
                Array.Add(new CTabHeaderCtrlItem_KontaktVariablen(this, m_DocMFO.GetVariablen()));
            }

            AddTabs_Dokumente(Array, m_DocMFO.GetAngehaengteDokumente());
        }
    }
}
