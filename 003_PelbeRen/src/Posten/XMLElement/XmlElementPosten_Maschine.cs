/*
 * Holds one machine entry of a Posten, with description, currency, amount, unit and required
 * quantity stored as child values. Match looks only at the description.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Posten.XMLElement;

public class XmlElementPosten_Maschine
	: XmlElementComplexData, IMatchSuchbegriff

{
	public static readonly string XMLName_ABSATZ_MASCHARRAY = "MASA";
	public static readonly string XMLName_ABSATZ_MASCHNINE = "MASCH";
	public static readonly string XMLName_ABSATZ_MASCHNINE_BEZ = "N";
	public static readonly string XMLName_ABSATZ_MASCHNINE_ME = "ME";
	public static readonly string XMLName_ABSATZ_MASCHNINE_WAEHRUNG = "W";
	public static readonly string XMLName_ABSATZ_MASCHNINE_BETRAG = "B";
	public static readonly string XMLName_ABSATZ_MASCHNINE_BEDARF = "M";

	public XmlElementPosten_Maschine()
		: base(XMLName_ABSATZ_MASCHNINE)
	{
	}

	public XmlElementDataValueString m_XmlBezeichnung = new(XMLName_ABSATZ_MASCHNINE_BEZ);
	public XmlElementDataValueString m_XmlWaehrung = new(XMLName_ABSATZ_MASCHNINE_WAEHRUNG);
	public XmlElementDataValueDouble m_XmlBetrag = new(XMLName_ABSATZ_MASCHNINE_BETRAG, -1, 0.0);
	public XmlElementDataValueString m_XmlEinheit = new(XMLName_ABSATZ_MASCHNINE_ME);
	public XmlElementDataValueDouble m_XmlBedarf = new(XMLName_ABSATZ_MASCHNINE_BEDARF, -1, 0.0);

	public bool Match(string Suchbegriff)
	{
		if (CCommon.Contains(m_XmlBezeichnung.Value, Suchbegriff))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Registers the amount before the currency, unlike the field declaration order. bSave and
	/// Version are not read, so load and save get the same five children.
	/// </summary>
	protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
	{
		AddXmlElement(m_XmlBezeichnung);
		AddXmlElement(m_XmlBetrag);
		AddXmlElement(m_XmlWaehrung);
		AddXmlElement(m_XmlEinheit);
		AddXmlElement(m_XmlBedarf);
	}
}
