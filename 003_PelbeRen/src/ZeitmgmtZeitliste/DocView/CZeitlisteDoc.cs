/*
 * Time-list document on the time-management base, built with an empty item array; it creates a
 * CZeitlisteView, titles itself "Zeitliste" and is gated by the time-list access flag.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtZeitliste.XMLElement;
using ObbeNex.DocView;
using WebServerBase.Zugriffsrechte;
namespace PelbeRen.ZeitmgmtZeitliste.DocView;

public class CZeitlisteDoc : CZeitBaseDoc<XmlElementZeitItem>
{
  public CZeitlisteDoc() : base("Zeitmgmt", new XmlElementZeitItemArray())
  {
  }

  public override CView CreateView()
  {
    return new CZeitlisteView(this);
  }

  public override string GetProjektTitle()
  {
    return "Zeitliste";
  }

  public override bool HabeZugangsrecht()
  {
    return CZugangsrecht.Current.ZugangsInformation_Zeitliste.m_MainZugang;
  }
}
