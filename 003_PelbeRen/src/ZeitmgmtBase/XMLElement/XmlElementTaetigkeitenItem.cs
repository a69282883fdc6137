/*
 * Defines an activity item that stores just a name string, and a list type holding those items.
 * The item's static constants supply both the list's element name and each entry's element name,
 * so the item and the list agree on the XML names.
 */
using System;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.XMLElement
{
    public class XmlElementTaetigkeitenItem : XmlElementComplexData
    {

        /// <summary>
        /// The list class below takes its array and item names from these constants rather than
        /// from literals of its own.
        /// </summary>
        public readonly static string XMLNAME_TAETIGKEITARRAY = "TAR";
        public readonly static string XMLNAME_TAETIGKEITITEM = "IT";
        public readonly static string XMLNAME_TAETIGKEITITEMNAME = "N";

        public XmlElementDataValueString m_XmlName = new XmlElementDataValueString(XMLNAME_TAETIGKEITITEMNAME);

        public XmlElementTaetigkeitenItem()
            : base(XMLNAME_TAETIGKEITITEM)
        {

        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlName);
        }
    }

    /// <summary>
    /// The list writes its entries under the TAR name, with each entry named IT.
    /// </summary>
    public class XmlElementTaetigkeitenItemArray : XmlElementValueList_ComplexData<XmlElementTaetigkeitenItem>
    {
        public XmlElementTaetigkeitenItemArray()
            : base(XmlElementTaetigkeitenItem.XMLNAME_TAETIGKEITARRAY, XmlElementTaetigkeitenItem.XMLNAME_TAETIGKEITITEM)
        {

        }
    }

}
