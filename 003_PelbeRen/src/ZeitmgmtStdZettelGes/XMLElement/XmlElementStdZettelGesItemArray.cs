/*
 * Array of XmlElementStdZettelGesItem that passes two fixed name strings to the generic time-item
 * array base.
 */
using PelbeRen.ZeitmgmtBase.XMLElement;

namespace PelbeRen.ZeitmgmtStdZettelGes.XMLElement;

public class XmlElementStdZettelGesItemArray : 
  XmlElementZeitItemBaseArray<XmlElementStdZettelGesItem>
{
  public XmlElementStdZettelGesItemArray()
    : base("SZGA", "IT")
  {
  }
}
