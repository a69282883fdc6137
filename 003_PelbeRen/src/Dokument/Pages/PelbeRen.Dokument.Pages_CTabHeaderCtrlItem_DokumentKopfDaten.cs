/*
 * Shows, as one text block, the document's header paragraphs: those with m_XmlKopf set and a type
 * other than 97 or 98, in list order and separated by line breaks. No block is added when nothing
 * qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.Pages
{
    // -----------------------------------------------------------------------------------------------------------------------------
    public class CTabHeaderCtrlItem_DokumentKopfDaten : CTabHeaderCtrlItem_FrameContentList
    {
        private XmlElementAbsaetze m_Daten;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_DokumentKopfDaten(PageBaseWithProgress _ParentContentPage, XmlElementAbsaetze _Daten)
            : base(_ParentContentPage, "Kopfdaten")
        {
            m_Daten = _Daten;
        }

        //------------------------------------------------------------------------------------------------
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            StringBuilder Text = new StringBuilder();

            // Paragraphs are taken in list order, so the text keeps the document's sequence.
            foreach (XmlElementAbsatzItem item in m_Daten.m_XmlAbsaetze.GetList())
            {
                if (item.m_XmlKopf.Value)
                {
                    // Paragraphs of type 97 and 98 are left out of the header text.
                    if (item.m_XmlTyp.Value != 97 && item.m_XmlTyp.Value != 98)
                    {
                        // A line break is put only between paragraphs, so the text neither starts
                        // nor ends with one.
                        if (Text.Length > 0)
                        {
                            Text.Append("\n");
                        }
                        Text.Append(item.m_XmlText.Value);
                    }
                }
            }

            // An empty result adds no content, so the tab then shows no empty text block.
            if (Text.Length > 0)
            {
                content.Add(new CFrameContent_SimpleText(m_ParentContentPage, "", Text.ToString()));
            }
        }
    }

}
