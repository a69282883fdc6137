/*
 * Defines one material record as an XML element of tagged child values, plus a document type that
 * holds a list of these records. The element registers its value fields as children, builds its
 * display name from the two Kurztext values, sorts by m_ListItem and matches search terms against
 * four text fields. XmlElementMaterialDoc passes the array and item tag names to the generic
 * Stammdaten document, which ties its items to the XMLNAME_MATITEM name this element is built
 * with.
 */
using PelbeRen.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System.Text;

namespace PelbeRen.Material.XMLElement
{
	public class XmlElementMaterial : XmlElementStammdaten
	{
		/// <summary>
		/// Short tag names for the XML output; the array and item tags are also used by
		/// XmlElementMaterialDoc, so changing them changes both the element and the document
		/// format.
		/// </summary>
		public static readonly string XMLNAME_MATERIALARRAY = "MA";
		public static readonly string XMLNAME_MATITEM = "IT";
		public static readonly string XMLNAME_MAT_WAEHRUNG = "C";
		public static readonly string XMLNAME_MAT_ART_NR = "AN";
		public static readonly string XMLNAME_MATM_CODE = "MC";
		public static readonly string XMLNAME_MATKTEXT1 = "K1";
		public static readonly string XMLNAME_MATKTEXT2 = "K2";
		public static readonly string XMLNAME_MAT_MASS_EINH = "ME";
		public static readonly string XMLNAME_MAT_NETTO = "PN";
		public static readonly string XMLNAME_MAT_BRUTTO = "PB";
		public static readonly string XMLNAME_MATEVP = "PE";
		public static readonly string XMLNAME_MAT_STRECKE = "PS";
		public static readonly string XMLNAME_MAT_ANFRAGE = "PA";
		public static readonly string XMLNAME_MAT_PREINH = "E";
		public static readonly string XMLNAME_BIT_ARRAY = "BA";

		public XmlElementDataValueString m_XmlWaehrung = new XmlElementDataValueString(XMLNAME_MAT_WAEHRUNG);
		public XmlElementDataValueString m_XmlBitArray = new XmlElementDataValueString(XMLNAME_BIT_ARRAY);
		public XmlElementDataValueString m_XmlArtikelnummer = new XmlElementDataValueString(XMLNAME_MAT_ART_NR);
		public XmlElementDataValueString m_XmlMatchcode = new XmlElementDataValueString(XMLNAME_MATM_CODE);
		public XmlElementDataValueString m_XmlKurztext1 = new XmlElementDataValueString(XMLNAME_MATKTEXT1);
		public XmlElementDataValueString m_XmlKurztext2 = new XmlElementDataValueString(XMLNAME_MATKTEXT2);
		public XmlElementDataValueString m_XmlMasseinheit = new XmlElementDataValueString(XMLNAME_MAT_MASS_EINH);
		/// <summary>
		/// All five double values are built with the same extra arguments, -1 and 0.0.
		/// </summary>
		public XmlElementDataValueDouble m_XmlNetto = new XmlElementDataValueDouble(XMLNAME_MAT_NETTO, -1, 0.0);
		public XmlElementDataValueDouble m_XmlBrutto = new XmlElementDataValueDouble(XMLNAME_MAT_BRUTTO, -1, 0.0);
		public XmlElementDataValueDouble m_XmlEVP = new XmlElementDataValueDouble(XMLNAME_MATEVP, -1, 0.0);
		public XmlElementDataValueDouble m_XmlStrecke = new XmlElementDataValueDouble(XMLNAME_MAT_STRECKE, -1, 0.0);
		public XmlElementDataValueDouble m_XmlAnfrage = new XmlElementDataValueDouble(XMLNAME_MAT_ANFRAGE, -1, 0.0);
		public XmlElementDataValueInteger m_XmlPreiseinheit = new XmlElementDataValueInteger(XMLNAME_MAT_PREINH, 0);

		public XmlElementMaterial() : base(XMLNAME_MATITEM)
		{ }

		/// <summary>
		/// Registers all thirteen value fields as children in a fixed order; bSave and Version are
		/// ignored, so loading and saving use the same set for every version.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlWaehrung);
			AddXmlElement(m_XmlBitArray);
			AddXmlElement(m_XmlArtikelnummer);
			AddXmlElement(m_XmlMatchcode);
			AddXmlElement(m_XmlKurztext1);
			AddXmlElement(m_XmlKurztext2);
			AddXmlElement(m_XmlMasseinheit);
			AddXmlElement(m_XmlNetto);
			AddXmlElement(m_XmlBrutto);
			AddXmlElement(m_XmlEVP);
			AddXmlElement(m_XmlStrecke);
			AddXmlElement(m_XmlAnfrage);
			AddXmlElement(m_XmlPreiseinheit);
		}

		/// <summary>
		/// Joins Kurztext1 and Kurztext2 through CCommon.AppendText with a space as the separator
		/// argument; the other fields take no part in the name.
		/// </summary>
		public override string GetName()
		{
			StringBuilder Text = new StringBuilder();
			CCommon.AppendText(Text, m_XmlKurztext1.Value, " ");
			CCommon.AppendText(Text, m_XmlKurztext2.Value, " ");
			return Text.ToString();
		}

		/// <summary>
		/// The cast throws InvalidCastException if _rhs is not an XmlElementMaterial, and a null
		/// _rhs throws when m_ListItem is read; the order comes from CCompare.CompareNoCase on
		/// m_ListItem.
		/// </summary>
		public override int Compare(ICompareItem _rhs)
		{
			return CCompare.CompareNoCase(m_ListItem, ((XmlElementMaterial)_rhs).m_ListItem);
		}

		/// <summary>
		/// Adds nothing to Array, so a material contributes no entries to the Strukturbaum
		/// assignment.
		/// </summary>
		public override void GetStrukturbaumZuordnung(System.Collections.Generic.List<string> Array)
		{
			//	nichts tun
		}

		/// <summary>
		/// Checks Artikelnummer, Matchcode, Kurztext1 and Kurztext2 in that order and returns at
		/// the first hit; currency, unit and price fields are never searched.
		/// </summary>
		public override bool Match(string Suchbegriff)
		{
			if (CCommon.Contains(m_XmlArtikelnummer.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlMatchcode.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlKurztext1.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlKurztext2.Value, Suchbegriff))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hands the base class the value stored under the "BA" tag.
		/// </summary>
		protected override XmlElementDataValueString GetBitArrayText()
		{
			return m_XmlBitArray;
		}
	}

	class XmlElementMaterialDoc : XmlElementStammdatenBaseDoc<XmlElementMaterial>
	{
		/// <summary>
		/// Binds the document to the "MFMaterial" name and the "MA" array and "IT" item tags.
		/// </summary>
		public XmlElementMaterialDoc() : base("MFMaterial", XmlElementMaterial.XMLNAME_MATERIALARRAY, XmlElementMaterial.XMLNAME_MATITEM) { }
	}
}
