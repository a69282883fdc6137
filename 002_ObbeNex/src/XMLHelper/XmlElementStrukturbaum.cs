namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// Category tree of a master-data file, stored flat: each item names its parent by 1-based
	/// index into the list (0 = top level). CStrukturbaum.AddStrukturbaumAlsListe rebuilds the paths.
	/// </summary>
	public class XmlElementStrukturbaum : XmlElementValueList_ComplexData<XmlElementStrukturbaumItem>
	{
		public XmlElementStrukturbaum()
			: base("SB", "")
		{
		}
	}

	/// <summary>
	/// One category: its name and the 1-based index of its parent.
	/// </summary>
	public class XmlElementStrukturbaumItem : XmlElementComplexData
	{
		public XmlElementDataValueString m_XmlBezeichnung = new XmlElementDataValueString("B");
		public XmlElementDataValueInteger m_XmlParentIndex = new XmlElementDataValueInteger("P", 0);

		public XmlElementStrukturbaumItem()
			: base("IT")
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlBezeichnung);
			AddXmlElement(m_XmlParentIndex);
		}
	}
}
