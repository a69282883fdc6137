/*
 * Describes one pending appointment change for the server: an optional old and new version of the
 * appointment, each with a flag telling whether it is present, a flag to ignore errors during the
 * update, and the error and warning texts the server sent back. The array type collects these
 * items in a list under the same element name. WarBereitsFehlerBeimUpload lets callers see whether
 * an earlier upload of this item already got an error or a warning.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.XMLElement
{
	public class XmlElementTerminUpdateAtServerItem : XmlElementComplexData
	{
		public XmlElementTerminUpdateAtServerItem() : base(XMLNAME_UPDITEM)
		{
		}

		public const string XMLNAME_UPDITEM = "UpdItem";
		public const string XMLNAME_UPDITEM_IGNOREERROR = "NOERR";
		public const string XMLNAME_UPDITEM_HASOLD = "HO";
		public const string XMLNAME_UPDITEM_OLD = "O";
		public const string XMLNAME_UPDITEM_HASNEW = "HN";
		public const string XMLNAME_UPDITEM_NEW = "N";
		public const string XMLNAME_UPDITEM_UPDATEFEHLER = "UpdErr";
		public const string XMLNAME_UPDITEM_UPDATEWARNUNG = "UpdWarning";

		public XmlElementDataValueBoolean m_XmlIgnoriereFehlerBeiUpdate = new XmlElementDataValueBoolean(XMLNAME_UPDITEM_IGNOREERROR, false);

		/// <summary>
		/// The presence flags tell whether the old or new appointment data carries meaning, since
		/// both appointment elements always exist.
		/// </summary>
		public XmlElementDataValueBoolean m_XmlHasOldData = new XmlElementDataValueBoolean(XMLNAME_UPDITEM_HASOLD, false);
		public XmlElementTermin m_XmlOldData = new XmlElementTermin(XMLNAME_UPDITEM_OLD);

		public XmlElementDataValueBoolean m_XmlHasNewData = new XmlElementDataValueBoolean(XMLNAME_UPDITEM_HASNEW, false);
		public XmlElementTermin m_XmlNewData = new XmlElementTermin(XMLNAME_UPDITEM_NEW);

		public XmlElementDataValueString m_XmlFehlermeldungSyncServer = new XmlElementDataValueString(XMLNAME_UPDITEM_UPDATEFEHLER);
		public XmlElementDataValueString m_XmlWarnungSyncServer = new XmlElementDataValueString(XMLNAME_UPDITEM_UPDATEWARNUNG);

		/// <summary>
		/// Child elements are registered in one fixed order for both loading and saving.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlIgnoriereFehlerBeiUpdate);
			AddXmlElement(m_XmlHasOldData);
			AddXmlElement(m_XmlOldData);
			AddXmlElement(m_XmlHasNewData);
			AddXmlElement(m_XmlNewData);
			AddXmlElement(m_XmlFehlermeldungSyncServer);
			AddXmlElement(m_XmlWarnungSyncServer);
		}
		/// <summary>
		/// True when either the server error or the server warning text is non-empty; a warning
		/// alone also counts.
		/// </summary>
		internal bool WarBereitsFehlerBeimUpload()
		{
			if (!string.IsNullOrEmpty(m_XmlFehlermeldungSyncServer.Value)) return true;
			if (!string.IsNullOrEmpty(m_XmlWarnungSyncServer.Value)) return true;
			return false;
		}
	}
	/// <summary>
	/// List of update items, each stored under the update item element name.
	/// </summary>
	public class XmlElementTerminUpdateAtServerItemArray : XmlElementValueList_ComplexData<XmlElementTerminUpdateAtServerItem>
	{
		public XmlElementTerminUpdateAtServerItemArray() : base(XmlElementTerminUpdateAtServerItem.XMLNAME_UPDITEM, "")
		{
		}
	}
}
