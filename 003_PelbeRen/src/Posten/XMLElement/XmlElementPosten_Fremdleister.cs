/*
 * Holds one external service entry of a Posten, with name, service text, amount, unit and required
 * quantity stored as child values. Match searches only the name and the service text. Amount, unit
 * and quantity are never searched.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Posten.XMLElement;

public class XmlElementPosten_Fremdleister
	: XmlElementComplexData, IMatchSuchbegriff

{
	public static readonly string XMLName_ABSATZ_FREMDARRAY = "FRA";
	public static readonly string XMLName_ABSATZ_FREMD = "FREMD";
	public static readonly string XMLName_ABSATZ_FREMD_NAME = "N";
	public static readonly string XMLName_ABSATZ_FREMD_LEISTUNG = "L";
	public static readonly string XMLName_ABSATZ_FREMD_BETRAG = "B";
	public static readonly string XMLName_ABSATZ_FREMD_ME = "ME";
	public static readonly string XMLName_ABSATZ_FREMD_BEDARF = "M";

	public XmlElementPosten_Fremdleister()
		: base(XMLName_ABSATZ_FREMD)
	{
	}

	public XmlElementDataValueString m_XmlName = new(XMLName_ABSATZ_FREMD_NAME);
	public XmlElementDataValueString m_XmlLeistung = new(XMLName_ABSATZ_FREMD_LEISTUNG);
	public XmlElementDataValueDouble m_XmlBetrag = new(XMLName_ABSATZ_FREMD_BETRAG, -1, 0.0);
	public XmlElementDataValueString m_XmlEinheit = new(XMLName_ABSATZ_FREMD_ME);
	public XmlElementDataValueDouble m_XmlBedarf = new(XMLName_ABSATZ_FREMD_BEDARF, -1, 0.0);

	public bool Match(string Suchbegriff)
	{
		if (CCommon.Contains(m_XmlName.Value, Suchbegriff))
		{
			return true;
		}

		if (CCommon.Contains(m_XmlLeistung.Value, Suchbegriff))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Both parameters are ignored, so all five values are registered alike for load and save.
	/// </summary>
	protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
	{
		AddXmlElement(m_XmlName);
		AddXmlElement(m_XmlLeistung);
		AddXmlElement(m_XmlBetrag);
		AddXmlElement(m_XmlEinheit);
		AddXmlElement(m_XmlBedarf);
	}
}
