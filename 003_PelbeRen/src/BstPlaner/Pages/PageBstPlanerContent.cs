/*
 * Builds the detail page for one planner item as a list of frame sections. GetFrameContentList
 * sets their order: a notice for a mobile order, date and time with the name, resources,
 * personnel, and last the addresses of the site found for the item's site ID. Sections whose text
 * is empty are left out. The planner note appears only when the current access rights allow it.
 */
using System;
using System.Collections.Generic;
using PelbeRen.BstPlaner.DocView;
using PelbeRen.BstPlaner.XMLElement;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.BstPlaner.Pages
{
    public class PageBstPlanerContent : CContentView
    {
        private CBstPlanerView m_BstPlanerView;
        private CBstPlanerDoc m_BstPlanerDoc;
        private XmlElementBstPlaner m_Content;

        public PageBstPlanerContent(CBstPlanerView _BstPlanerView, CBstPlanerDoc _BstPlanerDoc, XmlElementBstPlaner _Content)
        {
            // Turns on the menu option of the upper toolbar for this page.
            m_ToolbarOben.m_bHasMenuOption = true;
            m_BstPlanerView = _BstPlanerView;
            m_BstPlanerDoc = _BstPlanerDoc;
            m_Content = _Content;
        }

        void AddFrameContent_Main(List<CFrameContent> content)
        {
            // The first row combines the date and the time range; the second row holds the name
            // chosen by GetNameRepOderBst.
            List<CFrameContent_ActionListItem> mainItemList = new List<CFrameContent_ActionListItem>() { 
                new CFrameContent_ActionListItem("", m_Content.m_XmlDatum.Value.ToString() + " " + m_Content.GetZeitbereichAlsText(), null),
                new CFrameContent_ActionListItem("", m_Content.GetNameRepOderBst(), null),
            };
            content.Add(new CFrameContent_ActionList(this, mainItemList));
            if (CZugangsrecht.Current.ZugangsInformation_BstPlaner.m_HabeAnzeigePlanerNotiz)
            {
                // Windows line breaks become single newlines for display; the note section is
                // added only when the text is not empty.
                string strPlanernotiz = m_Content.m_XmlPlanerNotiz.Value.Replace("\r\n", "\n");
                if (!string.IsNullOrEmpty(strPlanernotiz))
                {
                    AddFrameContent_Text_H(content, "Planernotiz", strPlanernotiz);
                }
            }
        }
        private void AddFrameContent_Text_H(List<CFrameContent> content, string Title, string Text)
        {
            // Returning on empty text is what drops the resources or personnel section when no
            // entry of that type exists.
            if (string.IsNullOrEmpty(Text)) return;
            content.Add(new CFrameContent_ActionList(this, new CFrameContent_ActionListItem[] {new CFrameContent_ActionListItem("", Text, null) }, Title));
        }
        private void AddFrameContent_Resourcen(List<CFrameContent> content)
        {
            AddFrameContent_Text_H(content, "Ressourcen", m_Content.GetResourcenAlsText());
        }
        private void AddFrameContent_Personal(List<CFrameContent> content)
        {
            AddFrameContent_Text_H(content, "Personal", m_Content.GetPersonalAlsText());
        }
        private void AddFrameContent_Adresse(List<CFrameContent> content, XmlElementBstAnschrift XmlAnschrift, string Text)
        {
            XmlAnschrift.AddFrameContentAdresse(content, this, Text);
        }
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // For a mobile order the site ID comes from the mobile-order data instead, so the
            // addresses shown belong to that order's site.
            int XmlBstId = m_Content.m_XmlBstID.Value;
            if (m_Content.m_IstMobilerAuftrag)
            {
                XmlBstId = m_Content.m_MobilerAuftrag.m_XmlBstID.Value;
                // Added before the main section, so the notice heads the page.
                content.Add(new CFrameContent_SimpleText(this,
                    "mobiler Auftrag",
                    m_Content.m_MobilerAuftrag.m_XmlSrcName.Value + "\n"
                    + "Bearbeitung/weitere Anzeigedaten via MF Auftrag mobil!"));
            }
            XmlElementBaustellenItem DefinitiveBaustelle = CSeriennummernHelper.Current.GetBaustellenItemZuID(XmlBstId);

            AddFrameContent_Main(content);
            AddFrameContent_Resourcen(content);
            AddFrameContent_Personal(content);

            // When no site is found for the ID, no address sections are shown.
            if (DefinitiveBaustelle != null)
            {
                AddFrameContent_Adresse(content, DefinitiveBaustelle.m_XmlAnschrift_Bau, "Baustelle");
                AddFrameContent_Adresse(content, DefinitiveBaustelle.m_XmlAnschrift_Architekt, "Architekt");
                AddFrameContent_Adresse(content, DefinitiveBaustelle.m_XmlAnschrift_AufGeber, "Auftraggeber");
            }
        }
    }
}
