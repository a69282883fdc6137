/*
 * BstPlaner rubric: after the main-access flag it adds three bool tuples, each defaulting to
 * false, in the order shown, and exposes them through read-only getters.
 */
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_BstPlaner : CZugangsInformation
{
    public CZugangsInformation_BstPlaner(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_BstPlaner)
    {
        m_PropAnzeigeOhneZuordnung = new(_Main, this, ZugangsInformation_Rubrik_BstPlaner_OhneZuordnung);
        m_PropAnzeigeAndererMitarbeiter = new(_Main, this, ZugangsInformation_Rubrik_BstPlaner_AndererMitarbeiter);
        m_PropAnzeigePlanerNotiz = new(_Main, this, ZugangsInformation_Rubrik_BstPlaner_PlanerNotiz);
    }
    private CZugangsInformationTupel_Bool m_PropAnzeigeOhneZuordnung;
    private CZugangsInformationTupel_Bool m_PropAnzeigeAndererMitarbeiter;
    private CZugangsInformationTupel_Bool m_PropAnzeigePlanerNotiz;
    /// <summary>
    /// These getters ignore m_MainZugang, so a caller that needs both must check the main flag
    /// itself.
    /// </summary>
    public bool m_HabeAnzeigeOhneZuordnung => m_PropAnzeigeOhneZuordnung.m_Value;
    public bool m_HabeAnzeigeAndererMitarbeiter => m_PropAnzeigeAndererMitarbeiter.m_Value;
    public bool m_HabeAnzeigePlanerNotiz => m_PropAnzeigePlanerNotiz.m_Value;
}
