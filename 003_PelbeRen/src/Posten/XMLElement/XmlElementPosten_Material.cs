/*
 * Holds one material line of a variant: two descriptions, price, price unit, required quantity,
 * waste percentage and an alternative calculation unit with its factor. GetKosten passes the
 * price, the unit that GetPreiseinheit picks, the quantity and the waste to BerechneMaterialPreis,
 * which returns a cost rounded to cents. Match searches only the two descriptions.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Posten.XMLElement;

public class XmlElementPosten_Material
	: XmlElementComplexData, IMatchSuchbegriff

{
	public static readonly string XMLName_ABSATZ_MATARRAY = "MATA";
	public static readonly string XMLName_ABSATZ_MATERIAL = "MAT";
	public static readonly string XMLName_ABSATZ_MATERIAL_BEZ1 = "B1";
	public static readonly string XMLName_ABSATZ_MATERIAL_BEZ2 = "B2";
	public static readonly string XMLName_ABSATZ_MATERIAL_PE = "PE";
	public static readonly string XMLName_ABSATZ_MATERIAL_ME = "ME";
	public static readonly string XMLName_ABSATZ_MATERIAL_PREIS = "P";
	public static readonly string XMLName_ABSATZ_MATERIAL_BEDARF = "B";
	public static readonly string XMLName_ABSATZ_MATERIAL_VERSCHNITT = "V";
	public static readonly string XMLName_ABSATZ_MATERIAL_KALKFAKT = "KF";
	public static readonly string XMLName_ABSATZ_MATERIAL_KALKEINH = "KE";
	public static readonly string XMLName_ABSATZ_MATERIAL_ORIGEINH = "OE";

	public XmlElementPosten_Material()
	: base(XMLName_ABSATZ_MATERIAL)
	{
	}

	public XmlElementDataValueString m_XmlBez1 = new(XMLName_ABSATZ_MATERIAL_BEZ1);
	public XmlElementDataValueString m_XmlBez2 = new(XMLName_ABSATZ_MATERIAL_BEZ2);
	public XmlElementDataValueDouble m_XmlPreisEinh = new(XMLName_ABSATZ_MATERIAL_PE, -1, 0.0);
	public XmlElementDataValueString m_XmlMassEinheit = new(XMLName_ABSATZ_MATERIAL_ME);
	public XmlElementDataValueDouble m_XmlPreis = new(XMLName_ABSATZ_MATERIAL_PREIS, -1, 0.0);
	public XmlElementDataValueDouble m_XmlBedarf = new(XMLName_ABSATZ_MATERIAL_BEDARF, -1, 0.0);
	public XmlElementDataValueDouble m_XmlVerschnitt = new(XMLName_ABSATZ_MATERIAL_VERSCHNITT, -1, 0.0);

	public XmlElementDataValueDouble m_XmlKalkulationsFaktor = new(XMLName_ABSATZ_MATERIAL_KALKFAKT, -1, 0.0);
	public XmlElementDataValueString m_XmlKalkulationsEinheit = new(XMLName_ABSATZ_MATERIAL_KALKEINH);
	public XmlElementDataValueString m_XmlOriginalEinheit = new(XMLName_ABSATZ_MATERIAL_ORIGEINH);

	public bool Match(string Suchbegriff)
	{
		if (CCommon.Contains(m_XmlBez1.Value, Suchbegriff))
		{
			return true;
		}

		if (CCommon.Contains(m_XmlBez2.Value, Suchbegriff))
		{
			return true;
		}

		return false;
	}

	protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
	{
		AddXmlElement(m_XmlBez1);
		AddXmlElement(m_XmlBez2);
		AddXmlElement(m_XmlPreisEinh);
		AddXmlElement(m_XmlMassEinheit);
		AddXmlElement(m_XmlPreis);
		AddXmlElement(m_XmlBedarf);
		AddXmlElement(m_XmlVerschnitt);
		AddXmlElement(m_XmlKalkulationsFaktor);
		AddXmlElement(m_XmlKalkulationsEinheit);
		AddXmlElement(m_XmlOriginalEinheit);
	}

	/// <summary>
	/// Price per unit times quantity plus waste, rounded half up to cents. Example: Preis 10,
	/// PreisEinheit 3, Bedarf 1, Verschnitt 0 gives 3.3333, and Floor(333.83)/100 = 3.33; with
	/// Verschnitt 10 it is 3.6667, rounded to 3.67. A PreisEinheit of 0 skips the division and
	/// returns 0.
	/// </summary>
	static double BerechneMaterialPreis(double Preis, double PreisEinheit, double Bedarf, double Verschnitt)
	{
		double MaterialPreis = 0.0;

		if (PreisEinheit != 0.0)
		{
			MaterialPreis = Preis / PreisEinheit * Bedarf * ((100.0 + Verschnitt) / 100.0);

			MaterialPreis = Math.Floor(MaterialPreis * 100.0 + 0.5) / 100.0;
		}

		return MaterialPreis;
	}

	public double GetKosten()
	{
		return BerechneMaterialPreis(m_XmlPreis.Value, GetPreiseinheit(), m_XmlBedarf.Value, m_XmlVerschnitt.Value);
	}

	/// <summary>
	/// Picks the divisor for the price. With no calculation unit, or when the quantity unit matches
	/// the original unit, PreisEinh is used. KalkulationsFaktor is used only when the quantity unit
	/// matches the calculation unit instead, and any other unit falls back to PreisEinh. Because
	/// the original-unit check runs first, PreisEinh wins when all three units match.
	/// </summary>
	public double GetPreiseinheit()
	{
		if (string.IsNullOrEmpty(m_XmlKalkulationsEinheit.Value))
		{
			return m_XmlPreisEinh.Value;
		}

		if (CCommon.CompareMasseinheit(m_XmlMassEinheit.Value, m_XmlOriginalEinheit.Value) == 0)
		{
			return m_XmlPreisEinh.Value;
		}

		if (CCommon.CompareMasseinheit(m_XmlMassEinheit.Value, m_XmlKalkulationsEinheit.Value) == 0)
		{
			return m_XmlKalkulationsFaktor.Value;
		}

		return m_XmlPreisEinh.Value;
	}
}
