using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.IndexDatenbank
{
	/// <summary>
	/// One entry of an index database: the document's file name without extension (the key) and
	/// the write time of the file when the entry was made, so that a changed file is indexed
	/// again. Subclasses add the indexed values in UpdateComponentsForLoadOrSave_IndexDBItem.
	/// </summary>
	public abstract class CIndexDatenbankItemBase : XmlElementComplexData
	{
		public static readonly string XMLName_IndexDBItem = "IT";
		public static readonly string XMLName_IndexDBItem_Name = "N";
		public static readonly string XMLName_IndexDBItem_DateiZeit = "Z";

		public XmlElementDataValueString m_XmlName = new XmlElementDataValueString(XMLName_IndexDBItem_Name);
		public XmlElementDataValueZeitstempel m_XmlDateiZeit = new XmlElementDataValueZeitstempel(XMLName_IndexDBItem_DateiZeit);

		public CIndexDatenbankItemBase()
			: base(XMLName_IndexDBItem)
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlName);
			AddXmlElement(m_XmlDateiZeit);
			UpdateComponentsForLoadOrSave_IndexDBItem(bSave, Version);
		}

		protected abstract void UpdateComponentsForLoadOrSave_IndexDBItem(bool bSave, int Version);

		/// <summary>
		/// True when the entry was made from a file with this write time (whole seconds, as
		/// stored).
		/// </summary>
		public bool IstAktuell(DateTime DateiZeit)
		{
			return m_XmlDateiZeit.Value.Ticks == DateiZeit.Ticks - DateiZeit.Ticks % TimeSpan.TicksPerSecond;
		}
	}
}
