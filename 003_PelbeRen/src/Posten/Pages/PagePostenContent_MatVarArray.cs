/*
 * Sub page for the material variants of a Posten. With exactly one variant, that variant's
 * material content is shown inline on this page. With several variants, each one gets a frame
 * titled with its short name, and the frame's "Anzeigen" entry opens that variant's material page.
 */
using System.Collections.Generic;
using System.Windows;
using PelbeRen.Posten.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using static WebServerBase.Zugriffsrechte.CZugangsrecht;

namespace PelbeRen.Posten.Pages
{
    class PagePostenContent_MatVarArray : PagePostenContent_KalkSubArrayBase<XmlElementPosten_Materialvariante>
    {
        string m_Waehrung;
        XmlElementPosten m_Posten;

        public PagePostenContent_MatVarArray(XmlElementPosten Posten, string _Waehrung) : base(Posten.GetName(), "Material", Posten.m_XmlMaterialvariantenArray.GetList())
        {
            m_Posten = Posten;
            m_Waehrung = _Waehrung;
        }

        public override bool HasData()
        {
            if (m_Array.Count == 0)
                return false;

            // There is no data without variants, and there is data with two or more. A single
            // variant counts only if it has materials, so one empty variant leaves the main page's
            // Material row without a tap action.
            return (m_Array.Count != 1) || (m_Array[0].m_XmlMaterialArray.GetList().Count > 0);
        }

        protected override void AddFrameContent(List<CFrameContent> content, XmlElementPosten_Materialvariante Item)
        {
            string strName = Item.GetNameKurz();

            // The material page is built for every variant and is used either inline or as the tap
            // target.
            PagePostenContent_MatArray ShowMatArray = new PagePostenContent_MatArray(m_Posten, Item, m_Waehrung);

            if (m_Array.Count == 1)
                ShowMatArray.AddArrayFrameContent(content);
            else
            {
                CFrameContent_ActionList SubContent = new(this,
                    [
                        new CFrameContent_ActionListItem("", "Anzeigen", () => StartNewPage(ShowMatArray))
                    ],
                    Titel: strName);

                if (SubContent.HasContent())
                    content.Add(SubContent);
            }
        }
    }
}
