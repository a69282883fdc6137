using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.XMLElement
{
	/// <summary>
	/// One paragraph of a document: its type code (e.g. 101 title, 102 position, 330 higher
	/// level), its text, whether it belongs to the header, an optional picture (base64) and, for
	/// positions, the position data. Bold, right-aligned and end-sum are marked per paragraph.
	/// The paragraphs sit directly inside the Absaetze element, one element per paragraph.
	/// </summary>
	public class XmlElementAbsatzItem : XmlElementComplexData
	{
		public static readonly string XMLName_ABSATZ = "A";
		public static readonly string XMLName_ABSATZ_TYP = "T";
		public static readonly string XMLName_ABSATZ_TEXT = "TX";
		public static readonly string XMLName_ABSATZ_KOPF = "K";
		public static readonly string XMLName_ABSATZ_FETT = "F";
		public static readonly string XMLName_ABSATZ_RECHTSBUENDIG = "R";
		public static readonly string XMLName_ABSATZ_ENDSUMME = "ES";

		public XmlElementDataValueInteger m_XmlTyp = new XmlElementDataValueInteger(XMLName_ABSATZ_TYP, 0);
		public XmlElementDataValueString m_XmlText = new XmlElementDataValueString(XMLName_ABSATZ_TEXT);
		public XmlElementDataValueBoolean m_XmlKopf = new XmlElementDataValueBoolean(XMLName_ABSATZ_KOPF, false);
		public XmlElementDataValueString m_XmlGrafik = new XmlElementDataValueString(XmlElementPosition.XMLName_GRAFIK);
		public XmlElementDataValueBoolean m_XmlFett = new XmlElementDataValueBoolean(XMLName_ABSATZ_FETT, false);
		public XmlElementDataValueBoolean m_XmlRechtsbuendig = new XmlElementDataValueBoolean(XMLName_ABSATZ_RECHTSBUENDIG, false);
		public XmlElementDataValueBoolean m_XmlEndSumme = new XmlElementDataValueBoolean(XMLName_ABSATZ_ENDSUMME, false);
		public XmlElementPosition m_XmlPosition = new XmlElementPosition();

		public XmlElementAbsatzItem()
			: base(XMLName_ABSATZ)
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlTyp);
			AddXmlElement(m_XmlText);
			AddXmlElement(m_XmlKopf);
			AddXmlElement(m_XmlGrafik);
			AddXmlElement(m_XmlFett);
			AddXmlElement(m_XmlRechtsbuendig);
			AddXmlElement(m_XmlEndSumme);
			AddXmlElement(m_XmlPosition);
		}

		/// <summary>
		/// End sums (net, tax, gross ...) carry prices, so the position view hides them when
		/// prices may not be shown.
		/// </summary>
		public bool IstEndSummenAbsatz()
		{
			return m_XmlEndSumme.Value;
		}

		public bool ShowAbsatzFett()
		{
			return m_XmlFett.Value;
		}

		public bool ShowAbsatzRechtsbuendig()
		{
			return m_XmlRechtsbuendig.Value;
		}
	}
}
