/*
 * Maps a compact date answer from the server to short-named XML values: day, month, year, an error
 * text, an interface version and a success flag. Read-only properties expose the flag, the error
 * and a T_Datum built from the three date parts.
 */
using System;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace WebServerBase.XMLElement
{
  public class XmlElement_DatumResult : XmlElementComplexData
  {
    public bool m_Result { get { return m_XmlResult.Value; } }
    public string m_Fehler { get { return m_XmlFehler.Value; } }
    /// <summary>
    /// A new T_Datum is built on each access. Any part missing from the XML stays at its default of
    /// 0.
    /// </summary>
    public T_Datum m_Datum { get { return new T_Datum(m_XmlTag.Value, m_XmlMonat.Value, m_XmlJahr.Value ); } }

    public XmlElementDataValueInteger m_XmlTag = new XmlElementDataValueInteger("DT", 0);
    public XmlElementDataValueInteger m_XmlMonat = new XmlElementDataValueInteger("DM", 0);
    public XmlElementDataValueInteger m_XmlJahr = new XmlElementDataValueInteger("DJ", 0);
    public XmlElementDataValueString m_XmlFehler = new XmlElementDataValueString("F");
    /// <summary>
    /// Loaded with the other values but not exposed by any property here.
    /// </summary>
    public XmlElementDataValueInteger m_XmlVersionXamarinSchnittstelle = new XmlElementDataValueInteger("X", 0);
    /// <summary>
    /// Defaults to false, so an answer lacking R counts as unsuccessful in CheckData.
    /// </summary>
    public XmlElementDataValueBoolean m_XmlResult = new XmlElementDataValueBoolean("R", false);

    public XmlElement_DatumResult(string _Name) : base(_Name)
    {
    }

    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
      AddXmlElement(m_XmlTag);
      AddXmlElement(m_XmlMonat);
      AddXmlElement(m_XmlJahr);
      AddXmlElement(m_XmlFehler);
      AddXmlElement(m_XmlVersionXamarinSchnittstelle);
      AddXmlElement(m_XmlResult);
    }
  }
}
