/*
 * Item type for the StdZettelGes list; adds nothing to XmlElementZeitItem.
 */
using PelbeRen.ZeitmgmtZeitliste.XMLElement;

namespace PelbeRen.ZeitmgmtStdZettelGes.XMLElement;

public class XmlElementStdZettelGesItem : XmlElementZeitItem
{
}
