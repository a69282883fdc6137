using ObbeNex.XMLHelper;

namespace PelbeRen.BstPlaner.XMLElement
{
	/// <summary>
	/// The mobile-order part of a planner item ("MF Auftrag mobil"): the site of the order (MAB),
	/// the order type (MAT), the GUID (MASG) and the name (MASN) of the source record. The values are
	/// stored flat on the planner item (XmlElementBstPlaner adds them itself); an item is a mobile
	/// order when it carries a source GUID.
	/// </summary>
	public class XmlElementBstPlaner_MobilerAuftrag
	{
		public XmlElementDataValueInteger m_XmlBstID = new XmlElementDataValueInteger(XmlElementBstPlaner.XMLNAME_MOBILERAUFTRAG_BSTID, -1);
		public XmlElementDataValueInteger m_XmlAuftragTyp = new XmlElementDataValueInteger(XmlElementBstPlaner.XMLNAME_MOBILERAUFTRAG_AUFTRAGTYP);
		public XmlElementDataValueString m_XmlSrcGuid = new XmlElementDataValueString(XmlElementBstPlaner.XMLNAME_MOBILERAUFTRAG_SRCGUID);
		public XmlElementDataValueString m_XmlSrcName = new XmlElementDataValueString(XmlElementBstPlaner.XMLNAME_MOBILERAUFTRAG_SRCNAME);

		public bool m_IstMobilerAuftrag
		{
			get { return !string.IsNullOrEmpty(m_XmlSrcGuid.Value); }
		}
	}
}
