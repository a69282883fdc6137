/*
 * Detail page for one Posten. GetFrameContentList builds three frames in order: the short text,
 * the calculation and the long text. In the calculation, the rows for material, third-party and
 * machine costs show the cost with its percentage markup, and a row opens its sub page when that
 * page has data. Further rows show the total markup, the site and workshop minutes and the end
 * price.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

using PelbeRen.Posten.XMLElement;

namespace PelbeRen.Posten.Pages
{
    class PagePostenContent : CContentView
    {
        XmlElementPosten m_Content;

        public PagePostenContent(XmlElementPosten _Content)
        {
            m_Content = _Content;
        }

        void AddFrameContent_Text(List<CFrameContent> content)
        {
            CFrameContent_ActionList SubContent = new(this,
                [
                    new CFrameContent_ActionListItem("Kurztext", m_Content.m_XmlKText.Value)
                ]);

            // The short-text frame is only added when it has something to show.
            if (SubContent.HasContent())
                content.Add(SubContent);
        }

        /// <summary>
        /// Returns an empty string unless the sub page has data or the absolute cost is at least
        /// 1e-05. Otherwise it gives the cost with two decimals and the currency, followed by " +
        /// n%" or " - n%" when Gewinn is not zero. For example Gewinn -10 appends " - 10%", and
        /// Kosten 0 with no data gives "".
        /// </summary>
        static string GetKostenAufschlagAsValue(double Kosten, int Gewinn, string Waehrung, bool bHasData )
        {
            string strPreis = "";
            if (bHasData || (Math.Abs(Kosten) >= 1e-05))
            {
                strPreis = CCommon.FormatLocale(Kosten, 2, true) + " " + Waehrung;
                if (Gewinn != 0)
                    strPreis += string.Format("{0}{1}%", Gewinn > 0 ? " + " : " - ", Math.Abs(Gewinn));
            }

            return strPreis;
        }


        void AddContentKostenAufschlag<T>(List<CFrameContent_ActionListItem> SubContent, string Title, double Kosten, int Gewinn, string Waehrung, PagePostenContent_KalkSubArrayBase<T> vw)
        {
            string strValue = GetKostenAufschlagAsValue(Kosten, Gewinn, Waehrung, vw.HasData() );
            Action? ActionToAhow = null;
            if (vw.HasData() && string.IsNullOrWhiteSpace(strValue))
                strValue = "0 + 0%";
            // The row gets a tap action only when the sub page has data, so a row without data
            // cannot be opened.
            if (vw.HasData())
                ActionToAhow = () => StartNewPage(vw);

            SubContent.Add(new CFrameContent_ActionListItem(Title, strValue, ActionToAhow));
        }

        void AddFrameContent_Kalkulation(List<CFrameContent> content)
        {
            List<CFrameContent_ActionListItem> SubContent = [];

            AddContentKostenAufschlag(SubContent, "Material", m_Content.m_XmlMatKosten.Value, m_Content.m_XmlMatGewinn.Value, m_Content.m_XmlWaehrung.Value, new PagePostenContent_MatVarArray(m_Content, m_Content.m_XmlWaehrung.Value));
            AddContentKostenAufschlag(SubContent, "Fremd", m_Content.m_XmlFremdKosten.Value, m_Content.m_XmlFremdGewinn.Value, m_Content.m_XmlWaehrung.Value, new PagePostenContent_FremdArray(m_Content, m_Content.m_XmlWaehrung.Value));
            AddContentKostenAufschlag(SubContent, "Maschinen", m_Content.m_XmlMaschinenKosten.Value, m_Content.m_XmlMaschinenGewinn.Value, m_Content.m_XmlWaehrung.Value, new PagePostenContent_MaschArray(m_Content));

            // The Aufschlag row shows the stored markup plus GetZusatzAufschlag as one value.
            CFrameContentGrid.AddContentWert(SubContent, "Aufschlag", m_Content.m_XmlAufschlag.Value + m_Content.GetZusatzAufschlag(), m_Content.m_XmlWaehrung.Value);
            CFrameContentGrid.AddContentWert(SubContent, "Baustellenzeit", m_Content.m_XmlZeitBau.Value, "min");
            CFrameContentGrid.AddContentWert(SubContent, "Werkstattzeit", m_Content.m_XmlZeitWerk.Value, "min");
            CFrameContentGrid.AddContentWert(SubContent, "Endpreis", m_Content.m_XmlEndpreis.Value, m_Content.m_XmlWaehrung.Value);

            content.Add(new CFrameContent_ActionList(this, SubContent, Titel: "Kalkulation"));
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            AddFrameContent_Text(content);
            AddFrameContent_Kalkulation(content);
            CFrameContent_Langtext.AddTo_Later(this, "Langtext", content, m_Content.m_XmlLText);
        }

        /// <summary>
        /// The subtitle is the Posten name.
        /// </summary>
        public override string GetPageSubTitle()
        {
            return m_Content.GetName();
        }
    }
}
