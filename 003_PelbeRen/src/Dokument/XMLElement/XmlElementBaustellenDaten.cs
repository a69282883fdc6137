using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.XMLElement
{
	/// <summary>
	/// Building-site data carried inside a project or maintenance document: the site ID (-1 when
	/// the document has no site), the state as display text, the date work started, the planned
	/// build time in hours, remark, cost centre and the three addresses. The names of ID, cost
	/// centre, remark and addresses are those of the site master data (XmlElementBaustellenItem).
	/// </summary>
	public class XmlElementBaustellenDaten : XmlElementComplexData
	{
		public static readonly string XMLName_BaustellenDaten = "BST";
		public static readonly string XMLName_BaustellenDaten_Datum = "D";
		public static readonly string XMLName_BaustellenDaten_BauZeit = "BZ";

		public XmlElementDataValueInteger m_XmlID = new XmlElementDataValueInteger(XmlElementBaustellenItem.XMLNAME_ID, -1);
		public XmlElementDataValueString m_XmlZustand = new XmlElementDataValueString(XmlElementBaustellenItem.XMLNAME_BAUSTELLEZUSTAND);
		public XmlElementDataValueDatum m_XmlDatum = new XmlElementDataValueDatum(XMLName_BaustellenDaten_Datum);
		public XmlElementDataValueDouble m_XmlBauZeit = new XmlElementDataValueDouble(XMLName_BaustellenDaten_BauZeit, -1, 0);
		public XmlElementDataValueString m_XmlAnmerkung = new XmlElementDataValueString(XmlElementBaustellenItem.XMLName_Anmerkung);
		public XmlElementDataValueInteger m_XmlKostenstelle = new XmlElementDataValueInteger(XmlElementBaustellenItem.XMLNAME_KstStelle, 0);

		public XmlElementBstAnschrift m_XmlAnschrift_Bau = new XmlElementBstAnschrift(XmlElementBaustellenItem.XMLName_Anschrift_Bau);
		public XmlElementBstAnschrift m_XmlAnschrift_Architekt = new XmlElementBstAnschrift(XmlElementBaustellenItem.XMLName_Anschrift_Architekt);
		public XmlElementBstAnschrift m_XmlAnschrift_AufGeber = new XmlElementBstAnschrift(XmlElementBaustellenItem.XMLName_Anschrift_AufGeber);

		public XmlElementBaustellenDaten()
			: base(XMLName_BaustellenDaten)
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlID);
			AddXmlElement(m_XmlZustand);
			AddXmlElement(m_XmlDatum);
			AddXmlElement(m_XmlBauZeit);
			AddXmlElement(m_XmlAnmerkung);
			AddXmlElement(m_XmlKostenstelle);

			AddXmlElement(m_XmlAnschrift_Bau);
			AddXmlElement(m_XmlAnschrift_Architekt);
			AddXmlElement(m_XmlAnschrift_AufGeber);
		}
	}
}
