/*
 * Shows a contact's object data in the "Objektdaten" tab as one action list with four fixed rows:
 * Bewertung, Auftragswert, Objektgröße and Typ.
 */
using System.Collections.Generic;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;


namespace PelbeRen.Dokument.Pages
{
    // -----------------------------------------------------------------------------------------------------------------------------
    public class CTabHeaderCtrlItem_KontaktObjektdaten : CTabHeaderCtrlItem_FrameContentList
    {
        /// <summary>
        /// The data source for the four rows, read again each time the content is built.
        /// </summary>
        private XmlElementKontaktObjektdaten m_Objektdaten;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_KontaktObjektdaten(PageBaseWithProgress _ParentContentPage, XmlElementKontaktObjektdaten _Objektdaten)
            : base(_ParentContentPage, "Objektdaten")
        {
            m_Objektdaten = _Objektdaten;
        }

        //------------------------------------------------------------------------------------------------
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // Bewertung gets " %" appended, and Auftragswert is formatted by CCommon.FormatLocale
            // with 2 and true and gets " €". Objektgröße uses the same formatting without a unit,
            // and Typ is shown as stored.
            content.Add(new CFrameContent_ActionList(
                    m_ParentContentPage,
                    new CFrameContent_ActionListItem[]
                {
                    new CFrameContent_ActionListItem("Bewertung",   string.Format("{0} %", m_Objektdaten.m_XmlBewertung.Value)),
                    new CFrameContent_ActionListItem("Auftragswert", string.Format("{0} €", CCommon.FormatLocale(m_Objektdaten.m_XmlAuftrWert.Value, 2, true))),
                    new CFrameContent_ActionListItem("Objektgröße", CCommon.FormatLocale(m_Objektdaten.m_XmlGroesse.Value, 2, true)),
                    new CFrameContent_ActionListItem("Typ",         m_Objektdaten.m_XmlKntTyp.Value)
                    }));
        }
    }
}
