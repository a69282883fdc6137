/*
 * Shows the Bauherr tab for a customer, with the object address block in front of the customer
 * content that the base class builds.
 */
using System.Collections.Generic;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Kunden.Pages;
using ObbeNex.Pages;
using ObbeNex.Controls;
using ObbeNex.DocView;


namespace PelbeRen.Dokument.Pages
{
    // -----------------------------------------------------------------------------------------------------------------------------
    public class CTabHeaderCtrlItem_ObjektBauherr : CTabHeaderCtrlItem_KundeAlsSingleTab
    {
        /// <summary>
        /// Only the object address fields are read from this element.
        /// </summary>
        private XmlElementObjektdaten m_Objektdaten;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_ObjektBauherr(PageBaseWithProgress _ParentContentPage, XmlElementKunde _Content, XmlElementObjektdaten _Objektdaten)
            : base(_ParentContentPage, _Content)
        {
            m_Objektdaten = _Objektdaten;

            // Set after the base constructor, so the tab title reads "Bauherr" whatever the base
            // set.
            m_Title = "Bauherr";
        }

        //------------------------------------------------------------------------------------------------
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // The object address is added first, so it appears above the customer content that the
            // base adds next.
            CFrameContent_ActionListItem_ShowAddress.AddAsSimpleTextMitTap(m_ParentContentPage, content, "Objektadresse", "", m_Objektdaten.m_XmlAdresse_Strasse.Value, m_Objektdaten.m_XmlAdresse_Plz.Value, m_Objektdaten.m_XmlAdresse_Ort.Value, m_Objektdaten.m_XmlAdresse_Land.Value);
            base.GetFrameContentList(content);
        }
    }
}
