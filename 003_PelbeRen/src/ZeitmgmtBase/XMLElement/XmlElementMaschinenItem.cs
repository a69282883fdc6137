/*
 * Describes one machine entry in master data with name, unit, currency, amount and requirement,
 * stored as XML children. It plugs into the master data base class by supplying the display name,
 * ordering, a search match and an empty tree assignment.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;

namespace PelbeRen.ZeitmgmtBase.XMLElement
{
    public class XmlElementMaschinenItem : XmlElementStammdaten
    {
        public static readonly string XMLNAME_MASCHINENARRAY = "MSCHAR";
        public static readonly string XMLNAME_MASCHINENITEM = "IT";
        public static readonly string XMLNAME_MASCHINENITEM_BEZEICHNUNG = "N";
        public static readonly string XMLNAME_MASCHINENITEM_EINHEIT = "E";
        public static readonly string XMLNAME_MASCHINENITEM_WAEHRUNG = "W";
        public static readonly string XMLNAME_MASCHINENITEM_BETRAG = "B";
        public static readonly string XMLNAME_MASCHINENITEM_BEDARF = "M";

        public XmlElementDataValueString m_XmlBezeichnung = new XmlElementDataValueString(XMLNAME_MASCHINENITEM_BEZEICHNUNG);
        public XmlElementDataValueString m_XmlEinheit = new XmlElementDataValueString(XMLNAME_MASCHINENITEM_EINHEIT);
        public XmlElementDataValueString m_XmlWaehrung = new XmlElementDataValueString(XMLNAME_MASCHINENITEM_WAEHRUNG);
        /// <summary>
        /// Amount and requirement both start at -1 when no value has been set.
        /// </summary>
        public XmlElementDataValueDouble m_XmlBetrag = new XmlElementDataValueDouble(XMLNAME_MASCHINENITEM_BETRAG, -1);
        public XmlElementDataValueDouble m_XmlBedarf = new XmlElementDataValueDouble(XMLNAME_MASCHINENITEM_BEDARF, -1);


        public XmlElementMaschinenItem()
            : base(XMLNAME_MASCHINENITEM)
        {
        }

        /// <summary>
        /// Registers the five child elements; bSave and Version are not read.
        /// </summary>
        override protected void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            base.AddXmlElement(m_XmlBezeichnung);
            base.AddXmlElement(m_XmlEinheit);
            base.AddXmlElement(m_XmlWaehrung);
            base.AddXmlElement(m_XmlBetrag);
            base.AddXmlElement(m_XmlBedarf);
        }

        public override string GetName()
        {
            return m_XmlBezeichnung.Value;
        }

        /// <summary>
        /// Compares the inherited m_ListItem values ignoring case; the cast throws if _rhs is not a
        /// machine item.
        /// </summary>
        public override int Compare(ICompareItem _rhs)
        {
            return CCompare.CompareNoCase(m_ListItem, ((XmlElementMaschinenItem)_rhs).m_ListItem);
        }


        /// <summary>
        /// Adds nothing, so machines get no tree assignment.
        /// </summary>
        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
        }


        /// <summary>
        /// Matches only on the name; unit, currency and amounts are not searched.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            if (CCommon.Contains(m_XmlBezeichnung.Value, Suchbegriff))
                return true;

            return false;
        }
    }
}
