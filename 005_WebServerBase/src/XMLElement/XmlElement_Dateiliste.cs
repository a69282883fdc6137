/*
 * Describes a server file listing as XML. Each item carries a name, a directory flag, a size, a
 * timestamp and a nested list of items of the same type, so directories form a tree. Items also
 * support text search on their name and timestamp comparisons.
 */
using System;
using System.Linq;
using ObbeNex.XMLHelper;
using ObbeNex.Base;

namespace WebServerBase.XMLElement
{
  public class XmlElement_Dateiliste : XmlElementValueList_ComplexData<XmlElement_Dateiliste_Item>
  {
    public XmlElement_Dateiliste() : base("Dateiliste", "" )
    {
    }
  }

  public class XmlElement_SubDirListe : XmlElementValueList_ComplexData<XmlElement_Dateiliste_Item>
  {
    public XmlElement_SubDirListe() : base("Item", "" )
    {

    }

    /// <summary>
    /// Returns null as the list element name, so the nested entries are read under their own "Item"
    /// name.
    /// </summary>
    protected override string GetListElemName()
    {
      return null;
    }
  }

  public class XmlElement_Dateiliste_Item : XmlElementComplexData, IMatchSuchbegriff
  {
    public XmlElementDataValueString m_XmlFName = new XmlElementDataValueString("FName");
    public XmlElementDataValueBoolean m_XmlIsDirectory = new XmlElementDataValueBoolean( "Dir", false );
    public XmlElementDataValueInteger m_XmlGroesse = new XmlElementDataValueInteger("Groesse", 0);
    public XmlElementDataValueZeitstempel m_XmlZeitstempel = new XmlElementDataValueZeitstempel("Zeit");
    public XmlElement_SubDirListe m_SubDirArray = new XmlElement_SubDirListe();

    public XmlElement_Dateiliste_Item() : base("Item")
    {
    }

    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
      AddXmlElement(m_XmlFName);
      AddXmlElement(m_XmlIsDirectory);
      AddXmlElement(m_XmlGroesse);
      AddXmlElement(m_XmlZeitstempel);
      AddXmlElement(m_SubDirArray);
    }

    public string m_DisplayName {  get { return m_XmlFName.Value ; } }
    /// <summary>
    /// Set by client code and not registered in UpdateComponentsForLoadOrSave, so it is never read
    /// from or written to the XML.
    /// </summary>
    public bool m_bFileExistsLocal;

    /// <summary>
    /// Sign follows DateTime.CompareTo: positive when the item's Zeit is later than the argument.
    /// </summary>
    public int CompareZeitstempel(DateTime Zeitstempel)
    {
      return m_XmlZeitstempel.Value.CompareTo(Zeitstempel);
    }

    /// <summary>
    /// True when the item's Zeit is later than the argument; for example, an item at 10:00 compared
    /// with 9:00 gives CompareTo 1, so the result is true.
    /// </summary>
    public bool IstAelter(DateTime Zeitstempel)
    {
      return CompareZeitstempel(Zeitstempel) > 0;
    }

    public bool IstJuenger(DateTime Zeitstempel)
    {
      return CompareZeitstempel(Zeitstempel) < 0;
    }

    /// <summary>
    /// Matches on the file name only, using CCommon.Contains for the test.
    /// </summary>
    public bool Match(string Suchbegriff)
    {
      if (CCommon.Contains(m_XmlFName.Value, Suchbegriff))
        return true;

      return false;
    }
  }
}
