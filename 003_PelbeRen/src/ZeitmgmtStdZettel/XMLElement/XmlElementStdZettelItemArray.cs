/*
 * Provides the list of hours-slip items, with "SZA" passed as the list name and "IT" as the item
 * name.
 */
using ObbeNex.XMLHelper;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.Base;

namespace PelbeRen.ZeitmgmtStdZettel.XMLElement
{
    public class XmlElementStdZettelItemArray
        : XmlElementZeitItemBaseArray<XmlElementStdZettelItem>
    {
        public XmlElementStdZettelItemArray()
            : base("SZA", "IT")
        {
        }
    }
}
