/*
 * Holds a document's notes as a list NA of items IT, each with a date D and a text N.
 * XmlElementDokumentDoc carries this list, and its HabeNotizen tests whether the list has any
 * entry.
 */
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.XMLElement
{
	/// <summary>
	/// Notes of a document: &lt;NA&gt;&lt;IT&gt;&lt;D&gt;date&lt;/D&gt;&lt;N&gt;text&lt;/N&gt;&lt;/IT&gt;...&lt;/NA&gt;.
	/// </summary>
	public class XmlElementNotizen : XmlElementValueList_ComplexData<XmlElementNotizItem>
	{
		public XmlElementNotizen()
			: base(XmlElementNotizItem.XMLName_Notizen, XmlElementNotizItem.XMLName_NotizItem)
		{
		}
	}

	/// <summary>
	/// One note: the date it was written and its text.
	/// </summary>
	public class XmlElementNotizItem : XmlElementComplexData
	{
		/// <summary>
		/// The list name NA and the item name IT are kept on the item class, and the list
		/// constructor reads them from here.
		/// </summary>
		public static readonly string XMLName_Notizen = "NA";
		public static readonly string XMLName_NotizItem = "IT";
		public static readonly string XMLName_NotizItem_Datum = "D";
		public static readonly string XMLName_NotizItem_Notiz = "N";

		public XmlElementDataValueDatum m_XmlDatum = new XmlElementDataValueDatum(XMLName_NotizItem_Datum);
		public XmlElementDataValueString m_XmlNotiz = new XmlElementDataValueString(XMLName_NotizItem_Notiz);

		public XmlElementNotizItem()
			: base(XMLName_NotizItem)
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlDatum);
			AddXmlElement(m_XmlNotiz);
		}
	}
}
