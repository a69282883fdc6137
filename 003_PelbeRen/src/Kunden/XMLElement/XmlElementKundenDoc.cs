/*
 * Customer master data document on the generic base, set up with root name MFKunden and the
 * customer array and item XML names.
 */
using PelbeRen.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Kunden.XMLElement
{
    class XmlElementKundenDoc : XmlElementStammdatenBaseDoc<XmlElementKunde>
	{
		public XmlElementKundenDoc() : base("MFKunden", XmlElementKunde.XMLNAME_KUNDENARRAY, XmlElementKunde.XMLNAME_KNDITEM)
		{
		}
	}
}
