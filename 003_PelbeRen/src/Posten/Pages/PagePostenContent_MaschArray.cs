/*
 * Sub page for the machines of a Posten, titled with the Posten name and "Maschinen". Each machine
 * becomes a frame titled by its description, showing the quantity with its unit and the price per
 * unit in the machine's own currency, which is why no currency is passed in. Frames without
 * content are skipped.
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
    class PagePostenContent_MaschArray : PagePostenContent_KalkSubArrayBase<XmlElementPosten_Maschine>
    {
        public PagePostenContent_MaschArray(XmlElementPosten Posten) : base(Posten.GetName(), "Maschinen", Posten.m_XmlMaschinenArray.GetList())
        {
        }

        protected override void AddFrameContent(List<CFrameContent> content, XmlElementPosten_Maschine Item)
        {
            CFrameContent_ActionList SubContent = new(this,
                [
                    new CFrameContent_ActionListItem("Bedarf", string.Format("{0} {1}", Item.m_XmlBedarf.Value.FormatLocale(), Item.m_XmlEinheit.Value)),
                    new CFrameContent_ActionListItem("Preis", string.Format("{0} {1} je {2}", Item.m_XmlBetrag.Value.FormatLocale(), Item.m_XmlWaehrung.Value, Item.m_XmlEinheit.Value))
                ],
                Titel: Item.m_XmlBezeichnung.Value
              );

            if (SubContent.HasContent())
                content.Add(SubContent);
        }
    }
}
