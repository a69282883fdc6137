/*
 * List of pending server requests, written as "AIMIA" with "I" items; it has no logic of its own
 * beyond these names.
 */
using ObbeNex.XMLHelper;

namespace PelbeRen.InterneMail.XMLElement
{
   public class XmlElement_IMailUpdateAtServerArray : XmlElementValueList_ComplexData<XmlElement_IMailUpdateAtServer>
   {
      public XmlElement_IMailUpdateAtServerArray()
         : base(XmlElement_IMailUpdateAtServer.XMLName_IMailUpdateAtServerArray, XmlElement_IMailUpdateAtServer.XMLName_IMailUpdateAtServer_Item)
      {
      }
   }
}
