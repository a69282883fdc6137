/*
 * Reads a "Zugang" element whose child elements are the access-information entries of an
 * access-right object created here. One of those entries is a photo-size-reduction setting bound
 * to that same object.
 */
using System;
using WebServerBase.Zugriffsrechte;
using ObbeNex.XMLHelper;

namespace WebServerBase.XMLElement
{
  /// <summary>
  /// Its only member is a public constructor, which lets this element create its own
  /// CZugangsrechtBase instance.
  /// </summary>
  class CZugangsrechtBase_Xml : CZugangsrechtBase
  {
    public CZugangsrechtBase_Xml()
    {
    }
  }

  public class XmlElement_Zugangsrecht : XmlElementComplexData
  {
    public CZugangsrechtBase m_Zugangsrecht;
    public CZugangsInformation_ReduziereFotoGroesse m_ReduziereFotoGroesse;

    public XmlElement_Zugangsrecht() : base("Zugang")
    {
      m_Zugangsrecht = new CZugangsrechtBase_Xml();
      // Created after m_Zugangsrecht because it receives that instance.
      m_ReduziereFotoGroesse = new CZugangsInformation_ReduziereFotoGroesse( m_Zugangsrecht );
    }

    /// <summary>
    /// The child set follows the current contents of m_ZugangsInformationen each time a load or
    /// save runs.
    /// </summary>
    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
      foreach (CZugangsInformationBase zi in m_Zugangsrecht.m_ZugangsInformationen)
        AddXmlElement(zi);
    }
  }
}
