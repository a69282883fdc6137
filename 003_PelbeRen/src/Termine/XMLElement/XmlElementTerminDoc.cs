/*
 * Holds the top-level list of appointments under the element name "TListe".
 */
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.XMLElement
{
	public class XmlElementTerminDoc : XmlElementValueList_ComplexData<XmlElementTermin>
    {
        public XmlElementTerminDoc()
            : base(XmlElementTermin.XMLNAME_TERMINARRAY, "")
		{
        }
	}
}
