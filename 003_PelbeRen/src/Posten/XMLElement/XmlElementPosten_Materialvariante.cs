/*
 * Describes one material variant of a Posten: short and long names, extra construction and
 * workshop minutes, and a list of materials. XmlElementPosten adds those minutes in GetBauMinuten
 * and GetWerkstattMinuten. Match searches the names, then each material. The name getters fall
 * back step by step and end at "Normal" when no name is set.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Posten.XMLElement;

public class XmlElementPosten_Materialvariante
	: XmlElementComplexData, IMatchSuchbegriff
{
	/// <summary>
	/// Fallback label returned when the names consulted are null or empty.
	/// </summary>
	private const string NAME_NORMAL = "Normal";
	public static readonly string XMLName_ABSATZ_MATVARARRAY = "MATVA";
	public static readonly string XMLName_ABSATZ_MATVAR = "MVIT";
	public static readonly string XMLName_ABSATZ_MATVAR_NAMEKURZ = "NK";
	public static readonly string XMLName_ABSATZ_MATVAR_NAMELANG = "NL";
	public static readonly string XMLName_ABSATZ_MATVAR_BAUMINUTEN = "BM";
	public static readonly string XMLName_ABSATZ_MATVAR_WERKMINUTEN = "WM";

	public XmlElementPosten_Materialvariante()
		: base(XMLName_ABSATZ_MATVAR)
	{
	}

	public XmlElementDataValueString m_XmlNameKurz = new(XMLName_ABSATZ_MATVAR_NAMEKURZ);
	public XmlElementDataValueString m_XmlNameLang = new(XMLName_ABSATZ_MATVAR_NAMELANG);
	public XmlElementDataValueDouble m_XmlBauMinuten = new(XMLName_ABSATZ_MATVAR_BAUMINUTEN, -1, 0.0);
	public XmlElementDataValueDouble m_XmlWerkMinuten = new(XMLName_ABSATZ_MATVAR_WERKMINUTEN, -1, 0.0);

	public XmlElementValueList_ComplexData<XmlElementPosten_Material> m_XmlMaterialArray = new(XmlElementPosten_Material.XMLName_ABSATZ_MATARRAY, "");

	public bool Match(string Suchbegriff)
	{
		if (CCommon.Contains(m_XmlNameLang.Value, Suchbegriff))
		{
			return true;
		}

		if (CCommon.Contains(m_XmlNameKurz.Value, Suchbegriff))
		{
			return true;
		}

		foreach (XmlElementPosten_Material inhalt in m_XmlMaterialArray.GetList())
		{
			if (inhalt.Match(Suchbegriff))
			{
				return true;
			}
		}

		return false;
	}

	protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
	{
		AddXmlElement(m_XmlNameKurz);
		AddXmlElement(m_XmlNameLang);
		AddXmlElement(m_XmlBauMinuten);
		AddXmlElement(m_XmlWerkMinuten);
		AddXmlElement(m_XmlMaterialArray);
	}

	/// <summary>
	/// Short name, or "Normal" when it is null or empty; the long name is not consulted here.
	/// </summary>
	public string GetNameKurz()
	{
		if (!string.IsNullOrEmpty(m_XmlNameKurz.Value))
		{
			return m_XmlNameKurz.Value;
		}
		else
		{
			return NAME_NORMAL;
		}
	}

	/// <summary>
	/// Prefers the long name, then the short name, then "Normal"; e.g. an empty long name and a
	/// short name "B" give "B".
	/// </summary>
	public string GetVariantenBezeichnung()
	{
		if (!string.IsNullOrEmpty(m_XmlNameLang.Value))
		{
			return m_XmlNameLang.Value;
		}

		if (!string.IsNullOrEmpty(m_XmlNameKurz.Value))
		{
			return m_XmlNameKurz.Value;
		}

		return NAME_NORMAL;
	}
}
