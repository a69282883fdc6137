using PelbeRen.Kunden.XMLElement;
using PelbeRen.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.XMLElement
{
	/// <summary>
	/// Data of one document as the server sends it (XamFileDok reply: &lt;MFResult&gt;&lt;DOK&gt;...)
	/// and as it is stored in the local document file: paragraphs, customers, notes, other files
	/// and text modules. The subclasses of the special document types add their own parts under
	/// the same element name.
	/// </summary>
	public class XmlElementDokumentDoc : XmlElementComplexData
	{
		public static readonly string XMLName_Dokument = "DOK";

		public XmlElementAbsaetze m_XmlAbsaetze = new XmlElementAbsaetze();
		public XmlElementValueList_ComplexData<XmlElementKunde> m_XmlKunden
			= new XmlElementValueList_ComplexData<XmlElementKunde>(XmlElementKunde.XMLNAME_KUNDENARRAY, XmlElementKunde.XMLNAME_KNDITEM);
		public XmlElementNotizen m_XmlNotizen = new XmlElementNotizen();
		public XmlElementSonstigeDateien m_XmlSonstigeDateien = new XmlElementSonstigeDateien();
		public XmlElementTextbausteine m_XmlTextbausteine = new XmlElementTextbausteine();

		public XmlElementDokumentDoc()
			: base(XMLName_Dokument)
		{
		}

		/// <summary>
		/// Subclasses call this first and then add their own parts.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlAbsaetze);
			AddXmlElement(m_XmlKunden);
			AddXmlElement(m_XmlNotizen);
			AddXmlElement(m_XmlSonstigeDateien);
			AddXmlElement(m_XmlTextbausteine);
		}

		public bool HabeNotizen()
		{
			return m_XmlNotizen.GetList().Count > 0;
		}

		public bool HabeSonstigeDateien()
		{
			return m_XmlSonstigeDateien.GetList().Count > 0;
		}

		/// <summary>
		/// The date found in the header paragraphs; 0.0.0 when there is none.
		/// </summary>
		public T_Datum GetDokDatum()
		{
			return m_XmlAbsaetze.GetDokDatum();
		}
	}

	/// <summary>
	/// Document data that also lists contact persons (projects, maintenances, objects).
	/// </summary>
	public class XmlElementDokumentDocMitAP : XmlElementDokumentDoc
	{
		public XmlElementValueList_ComplexData<XmlElementAnsprechpartner> m_XmlAPArray
			= new XmlElementValueList_ComplexData<XmlElementAnsprechpartner>(XmlElementAnsprechpartner.XMLNAME_AP_ITEM, "");

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			base.UpdateComponentsForLoadOrSave(bSave, Version);
			AddXmlElement(m_XmlAPArray);
		}
	}

	/// <summary>
	/// Contact (KNT): object data and variables of the contact.
	/// </summary>
	public class XmlElementDokumentDoc_Knt : XmlElementDokumentDoc
	{
		public XmlElementKontaktObjektdaten m_XmlKontaktObjektdaten = new XmlElementKontaktObjektdaten();
		public XmlElementKontaktVariablen m_XmlKontaktVariablen = new XmlElementKontaktVariablen();

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			base.UpdateComponentsForLoadOrSave(bSave, Version);
			AddXmlElement(m_XmlKontaktObjektdaten);
			AddXmlElement(m_XmlKontaktVariablen);
		}
	}

	/// <summary>
	/// Project (PRJ): building site, attached documents and the calculation figures.
	/// </summary>
	public class XmlElementDokumentDoc_PRJ : XmlElementDokumentDocMitAP
	{
		public XmlElementBaustellenDaten m_XmlBaustellenDaten = new XmlElementBaustellenDaten();
		public XmlElementAngehaengteDokumente m_XmlAngehaengteDokumente = new XmlElementAngehaengteDokumente();
		public XmlElementPrjKalkDaten m_XmlPrjKalkDaten = new XmlElementPrjKalkDaten();

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			base.UpdateComponentsForLoadOrSave(bSave, Version);
			AddXmlElement(m_XmlBaustellenDaten);
			AddXmlElement(m_XmlAngehaengteDokumente);
			AddXmlElement(m_XmlPrjKalkDaten);
		}
	}

	/// <summary>
	/// Maintenance (MFW): building site, attached documents, variables and the planned and
	/// past maintenance dates.
	/// </summary>
	public class XmlElementDokumentDoc_MFW : XmlElementDokumentDocMitAP
	{
		public XmlElementBaustellenDaten m_XmlBaustellenDaten = new XmlElementBaustellenDaten();
		public XmlElementAngehaengteDokumente m_XmlAngehaengteDokumente = new XmlElementAngehaengteDokumente();
		public XmlElementKontaktVariablen m_XmlVariablen = new XmlElementKontaktVariablen();
		public XmlElementWartungTerminDaten m_XmlPlanungsdaten = new XmlElementWartungTerminDaten(XmlElementWartungTerminDatenItem.XMLName_Wartung_Planungsdaten);
		public XmlElementWartungTerminDaten m_XmlTerminDaten = new XmlElementWartungTerminDaten(XmlElementWartungTerminDatenItem.XMLName_Wartung_Termindaten);

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			base.UpdateComponentsForLoadOrSave(bSave, Version);
			AddXmlElement(m_XmlBaustellenDaten);
			AddXmlElement(m_XmlAngehaengteDokumente);
			AddXmlElement(m_XmlVariablen);
			AddXmlElement(m_XmlPlanungsdaten);
			AddXmlElement(m_XmlTerminDaten);
		}
	}

	/// <summary>
	/// Object (MFO): object address, attached documents and variables.
	/// </summary>
	public class XmlElementDokumentDoc_MFO : XmlElementDokumentDocMitAP
	{
		public XmlElementObjektdaten m_XmlObjektdaten = new XmlElementObjektdaten();
		public XmlElementAngehaengteDokumente m_XmlAngehaengteDokumente = new XmlElementAngehaengteDokumente();
		public XmlElementKontaktVariablen m_XmlVariablen = new XmlElementKontaktVariablen();

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			base.UpdateComponentsForLoadOrSave(bSave, Version);
			AddXmlElement(m_XmlObjektdaten);
			AddXmlElement(m_XmlAngehaengteDokumente);
			AddXmlElement(m_XmlVariablen);
		}
	}

	/// <summary>
	/// Repair (REP): only the ID of its building site (-1 = none); the site itself is looked up
	/// in the site master data.
	/// </summary>
	public class XmlElementDokumentDoc_REP : XmlElementDokumentDoc
	{
		public static readonly string XMLName_Dokument_BaustellenID = "BSTID";

		public XmlElementDataValueInteger m_XmlBaustellenID = new XmlElementDataValueInteger(XMLName_Dokument_BaustellenID, -1);

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			base.UpdateComponentsForLoadOrSave(bSave, Version);
			AddXmlElement(m_XmlBaustellenID);
		}
	}
}
