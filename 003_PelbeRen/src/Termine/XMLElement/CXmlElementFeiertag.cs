/*
 * Describes one holiday master-data entry as the XML element "FI", with day, month, name,
 * reference and a type number, all loaded and saved in a fixed order. Search matches on the name
 * only, and sorting uses the list item of the base. The document class is a plain list of these
 * entries under "FA".
 */
using System.Collections.Generic;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.XMLElement
{
    public class XmlElementFeiertag : XmlElementStammdaten
    {
        public static readonly string XMLNAME_FEIERTAGARRAY = "FA";
        public static readonly string XMLNAME_FEIERTAGITEM = "FI";
        public static readonly string XMLNAME_FEIERTAGARRAY_MODIFIED = "M";

        public static readonly string XMLNAME_FEIERTAG_TAG = "D";
        public static readonly string XMLNAME_FEIERTAG_MONAT = "M";
        public static readonly string XMLNAME_FEIERTAG_BEZEICHNUNG = "B";
        public static readonly string XMLNAME_FEIERTAG_VERWEIS = "V";
        public static readonly string XMLNAME_FEIERTAG_TYP = "T";

        /// <summary>
        /// Day, month and type start at 0 until loaded or set.
        /// </summary>
        public XmlElementDataValueInteger m_XmlTag = new XmlElementDataValueInteger(XMLNAME_FEIERTAG_TAG, 0);
        public XmlElementDataValueInteger m_XmlMonat = new XmlElementDataValueInteger(XMLNAME_FEIERTAG_MONAT, 0);
        public XmlElementDataValueString m_XmlBezeichnung = new XmlElementDataValueString(XMLNAME_FEIERTAG_BEZEICHNUNG);
        public XmlElementDataValueString m_XmlVerweis = new XmlElementDataValueString(XMLNAME_FEIERTAG_VERWEIS);
        public XmlElementDataValueInteger m_XmlFeiertagTyp = new XmlElementDataValueInteger(XMLNAME_FEIERTAG_TYP, 0);

        public XmlElementFeiertag() : base(XMLNAME_FEIERTAGITEM)
        {
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlTag);
            AddXmlElement(m_XmlMonat);
            AddXmlElement(m_XmlBezeichnung);
            AddXmlElement(m_XmlVerweis);
            AddXmlElement(m_XmlFeiertagTyp);
        }

        /// <summary>
        /// The name shown for the entry is its holiday name.
        /// </summary>
        public override string GetName()
        {
            return m_XmlBezeichnung.Value;
        }

        /// <summary>
        /// Sorts by the base's list item and not by the holiday name; a right-hand item of another
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        public override int Compare(ICompareItem _rhs)
        {
            return CCompare.CompareNoCase(m_ListItem, ((XmlElementFeiertag)_rhs).m_ListItem);
        }

        /// <summary>
        /// Only the holiday name is searched, with CCommon.Contains; reference and type are never
        /// matched.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            if (CCommon.Contains(m_XmlBezeichnung.Value, Suchbegriff))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds nothing, so holidays are not placed in any structure tree.
        /// </summary>
        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
            // leer, da eine Struktur nicht gewünscht ist
        }
    }

    public class XmlElementFeiertagDoc : XmlElementValueList_ComplexData<XmlElementFeiertag>
    {
        /// <summary>
        /// The list element is "FA", and the item name is passed as an empty string.
        /// </summary>
        public XmlElementFeiertagDoc() : base(XmlElementFeiertag.XMLNAME_FEIERTAGARRAY, "")
        {
        }
    }
}
