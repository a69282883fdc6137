/*
 * Contact document view. It appends an object data tab and a variables tab after the notes tab,
 * each only if the document reports such data.
 */
using System;
using System.Collections.Generic;
using PelbeRen.Dokument.Pages;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;

namespace PelbeRen.Dokument.DocView
{
    public class CDokView_Knt : CDokView_TabBase
    {
        private CDokumentDoc_Knt m_DocKnt;

        public CDokView_Knt(CDokumentDoc_Knt _Doc)
            : base(_Doc)
        {
            m_DocKnt = _Doc;
        }

        /// <summary>
        /// The base notes tab comes first, so these tabs follow it in the tab bar.
        /// </summary>
        protected override void AddTabs_Notizen(List<CTabHeaderCtrlItem> Array)
        {
            base.AddTabs_Notizen(Array);
            if (m_DocKnt.HabeKontaktObjektdaten())
            {
                Array.Add(new CTabHeaderCtrlItem_KontaktObjektdaten(this, m_DocKnt.GetKontaktObjektdaten()));
            }

            if (m_DocKnt.HabeKontaktVariablen())
            {
                Array.Add(new CTabHeaderCtrlItem_KontaktVariablen(this, m_DocKnt.GetKontaktVariablen()));
            }
        }
    }
}
