/*
 * Describes the parts that contact, object and maintenance documents add to their document data:
 * the contact's object data under KOD, free variables in a list under KVA, and an object address
 * under OD. Each class passes its element name to the base constructor and registers its child
 * values in UpdateComponentsForLoadOrSave. The variable list takes its list and item names from
 * XmlElementKontaktVariable. XmlElementDokumentDoc_Knt carries object data and variables, the
 * maintenance and object documents carry variables, and only the object document carries the
 * address.
 */
using PelbeRen.Kunden.XMLElement;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.XMLElement
{
	/// <summary>
	/// Object data of a contact: rating in percent, order value in euro, object size and the
	/// contact type as text.
	/// </summary>
	public class XmlElementKontaktObjektdaten : XmlElementComplexData
	{
		/// <summary>
		/// These short tags are the names used in the stored document file and in the server's
		/// reply, so renaming one stops existing data from matching.
		/// </summary>
		public static readonly string XMLName_KontaktObjektdaten = "KOD";
		public static readonly string XMLName_KontaktObjektdaten_AuftrWert = "AW";
		public static readonly string XMLName_KontaktObjektdaten_Bewertung = "BW";
		public static readonly string XMLName_KontaktObjektdaten_Groesse = "GR";
		public static readonly string XMLName_KontaktObjektdaten_KntTyp = "KT";

		public XmlElementDataValueDouble m_XmlAuftrWert = new XmlElementDataValueDouble(XMLName_KontaktObjektdaten_AuftrWert, -1, 0);
		public XmlElementDataValueInteger m_XmlBewertung = new XmlElementDataValueInteger(XMLName_KontaktObjektdaten_Bewertung, 0);
		public XmlElementDataValueDouble m_XmlGroesse = new XmlElementDataValueDouble(XMLName_KontaktObjektdaten_Groesse, -1, 0);
		public XmlElementDataValueString m_XmlKntTyp = new XmlElementDataValueString(XMLName_KontaktObjektdaten_KntTyp);

		public XmlElementKontaktObjektdaten()
			: base(XMLName_KontaktObjektdaten)
		{
		}

		/// <summary>
		/// The same method runs for loading and saving, as its bSave parameter shows, so this one
		/// list of AddXmlElement calls defines the children of KOD both ways.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlAuftrWert);
			AddXmlElement(m_XmlBewertung);
			AddXmlElement(m_XmlGroesse);
			AddXmlElement(m_XmlKntTyp);
		}
	}

	/// <summary>
	/// One free variable of a contact, object or maintenance: name, value and the register (tab
	/// group) it is shown under.
	/// </summary>
	public class XmlElementKontaktVariable : XmlElementComplexData
	{
		/// <summary>
		/// KVA names the whole list and IT each entry, and XmlElementKontaktVariablen reads both
		/// from here. IT is also the item name of notes and attached documents, so an entry is told
		/// apart only by the list element around it.
		/// </summary>
		public static readonly string XMLName_KontaktVariablen = "KVA";
		public static readonly string XMLName_KontaktVariable = "IT";
		public static readonly string XMLName_KontaktVariable_Name = "N";
		public static readonly string XMLName_KontaktVariable_Register = "R";
		public static readonly string XMLName_KontaktVariable_Value = "V";

		public XmlElementDataValueString m_XmlName = new XmlElementDataValueString(XMLName_KontaktVariable_Name);
		public XmlElementDataValueString m_XmlRegister = new XmlElementDataValueString(XMLName_KontaktVariable_Register);
		public XmlElementDataValueString m_XmlValue = new XmlElementDataValueString(XMLName_KontaktVariable_Value);

		public XmlElementKontaktVariable()
			: base(XMLName_KontaktVariable)
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlName);
			AddXmlElement(m_XmlRegister);
			AddXmlElement(m_XmlValue);
		}
	}

	/// <summary>
	/// List of variables: &lt;KVA&gt;&lt;IT&gt;...&lt;/IT&gt;...&lt;/KVA&gt;.
	/// </summary>
	public class XmlElementKontaktVariablen : XmlElementValueList_ComplexData<XmlElementKontaktVariable>
	{
		public XmlElementKontaktVariablen()
			: base(XmlElementKontaktVariable.XMLName_KontaktVariablen, XmlElementKontaktVariable.XMLName_KontaktVariable)
		{
		}
	}

	/// <summary>
	/// Address of an object (street, postcode, town, country); the names are those of the
	/// customer address (XmlElementKunde).
	/// </summary>
	public class XmlElementObjektdaten : XmlElementComplexData
	{
		/// <summary>
		/// OD wraps the address. Its four child tags come from XmlElementKunde, so an object
		/// address uses the same tags as a customer address, and a change there changes them here
		/// too.
		/// </summary>
		public static readonly string XMLName_Objektdaten = "OD";

		public XmlElementDataValueString m_XmlAdresse_Strasse = new XmlElementDataValueString(XmlElementKunde.XMLNAME_KND_STR);
		public XmlElementDataValueString m_XmlAdresse_Plz = new XmlElementDataValueString(XmlElementKunde.XMLNAME_KND_PLZ);
		public XmlElementDataValueString m_XmlAdresse_Ort = new XmlElementDataValueString(XmlElementKunde.XMLNAME_KND_ORT);
		public XmlElementDataValueString m_XmlAdresse_Land = new XmlElementDataValueString(XmlElementKunde.XMLNAME_KND_LAND);

		public XmlElementObjektdaten()
			: base(XMLName_Objektdaten)
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlAdresse_Strasse);
			AddXmlElement(m_XmlAdresse_Plz);
			AddXmlElement(m_XmlAdresse_Ort);
			AddXmlElement(m_XmlAdresse_Land);
		}
	}
}
