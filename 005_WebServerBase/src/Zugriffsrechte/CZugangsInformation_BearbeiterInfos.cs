/*
 * Rubric with two string tuples, Bearbeiter and Nutzer, both defaulting to an empty string. It
 * derives from the base class directly, so it has no main-access flag and its overview always
 * lists both lines.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_BearbeiterInfos:CZugangsInformationBase
{
    public CZugangsInformation_BearbeiterInfos(CZugangsrechtBase _Main):base(_Main, ZugangsInformation_BearbeiterInfos_Rubrik)
    {
        m_PropBearbeiter = new(_Main, this, ZugangsInformation_Bearbeiter);
        m_PropNutzer = new(_Main, this, ZugangsInformation_Nutzer);
    }

    public string m_Bearbeiter
    {
        get { return m_PropBearbeiter.m_Value; }
        set { m_PropBearbeiter.m_Value = value; }
    }

    public string m_Nutzer
    {
        get { return m_PropNutzer.m_Value; }
        set { m_PropNutzer.m_Value = value; }
    }

    /// <summary>
    /// False for null, for an empty string, or for the text "&lt;empty&gt;" as matched by
    /// CCompare.CompareNoCase.
    /// </summary>
    public bool m_bHabeNutzer
    {
        get
        {
            if (string.IsNullOrEmpty(m_PropNutzer.m_Value)) return false;
            if (CCompare.CompareNoCase(m_PropNutzer.m_Value, "<empty>") == 0) return false;
            return true;
        }
    }

    public CZugangsInformationTupel_String m_PropBearbeiter;
    public CZugangsInformationTupel_String m_PropNutzer;
}
