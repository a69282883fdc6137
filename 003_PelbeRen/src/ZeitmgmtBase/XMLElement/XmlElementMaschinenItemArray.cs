/*
 * Binds machine items into one XML list under the list and item tags from XmlElementMaschinenItem.
 */
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.XMLElement
{
    public class XmlElementMaschinenItemArray : XmlElementValueList_ComplexData<XmlElementMaschinenItem>
    {
        public XmlElementMaschinenItemArray()
            : base(XmlElementMaschinenItem.XMLNAME_MASCHINENARRAY, XmlElementMaschinenItem.XMLNAME_MASCHINENITEM)
        {
        }


    }
}
