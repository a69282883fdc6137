/*
 * Models absences as XML elements. A single lookup object maps the numeric absence type to its
 * label. Each absence item serializes its type, the two Guid strings, the date, the time range, a
 * day value, an extra text, a planner flag and a planner resource list under one-letter tags. A
 * list element holds all items. Helpers turn an item into display texts, build temporary "no
 * planning" markers for a date, and check the item's staff text against the logged-in user.
 */
using PelbeRen.BstPlaner.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System.Text;
using WebServerBase.Zugriffsrechte;


namespace PelbeRen.Abwesenheiten.XMLElement
{
/// <summary>
/// Maps each absence type code to its display label; the nine codes 0 to 8 are registered in the
/// private constructor.
/// </summary>
public class CAbwesenheitTyp : Dictionary<int,string>
{
    public static int URLAUBSTYP_BEWILLIGT = 0;
    public static int URLAUBSTYP_VORGEMERKT = 1;
    public static int URLAUBSTYP_UNBEZAHLT_BEWILLIGT = 2;
    public static int URLAUBSTYP_UNBEZAHLT_VORGEMERKT = 3;
    public static int URLAUBSTYP_KRANK = 4;
    public static int URLAUBSTYP_SCHULE = 5;
    public static int URLAUBSTYP_WEITERBILDUNG = 6;
    public static int URLAUBSTYP_UNENTSCHULDIGT = 7;
    public static int URLAUBSTYP_SONSTIGES = 8;
    /// <summary>
    /// Number of codes registered below, one more than the highest code 8.
    /// </summary>
    public static int URLAUBSTYP_COUNT = 9;

    private static CAbwesenheitTyp? _Current = null;
    /// <summary>
    /// Builds the instance on first read and returns that same instance afterwards; the private
    /// constructor keeps other code from creating more.
    /// </summary>
    public static CAbwesenheitTyp m_Current
    {
        get 
        {
            if (_Current == null)
            { 
                _Current = new CAbwesenheitTyp();
            }
            return _Current; 
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so the code constants must stay distinct.
    /// </summary>
    private CAbwesenheitTyp() {
        Add(URLAUBSTYP_BEWILLIGT, "Urlaub bewilligt");
        Add(URLAUBSTYP_VORGEMERKT, "Urlaub vorgemerkt");
        Add(URLAUBSTYP_UNBEZAHLT_BEWILLIGT, "Urlaub unbezahlt, bewilligt");
        Add(URLAUBSTYP_UNBEZAHLT_VORGEMERKT, "Urlaub unbezahlt, vorgemerkt");
        Add(URLAUBSTYP_KRANK, "krank");
        Add(URLAUBSTYP_SCHULE, "Schule");
        Add(URLAUBSTYP_WEITERBILDUNG, "Weiterbildung");
        Add(URLAUBSTYP_UNENTSCHULDIGT, "unentschuldigt");
        Add(URLAUBSTYP_SONSTIGES, "sonstiges");
    }

    /// <summary>
    /// Unknown codes such as 9 or -1 yield "???" instead of an exception, so items with an
    /// unexpected type still display.
    /// </summary>
    public string GetText(int Typ)
    {
        if (TryGetValue(Typ, out var Value))
        {
            return Value;
        }
        return "???";
    }
}

public class XmlElementAbwesenheit : XmlElementStammdaten
{
    public const string XMLNAME_ARRAY = "AA";
    public const string XMLNAME_ITEM = "IT";

    public const string XMLNAME_TYP = "Y";
    public const string XMLNAME_GUID = "G";
    public const string XMLNAME_GUIDWIEDERKEHREND = "W";
    public const string XMLNAME_DATUM = "D";
    public const string XMLNAME_ZEITVON = "V";
    public const string XMLNAME_ZEITBIS = "B";
    public const string XMLNAME_TAG = "T";
    public const string XMLNAME_ZTEXT = "Z";
    public const string XMLNAME_IMPLANERANZEIGEN = "A";

    /// <summary>
    /// It is not among the serialized children, so it lives only in memory and is false on loaded
    /// items; Get_KeinePlanung_Abwesenheit sets it to true.
    /// </summary>
    public bool bTempMarkierungIstKeinePlanungItem = false;

    public XmlElementDataValueInteger m_XmlTyp = new XmlElementDataValueInteger(XMLNAME_TYP, 0);
    public XmlElementDataValueString m_XmlGuid = new XmlElementDataValueString(XMLNAME_GUID);
    public XmlElementDataValueString m_XmlGuidWiederkehrend = new XmlElementDataValueString(XMLNAME_GUIDWIEDERKEHREND);
    public XmlElementDataValueDatum m_XmlDatum = new XmlElementDataValueDatum(XMLNAME_DATUM);
    public XmlElementDataValueZeit m_XmlZeitVon = new XmlElementDataValueZeit(XMLNAME_ZEITVON);
    public XmlElementDataValueZeit m_XmlZeitBis = new XmlElementDataValueZeit(XMLNAME_ZEITBIS);
    public XmlElementDataValueDouble m_XmlTag = new XmlElementDataValueDouble(XMLNAME_TAG, -1, 0);
    public XmlElementDataValueString m_XmlZusatztext = new XmlElementDataValueString(XMLNAME_ZTEXT);
    public XmlElementDataValueBoolean m_XmlImPlanerAnzeigen = new XmlElementDataValueBoolean(XMLNAME_IMPLANERANZEIGEN, false);

    public XmlElementBstPlanerResourceList m_XmlPlanerResourceListe = new XmlElementBstPlanerResourceList();
    public XmlElementAbwesenheit() :this(XMLNAME_ITEM) { }

    public XmlElementAbwesenheit(string _XmlName) : base(_XmlName) { }

    public override int Compare(ICompareItem _rhs)
    {
        return 0;
    }

    public override string GetName()
    {
        return "";
    }

    public override void GetStrukturbaumZuordnung(List<string> Array)
    {
    }
    
    public override bool Match(string Suchbegriff)
    {
        return false;
    }

    /// <summary>
    /// Registers the same children for load and save, whatever bSave and Version are.
    /// </summary>
    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
        AddXmlElement(m_XmlTyp);
        AddXmlElement(m_XmlGuid);
        AddXmlElement(m_XmlGuidWiederkehrend);
        AddXmlElement(m_XmlDatum);
        AddXmlElement(m_XmlZeitVon);
        AddXmlElement(m_XmlZeitBis);
        AddXmlElement(m_XmlPlanerResourceListe);
        AddXmlElement(m_XmlTag);
        AddXmlElement(m_XmlZusatztext);
        AddXmlElement(m_XmlImPlanerAnzeigen);
    }

    public string GetTypAlsText()
    {
        return CAbwesenheitTyp.m_Current.GetText(m_XmlTyp.Value);
    }
    public string GetPersonalAlsText()
    {
        return m_XmlPlanerResourceListe.GetPersonalAlsText();
    }

    /// <summary>
    /// A range of exactly 0:00 to 23:59 counts as the whole day and gives an empty text. Any other
    /// range gives the Von value, a dash and the Bis value, each formatted by its ToString.
    /// </summary>
    public string GetZeitbereichAlsText()
    {
        if (m_XmlZeitVon.Value.Stunde == 0 && m_XmlZeitVon.Value.Minute == 0 &&
            m_XmlZeitBis.Value.Stunde == 23 && m_XmlZeitBis.Value.Minute == 59)
        {
            return "";
        }
        var sb = new StringBuilder();
        sb.Append(m_XmlZeitVon.Value.ToString());
        sb.Append("-");
        sb.Append(m_XmlZeitBis.Value.ToString());
        return sb.ToString();
    }

    /// <summary>
    /// Builds an otherwise default item whose date is copied from Datum and whose temporary marker
    /// is set, so callers can tell it apart from loaded absences.
    /// </summary>
    public static XmlElementAbwesenheit Get_KeinePlanung_Abwesenheit(T_Datum Datum)
    {
        XmlElementAbwesenheit neu = new XmlElementAbwesenheit();
        neu.m_XmlDatum.Value.CopyFrom(Datum);
        neu.bTempMarkierungIstKeinePlanungItem = true;
        return neu;
    }

    /// <summary>
    /// True when the logged-in user name equals the staff text followed by " (A)" or " (M)". The
    /// comparison is exact and case-sensitive, so staff "Meier" matches "Meier (M)" but not "Meier"
    /// or "meier (M)".
    /// </summary>
    internal bool IchBinBeteiligt()
    {
        string Personalname = GetPersonalAlsText();
        string AngemeldeterBenuter = CZugangsrecht.Current.ZugangsInformation_BearbeiterInfos.m_Nutzer;
        if ((Personalname+ " (A)").Equals(AngemeldeterBenuter))
        {
            return true;
        }
        if ((Personalname + " (M)").Equals(AngemeldeterBenuter))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// The list element of absence items, written under the tag "AA".
/// </summary>
public class XmlElementAbwesenheitDoc : XmlElementValueList_ComplexData<XmlElementAbwesenheit>
{
    public XmlElementAbwesenheitDoc() : base(XmlElementAbwesenheit.XMLNAME_ARRAY, "") { }
}
}
