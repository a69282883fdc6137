/*
 * Binds construction site items into one XML list, using the list tag and item tag defined on
 * XmlElementBaustellenItem.
 */
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.XMLElement
{
    public class XmlElementBaustellenItemArray : XmlElementValueList_ComplexData<XmlElementBaustellenItem>
    {
        public XmlElementBaustellenItemArray()
            : base(XmlElementBaustellenItem.XMLNAME_BAUSTELLEARRAY, XmlElementBaustellenItem.XMLNAME_BAUSTELLEITEM)
        {
        }

    }
}
