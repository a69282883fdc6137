/*
 * Shared rubric shape for Projekte and Objekte: the main-access flag followed by three bool
 * tuples, each defaulting to false, whose keys take the derived rubric's prefix.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_PrjBase : CZugangsInformation
{
    public CZugangsInformation_PrjBase(CZugangsrechtBase _Main, CInternalExternalName _Rubrik) : base(_Main, _Rubrik)
    {
        m_PropDarfNotizenAendern = new(_Main, this, ZugangsInformation_Rubrik_NotizenAendern);
        m_PropHabeZugangDokOhneZuteilung = new(_Main, this, ZugangsInformation_Rubrik_DokOhneZuordnung);
        m_PropHabeZugangDokAndererMitarbeiter = new(_Main, this, ZugangsInformation_Rubrik_DokAndererMitarbeiter);
    }
    private CZugangsInformationTupel_Bool m_PropDarfNotizenAendern;
    private CZugangsInformationTupel_Bool m_PropHabeZugangDokOhneZuteilung;
    private CZugangsInformationTupel_Bool m_PropHabeZugangDokAndererMitarbeiter;
    /// <summary>
    /// These getters do not look at m_MainZugang, so a caller must combine them with the main flag
    /// where that matters.
    /// </summary>
    public bool m_DarfNotizenAendern => m_PropDarfNotizenAendern.m_Value;
    public bool m_HabeZugangDokOhneZuteilung => m_PropHabeZugangDokOhneZuteilung.m_Value;
    public bool m_HabeZugangDokAndererMitarbeiter => m_PropHabeZugangDokAndererMitarbeiter.m_Value;
}
