/*
 * One index entry, stored as element "IT" with a name under "N" and a date under "D". Both values
 * are registered for load and save alike.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.IndexDatenbank
{
	public class XmlElementIndexDBItem : XmlElementComplexData
	{
		/// <summary>
		/// The static readonly names are set before any instance exists, so using them here works
		/// even though they are declared below.
		/// </summary>
		public XmlElementDataValueDatum m_XmlDokDatum = new XmlElementDataValueDatum(XMLName_DBItem_DokDatum);
		public XmlElementDataValueString m_XmlDokName = new XmlElementDataValueString(XMLName_DBItem_DokName);
		public static readonly string XMLName_DBItem_DokName = "N";
		public static readonly string XMLName_DBItem_DokDatum = "D";

		public XmlElementIndexDBItem() 
			: base("IT")
		{
			// in UpdateComponentsForLoadOrSave belegen
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlDokDatum);
			AddXmlElement(m_XmlDokName);
		}
	}
}
