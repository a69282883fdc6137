/*
 * Abwesenheiten rubric: after the main-access flag it adds one bool tuple, default false, keyed
 * "AbwesenheitenAbwesenheitenAlle" and exposed read-only.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_Abwesenheiten : CZugangsInformation
{
    public CZugangsInformation_Abwesenheiten(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_Abwesenheiten)
    {
        m_PropAnzeigeFuerBeliebigeMitarbeiter = new(_Main, this, ZugangsInformation_Rubrik_Abwesenheiten_FuerAlle);
    }

    private CZugangsInformationTupel_Bool m_PropAnzeigeFuerBeliebigeMitarbeiter;

    public bool m_HabeAnzeigeFuerBeliebigeMitarbeiter => m_PropAnzeigeFuerBeliebigeMitarbeiter.m_Value;
}
