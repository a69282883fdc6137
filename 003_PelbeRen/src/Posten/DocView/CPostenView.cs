/*
 * List view for Posten documents. Each row shows m_ListItem in a star-width column and m_strPreis
 * in an auto-width column. Tapping an item opens its detail page, and the direct update runs the
 * Posten update steps.
 */
using Microsoft.Maui.Controls;
using PelbeRen.DocView;
using PelbeRen.Posten.Datenaktualisierung;
using PelbeRen.Posten.Pages;
using PelbeRen.Posten.XMLElement;
using ObbeNex.DataTemplates;
using Microsoft.Maui;

namespace PelbeRen.Posten.DocView
{
    class CPostenView : CStammdatenView<XmlElementPosten>
    {
        public CPostenView(CPostenDoc _Doc) : base(_Doc)
        {
            m_AktualisierungDirect = new CAktualisierungDirect_Posten();
        }

        public override void Execute(XmlElementPosten Item)
        {
            StartNewPage(new PagePostenContent(Item));
        }

        public override DataTemplate CreateDataTemplate()
        {
            return DataTemplate_LText_RText.Create("m_ListItem", GridLength.Star, "m_strPreis", GridLength.Auto);
        }
    }
}
