/*
 * Time-list entry that adds site, employee and staff IDs, stored in XML, to the base time item,
 * together with the array type for lists of such entries. Filters and display lines resolve these
 * IDs through CSeriennummernHelper. The stored time span is the net time, and the gross time adds
 * the pause to it.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtZeitliste.XMLElement;

public class XmlElementZeitItem : XmlElementZeitItemBase
{
  /// <summary>
  /// XML-ID
  /// </summary>
  public XmlElementDataValueInteger m_XmlBaustelle = new XmlElementDataValueInteger("B", -1);
  /// <summary>
  /// Both person IDs default to -1, as the site ID does.
  /// </summary>
  public XmlElementDataValueInteger m_XmlMitarbeiter = new XmlElementDataValueInteger("M", -1);
  public XmlElementDataValueInteger m_XmlAngestellter = new XmlElementDataValueInteger("A", -1);

  public override void AddBaustellenFilter(CFilterItemArray filter, bool bOnlyAktiv)
  {
    XmlElementBaustellenItem? ID = CSeriennummernHelper.Current.GetBaustellenItemZuID(m_XmlBaustelle.Value);
    base.AddBaustellenFilter_H(ID, filter, bOnlyAktiv);
  }

  public override void AddNutzerFilter(CFilterItemArray filter, bool bOnlyAktiv)
  {
    // The employee and the staff ID go through the same helper and differ only in the last flag,
    // false for Mitarbeiter and true for Angestellter.
    AddNutzerFilter_H(filter, bOnlyAktiv, m_XmlMitarbeiter.Value, false);
    AddNutzerFilter_H(filter, bOnlyAktiv, m_XmlAngestellter.Value, true);
  }

  public override double GetGesamtZeitCSpanne()
  {
    // For example, a net time of 7.5 and a pause of 0.5 give a gross time of 8.0.
    return m_XmlZeitCSpanne.Value + m_XmlPause.Value;
  }

  public override double GetNettoZeitCSpanne()
  {
    return m_XmlZeitCSpanne.Value;
  }

  public override void SetNettoZeitCSpanne(double Netto, double Pause)
  {
    m_XmlZeitCSpanne.Value = Netto;
    m_XmlPause.Value = Pause;

    // Checks that reading the net time back matches within 0.001.
    CObject.ASSERT(CCompare.Compare(GetNettoZeitCSpanne(), Netto, 0.001) == 0);
  }

  protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
  {
    base.UpdateComponentsForLoadOrSave(bSave, Version);
    // The base components come first, then B, M and A in that order.
    base.AddXmlElement(m_XmlBaustelle);
    base.AddXmlElement(m_XmlMitarbeiter);
    base.AddXmlElement(m_XmlAngestellter);
  }

  public override string GetTextZeile_MitAng()
  {
    string strMitarbeiter = CSeriennummernHelper.Current.GetMitarbeiterZuID(m_XmlMitarbeiter.Value);
    string strAngestellter = CSeriennummernHelper.Current.GetAngestelltenZuID(m_XmlAngestellter.Value);

    return GetZeileMitAng(strMitarbeiter, strAngestellter);
  }

  public override string GetTextZeile_Baustelle()
  {
    return CSeriennummernHelper.Current.GetBaustelleZuID(m_XmlBaustelle.Value);
  }
}

public class XmlElementZeitItemArray : XmlElementZeitItemBaseArray<XmlElementZeitItem>
{
  /// <summary>
  /// "ZLA" and "IT" are passed to the base as the XML names for the array and its items.
  /// </summary>
  public XmlElementZeitItemArray() : base("ZLA", "IT")
  {
  }
}
