/*
 * Posten document that passes "MFPosten" and XmlElementPosten's array and item names to its base.
 */
using PelbeRen.XMLElement;

namespace PelbeRen.Posten.XMLElement;

internal class XmlElementPostenDoc
	: XmlElementStammdatenBaseDoc<XmlElementPosten>
{
	public XmlElementPostenDoc()
		: base("MFPosten", XmlElementPosten.XMLNAME_POSTENARRAY, XmlElementPosten.XMLNAME_POSITEM)
	{
	}
}
