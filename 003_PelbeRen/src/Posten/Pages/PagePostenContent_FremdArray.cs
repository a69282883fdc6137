/*
 * Sub page for the third-party service entries of a Posten, titled with the Posten name and
 * "Fremd". Each entry becomes a frame titled by its name, showing the service text, the quantity
 * with its unit, and the price in the Posten currency per unit. Frames without content are
 * dropped.
 */
using System.Collections.Generic;
using System.Windows;

using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using PelbeRen.Posten.XMLElement;

namespace PelbeRen.Posten.Pages
{
    class PagePostenContent_FremdArray : PagePostenContent_KalkSubArrayBase<XmlElementPosten_Fremdleister>
    {
        string m_Waehrung;

        /// <summary>
        /// The currency comes from the Posten and is passed in, unlike the machine page, which
        /// reads a currency from each item.
        /// </summary>
        public PagePostenContent_FremdArray(XmlElementPosten Posten, string _Waehrung) : base(Posten.GetName(), "Fremd", Posten.m_XmlFremdleisterArray.GetList())
        {
            m_Waehrung = _Waehrung;
        }

        protected override void AddFrameContent(List<CFrameContent> content, XmlElementPosten_Fremdleister Item)
        {
            CFrameContent_ActionList SubContent = new(this,
                [new CFrameContent_ActionListItem("", Item.m_XmlLeistung.Value),
                new CFrameContent_ActionListItem("Bedarf", string.Format("{0} {1}", Item.m_XmlBedarf.Value.FormatLocale(), Item.m_XmlEinheit.Value)),
                new CFrameContent_ActionListItem("Preis", string.Format("{0} {1} je {2}", Item.m_XmlBetrag.Value.FormatLocale(), m_Waehrung, Item.m_XmlEinheit.Value))], Titel: Item.m_XmlName.Value);

            if (SubContent.HasContent())
                content.Add(SubContent);
        }
    }
}
