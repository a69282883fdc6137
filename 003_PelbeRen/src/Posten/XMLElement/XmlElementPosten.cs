/*
 * Holds one Posten record as a tree of XML child values: texts, cost and profit figures, times, a
 * final price and three nested lists of material variants, external services and machines.
 * UpdateComponentsForLoadOrSave hands every child to the base, and XmlElementPostenDoc reuses the
 * array and item names. Match checks the record's own texts, then each nested list.
 * GetKostenKalkulation prices labour from a shared wage rate plus marked-up costs, and
 * GetZusatzAufschlag compares that result with the stored final price.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Posten.XMLElement;

public class XmlElementPosten : XmlElementStammdaten
{
	/// <summary>
	/// Element names passed to the child constructors below, so renaming one changes the name that
	/// child is built with; XMLNAME_POSTENARRAY and XMLNAME_POSITEM are also passed by
	/// XmlElementPostenDoc.
	/// </summary>
	public static readonly string XMLNAME_POSTENARRAY = "PA";
	public static readonly string XMLNAME_POSITEM = "IT";
	public static readonly string XMLNAME_POS_NAME = "PN";
	public static readonly string XMLNAME_POS_WAEHRUNG = "C";
	public static readonly string XMLNAME_POSK_TEXT = "KT";
	public static readonly string XMLNAME_POSL_TEXT = "LT";
	public static readonly string XMLNAME_POS_MASS = "PM";
	public static readonly string XMLNAME_POS_MAT_KOS = "MK";
	public static readonly string XMLNAME_POS_MAT_GEW = "MG";
	public static readonly string XMLNAME_POS_FREMD_KOS = "FK";
	public static readonly string XMLNAME_POS_FREMD_GEW = "FG";
	public static readonly string XMLNAME_POS_MASCH_KOS = "KK";
	public static readonly string XMLNAME_POS_MASCHGEW = "KG";
	public static readonly string XMLNAME_POS_ZEIT_BAU = "ZB";
	public static readonly string XMLNAME_POS_ZEIT_WERK = "ZW";
	public static readonly string XMLNAME_POS_AUFSCHL = "A";
	public static readonly string XMLNAME_POSEP = "EP";
	public static readonly string XMLNAME_BIT_ARRAY = "BA";

	/// <summary>
	/// Final price as text with two decimals in the current culture, e.g. 3.5 gives "3.50" where
	/// the decimal separator is a point.
	/// </summary>
	public string m_strPreis => $"{m_XmlEndpreis.Value:0.00}";

	public XmlElementPosten()
		: this(XMLNAME_POSITEM)
	{
	}

	public XmlElementDataValueString m_XmlName = new(XMLNAME_POS_NAME);
	public XmlElementDataValueString m_XmlWaehrung = new(XMLNAME_POS_WAEHRUNG);
	public XmlElementDataValueString m_XmlKText = new(XMLNAME_POSK_TEXT);
	public XmlElementDataValueString m_XmlLText = new(XMLNAME_POSL_TEXT);
	public XmlElementDataValueString m_XmlMass = new(XMLNAME_POS_MASS);
	public XmlElementDataValueDouble m_XmlMatKosten = new(XMLNAME_POS_MAT_KOS, -1, 0.0);
	public XmlElementDataValueInteger m_XmlMatGewinn = new(XMLNAME_POS_MAT_GEW, 0);
	public XmlElementDataValueDouble m_XmlFremdKosten = new(XMLNAME_POS_FREMD_KOS, -1, 0.0);
	public XmlElementDataValueInteger m_XmlFremdGewinn = new(XMLNAME_POS_FREMD_GEW, 0);
	public XmlElementDataValueDouble m_XmlMaschinenKosten = new(XMLNAME_POS_MASCH_KOS, -1, 0.0);
	public XmlElementDataValueInteger m_XmlMaschinenGewinn = new(XMLNAME_POS_MASCHGEW, 0);
	public XmlElementDataValueDouble m_XmlZeitBau = new(XMLNAME_POS_ZEIT_BAU, -1, 0.0);
	public XmlElementDataValueDouble m_XmlZeitWerk = new(XMLNAME_POS_ZEIT_WERK, -1, 0.0);
	public XmlElementDataValueDouble m_XmlAufschlag = new(XMLNAME_POS_AUFSCHL, -1, 0.0);

	public XmlElementDataValueDouble m_XmlEndpreis = new(XMLNAME_POSEP, -1, 0.0);

	public XmlElementDataValueString m_XmlBitArray = new(XMLNAME_BIT_ARRAY);

	public XmlElementValueList_ComplexData<XmlElementPosten_Materialvariante> m_XmlMaterialvariantenArray = new(XmlElementPosten_Materialvariante.XMLName_ABSATZ_MATVARARRAY, "");
	public XmlElementValueList_ComplexData<XmlElementPosten_Fremdleister> m_XmlFremdleisterArray = new(XmlElementPosten_Fremdleister.XMLName_ABSATZ_FREMDARRAY, "");
	public XmlElementValueList_ComplexData<XmlElementPosten_Maschine> m_XmlMaschinenArray = new(XmlElementPosten_Maschine.XMLName_ABSATZ_MASCHARRAY, "");

	public XmlElementPosten(string _Name)
		: base(_Name)
	{
	}

	/// <summary>
	/// bSave and Version are never read, so the same nineteen children are registered for loading
	/// and for saving in every version.
	/// </summary>
	protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
	{
		AddXmlElement(m_XmlName);
		AddXmlElement(m_XmlWaehrung);
		AddXmlElement(m_XmlKText);
		AddXmlElement(m_XmlLText);
		AddXmlElement(m_XmlMass);
		AddXmlElement(m_XmlMatKosten);
		AddXmlElement(m_XmlMatGewinn);
		AddXmlElement(m_XmlFremdKosten);
		AddXmlElement(m_XmlFremdGewinn);
		AddXmlElement(m_XmlMaschinenKosten);
		AddXmlElement(m_XmlMaschinenGewinn);
		AddXmlElement(m_XmlZeitBau);
		AddXmlElement(m_XmlZeitWerk);
		AddXmlElement(m_XmlAufschlag);
		AddXmlElement(m_XmlEndpreis);
		AddXmlElement(m_XmlBitArray);
		AddXmlElement(m_XmlMaterialvariantenArray);
		AddXmlElement(m_XmlFremdleisterArray);
		AddXmlElement(m_XmlMaschinenArray);
	}

	public override string GetName()
	{
		return m_XmlName.Value;
	}

	/// <summary>
	/// Orders by the inherited m_ListItem of both items without regard to case; _rhs is cast to
	/// XmlElementPosten, so another ICompareItem type throws InvalidCastException.
	/// </summary>
	public override int Compare(ICompareItem _rhs)
	{
		return CCompare.CompareNoCase(m_ListItem, ((XmlElementPosten)_rhs).m_ListItem);
	}

	public override void GetStrukturbaumZuordnung(List<string> Array)
	{
	}

	/// <summary>
	/// Returns on the first hit. It checks name, short text, long text and Mass, then every
	/// material variant (which also searches its materials), external service and machine. Currency
	/// and numeric fields are not searched.
	/// </summary>
	public override bool Match(string Suchbegriff)
	{
		if (CCommon.Contains(m_XmlName.Value, Suchbegriff))
		{
			return true;
		}

		if (CCommon.Contains(m_XmlKText.Value, Suchbegriff))
		{
			return true;
		}

		if (CCommon.Contains(m_XmlLText.Value, Suchbegriff))
		{
			return true;
		}


		if (CCommon.Contains(m_XmlMass.Value, Suchbegriff))
		{
			return true;
		}

		foreach (XmlElementPosten_Materialvariante inhalt in m_XmlMaterialvariantenArray.GetList())
		{
			if (inhalt.Match(Suchbegriff))
			{
				return true;
			}
		}

		foreach (XmlElementPosten_Fremdleister inhalt in m_XmlFremdleisterArray.GetList())
		{
			if (inhalt.Match(Suchbegriff))
			{
				return true;
			}
		}

		foreach (XmlElementPosten_Maschine inhalt in m_XmlMaschinenArray.GetList())
		{
			if (inhalt.Match(Suchbegriff))
			{
				return true;
			}
		}

		return false;
	}

	protected override XmlElementDataValueString GetBitArrayText()
	{
		return m_XmlBitArray;
	}

	/// <summary>
	/// Final price minus the calculated cost, e.g. a final price of 500 against a calculation of
	/// 479 gives 21; a lower final price gives a negative value.
	/// </summary>
	public double GetZusatzAufschlag()
	{
		return m_XmlEndpreis.Value - GetKostenKalkulation();
	}

	/// <summary>
	/// Uses only the Posten's own times, never a variant's minutes. Example: ZeitWerk 30 + ZeitBau
	/// 15 = 45 at a rate of 1.2 gives 54. FremdKosten 100 at 10 % gives 110, MaschinenKosten 50 at
	/// 20 % gives 60 and MatKosten 200 at 25 % gives 250. Adding Aufschlag 5 makes 479.
	/// </summary>
	public double GetKostenKalkulation()
	{
		double Stunden = m_XmlZeitWerk.Value + m_XmlZeitBau.Value;
		double dmin_aufschlag = StammdatenFensaVo.DocView.CStammdatenFensaVoDoc.GetLohnMinute_Gesamt();
		double grundpreis = Stunden * dmin_aufschlag;

		// Each Gewinn is an integer percentage turned into a factor, so 10 becomes 1.1; the
		// Aufschlag is added without any markup.
		grundpreis
			+= m_XmlFremdKosten.Value * ((100.0 + m_XmlFremdGewinn.Value) / 100.0)
			+ m_XmlMaschinenKosten.Value * ((100.0 + m_XmlMaschinenGewinn.Value) / 100.0)
			+ m_XmlMatKosten.Value * ((100.0 + m_XmlMatGewinn.Value) / 100.0)
			+ m_XmlAufschlag.Value;

		return grundpreis;
	}

	/// <summary>
	/// Zero-based index into the variant list; a negative index, an index past the end or an empty
	/// list yields null instead of throwing.
	/// </summary>
	public XmlElementPosten_Materialvariante? GetMaterialvariante(int Materialvariante)
	{
		if (Materialvariante >= 0 && Materialvariante < m_XmlMaterialvariantenArray.GetList().Count)
		{
			return m_XmlMaterialvariantenArray.GetList()[Materialvariante];
		}

		return null;
	}

	/// <summary>
	/// Adds the chosen variant's BauMinuten to ZeitBau, or nothing if no variant exists at that
	/// index. ZeitBau 10 with variant 0 at 4 gives 14; index 5 with two variants gives 10.
	/// </summary>
	public double GetBauMinuten(int Materialvariante = 0)
	{
		XmlElementPosten_Materialvariante? Variante = GetMaterialvariante(Materialvariante);
		double bau = Variante?.m_XmlBauMinuten.Value ?? 0;
		return m_XmlZeitBau.Value + bau;
	}

	/// <summary>
	/// Same scheme as GetBauMinuten, using ZeitWerk and the variant's WerkMinuten.
	/// </summary>
	public double GetWerkstattMinuten(int Materialvariante = 0)
	{
		XmlElementPosten_Materialvariante? Variante = GetMaterialvariante(Materialvariante);
		double werk = Variante?.m_XmlWerkMinuten.Value ?? 0;
		return m_XmlZeitWerk.Value + werk;
	}
}
