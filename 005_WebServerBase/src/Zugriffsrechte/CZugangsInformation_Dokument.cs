/*
 * Dokument rubric: after the main-access flag it holds a string of allowed type codes and four
 * bool tuples, of which only HabeZeitbedarf defaults to true. The getters combine the main flag
 * with case-insensitive substring tests on the type string.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;
using System;
using System.Linq;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_Dokument : CZugangsInformation
{
    public CZugangsInformation_Dokument(CZugangsrechtBase _Main):base(_Main, ZugangsInformation_Rubrik_Dokument)
    {
        m_PropErlaubteTypen = new(_Main, this, ZugangsInformation_Rubrik_Dokument_ErlaubteTypen);
        m_PropHabePreise = new(_Main, this, ZugangsInformation_Rubrik_Dokument_HabePreise);
        m_PropHabeZeitbedarf = new(_Main, this, ZugangsInformation_Rubrik_Dokument_HabeZeitbedarf, true);
        m_AnzeigeOhneZuteilung = new(_Main, this, ZugangsInformation_Rubrik_Dokument_OhneZuordnung);
        m_AnzeigeAndererBearbeiter = new(_Main, this, ZugangsInformation_Rubrik_Dokument_AndererBearbeiter);
    }
    public bool m_HabePreise => m_PropHabePreise.m_Value;
    public bool m_HabeZeitbedarf => m_PropHabeZeitbedarf.m_Value;

    /// <summary>
    /// Needs main access and "knt" somewhere in the type string, ignoring case.
    /// </summary>
    public bool m_HabeZugangKontakt
    {
        get
        {
            if (false == m_MainZugang) return false;
            return HabeZugangTyp("KNT");
        }
    }

    public bool m_HabeZugangReparatur
    {
        get
        {
            if (false == m_MainZugang) return false;
            return HabeZugangTyp("REP");
        }
    }

    /// <summary>
    /// Depends on main access only; the type string is not consulted.
    /// </summary>
    public bool m_HabeZugangFotodokumentation_AlleDokumenteInklKontakte
    {
        get
        {
            return m_MainZugang;
        }
    }

    /// <summary>
    /// Ignores main access. The type string "KNT" alone, in any case, gives false; any other
    /// non-empty string gives true, for example "KNT,REP".
    /// </summary>
    public bool m_HabeZugangAusserKontakte
    {
        get
        {
            if (ObbeNex.Base.CCompare.CompareNoCase(m_PropErlaubteTypen.m_Value, "KNT") == 0) return false;
            return m_PropErlaubteTypen.m_Value.Length > 0;
        }
    }

    /// <summary>
    /// A plain substring test, so an empty _type always matches, and a code also matches when it
    /// sits inside a longer one.
    /// </summary>
    public bool HabeZugangTyp(string _type)
    {
        string SearchIn = m_PropErlaubteTypen.m_Value.ToLowerInvariant();
        string Search = _type.ToLowerInvariant();
        return SearchIn.Contains(Search);
    }

    public CZugangsInformationTupel_String m_PropErlaubteTypen;
    public CZugangsInformationTupel_Bool m_PropHabePreise;
    public CZugangsInformationTupel_Bool m_PropHabeZeitbedarf;

    public CZugangsInformationTupel_Bool m_AnzeigeOhneZuteilung;
    public CZugangsInformationTupel_Bool m_AnzeigeAndererBearbeiter;
}
