/*
 * Holds the server's error block, a "Fehler" element with a "Desc" text. A null or empty
 * description means no error to CheckData.
 */
using System;
using ObbeNex.XMLHelper;

namespace WebServerBase.XMLElement
{
  public class XmlElement_ErrorDesc : XmlElementComplexData
  {
    private XmlElementDataValueString m_XmlDescr = new XmlElementDataValueString("Desc");
    public string m_Descr { get { return m_XmlDescr.Value; } set { m_XmlDescr.Value = value; } }

    public XmlElement_ErrorDesc() : base("Fehler")
    {
    }

    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
      AddXmlElement(m_XmlDescr);
    }
  }
}
