/*
 * Stores a list of other file names as an "SDA" element of "IT" items, each holding its name in an
 * "N" string child. GetAsValueListString copies these names, in list order, into a plain string
 * list.
 */
using ObbeNex.XMLHelper;

namespace PelbeRen.XMLElement

{
    /// <summary>
    /// Sonstige Dateinamens-Liste hinzufügen
    /// </summary>


    public class XmlElementSonstigeDateien : XmlElementValueList_ComplexData<XmlElementSonstigeDateiItem>
    {
        /// <summary>
        /// List element "SDA" with an empty item-name argument; the item's own element name comes
        /// from XmlElementSonstigeDateiItem.
        /// </summary>
        public XmlElementSonstigeDateien() : base(XmlElementSonstigeDateiItem.XMLName_SonstigeDateien, "") { }
        /// <summary>
        /// Returns a new list with an empty element name and items named "IT". Only the name values
        /// are copied, not the item objects.
        /// </summary>
        public XmlElementValueList_String GetAsValueListString()
        {
            XmlElementValueList_String xElementResult = new XmlElementValueList_String("", XmlElementSonstigeDateiItem.XMLName_SonstigeDateiItem);
            List<string> lResult = xElementResult.GetList();

            foreach (XmlElementSonstigeDateiItem xSonstigeDatei in GetList())
            {
                lResult.Add(xSonstigeDatei.m_XmlName.Value);
            }
            return xElementResult;
        }
    }
    public class XmlElementSonstigeDateiItem : XmlElementComplexData
    {
        public static readonly string XMLName_SonstigeDateien = "SDA";
        public static readonly string XMLName_SonstigeDateiItem = "IT";
        public static readonly string XMLName_SonstigeDateiItem_Name = "N";
        /// <summary>
        /// The file name itself; it is the only child registered for load and save.
        /// </summary>
        public XmlElementDataValueString m_XmlName = new XmlElementDataValueString(XMLName_SonstigeDateiItem_Name);


        public XmlElementSonstigeDateiItem() : base(XMLName_SonstigeDateiItem) { }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            base.AddXmlElement(m_XmlName);
        }
    }
}
