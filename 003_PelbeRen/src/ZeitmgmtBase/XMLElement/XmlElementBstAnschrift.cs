/*
 * Stores one postal address with phone, mobile, fax and email as an XML element and turns it into
 * display content. The address is kept as one multi-line string; GetAdressData splits it into
 * title lines, street, postcode and town, and AddFrameContentAdresse uses that split to build an
 * address entry and a communication list for a page.
 */
using PelbeRen.DocView;
using PelbeRen.Pages;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Text;

namespace PelbeRen.ZeitmgmtBase.XMLElement
{
    public class XmlElementBstAnschrift : XmlElementComplexData
    {
        public static readonly string XMLName_Anschrift_Adresse = "A";
        public static readonly string XMLName_Anschrift_Fax = "F";
        public static readonly string XMLName_Anschrift_Tel = "T";
        public static readonly string XMLName_Anschrift_Email = "E";
        public static readonly string XMLName_Anschrift_TelMobil = "M";


        /// <summary>
        /// Holds the full address as free text with lines separated by '\n'; GetAdressData relies
        /// on that separator.
        /// </summary>
        public XmlElementDataValueString m_XmlAdresse = new XmlElementDataValueString(XMLName_Anschrift_Adresse);
        public XmlElementDataValueString m_XmlFax = new XmlElementDataValueString(XMLName_Anschrift_Fax);
        public XmlElementDataValueString m_XmlTel = new XmlElementDataValueString(XMLName_Anschrift_Tel);
        public XmlElementDataValueString m_XmlEmail = new XmlElementDataValueString(XMLName_Anschrift_Email);
        public XmlElementDataValueString m_XmlTelMobil = new XmlElementDataValueString(XMLName_Anschrift_TelMobil);

        public XmlElementBstAnschrift(string strXml) : base(strXml)
        {
        }


        /// <summary>
        /// Registers the five string children; bSave and Version are not read.
        /// </summary>
        override protected void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            base.AddXmlElement(m_XmlAdresse);
            base.AddXmlElement(m_XmlFax);
            base.AddXmlElement(m_XmlTel);
            base.AddXmlElement(m_XmlEmail);
            base.AddXmlElement(m_XmlTelMobil);
        }

        /// <summary>
        /// Splits a "postcode town" line on single spaces: the first token becomes Plz and the rest
        /// is rejoined with spaces as Ort, e.g. "12345 Bad Neustadt" gives Plz "12345" and Ort "Bad
        /// Neustadt".
        /// </summary>
        void GetAdressData_PlzOrt(string Text, out string Plz, out string Ort)
        {
            Ort = "";
            Plz = "";

            string[] Teile = Text.Split(' ');
            int pos = 0;

            if (Teile.Length > 0)
                Plz = Teile[pos++];
            for (int i = pos; i < Teile.Length; i++)
            {
                if (i > pos)
                    Ort += " ";
                Ort += Teile[i];
            }
        }


        /// <summary>
        /// Reads the address from the bottom up: last line is postcode and town, the line before it
        /// is the street, and all earlier lines are joined with '\n' as the title. Land is never
        /// filled and stays empty. Returns false only for a null or empty address.
        /// </summary>
        public bool GetAdressData(out string AdressTitle, out string Strasse, out string Plz, out string Ort, out string Land)
        {
            AdressTitle = Strasse = Plz = Ort = Land = "";

            if (string.IsNullOrEmpty(m_XmlAdresse.Value))
                return false;

            // Example: "Firma X\nHauptstr. 1\n12345 Ort" gives title "Firma X", street "Hauptstr.
            // 1", Plz "12345", Ort "Ort".
            string[] Teile = m_XmlAdresse.Value.Split('\n');
            if (Teile.Length > 0)
                GetAdressData_PlzOrt(Teile[Teile.Length - 1], out Plz, out Ort);
            if (Teile.Length > 1)
                Strasse = Teile[Teile.Length - 2];

            StringBuilder AdressBuilder = new StringBuilder();
            // With one or two lines the bound is 0 or negative, so the title stays empty.
            for (int i = 0; i < Teile.Length - 2; i++)
            {
                CCommon.AppendText(AdressBuilder, Teile[i], "\n");
            }

            AdressTitle = AdressBuilder.ToString();
            return true;
        }

        /// <summary>
        /// Appends up to two entries to content: an address entry headed "Anschrift " plus Title,
        /// and a communication list headed "Kommunikation " plus Title.
        /// </summary>
        public void AddFrameContentAdresse(List<CFrameContent> content, PageBaseWithProgress MainParent, string Title)
        {
            if (!string.IsNullOrWhiteSpace(m_XmlAdresse.Value))
            {
                string AdressTitle = "Anschrift " + Title;

                if (GetAdressData(out string AdressTitle1, out string Strasse, out string Plz, out string Ort, out string Land))
                {
                    CFrameContent_ActionListItem_ShowAddress.AddAsSimpleTextMitTap(MainParent, content, AdressTitle, AdressTitle1, Strasse, Plz, Ort, Land);
                }
                else
                {
                    content.Add(new CFrameContent_SimpleText(MainParent, AdressTitle, m_XmlAdresse.Value));
                }



            }


            // Entries are collected in the order Tel, Mobil, Fax, Email; only Tel and Mobil get
            // phone-specific items, Fax and Email get plain items with no action.
            List<CFrameContent_ActionListItem> KommuList = new List<CFrameContent_ActionListItem>();

            if (!string.IsNullOrWhiteSpace(m_XmlTel.Value))
            {
                KommuList.Add(new CFrameContent_ActionListItem_Tel(MainParent, "Tel", m_XmlTel.Value));
            }
            if (!string.IsNullOrWhiteSpace(m_XmlTelMobil.Value))
            {
                KommuList.Add(new CFrameContent_ActionListItem_Tel(MainParent, "Mobil", m_XmlTelMobil.Value));
            }
            if (!string.IsNullOrWhiteSpace(m_XmlFax.Value))
            {
                KommuList.Add(new CFrameContent_ActionListItem("Fax", m_XmlFax.Value, null));
            }
            if (!string.IsNullOrWhiteSpace(m_XmlEmail.Value))
            {
                KommuList.Add(new CFrameContent_ActionListItem("Email", m_XmlEmail.Value, null));
            }
            // The communication block is added only when at least one of the four values is not
            // blank.
            if (KommuList.Count > 0)
            {
                content.Add(new CFrameContent_ActionList(MainParent, KommuList, "Kommunikation " + Title, null));
            }

        }



    }
}
