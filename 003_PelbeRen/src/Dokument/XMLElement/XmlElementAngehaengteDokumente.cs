using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.XMLElement
{
	/// <summary>
	/// Documents attached to a project, maintenance or object (also built in memory for internal
	/// mails and appointments). Each name is "&lt;file name&gt;.&lt;document type&gt;", e.g.
	/// "Angebot 4711.ANG"; the type picks the viewer and the download command.
	/// Layout: &lt;ADA&gt;&lt;IT&gt;&lt;N&gt;name&lt;/N&gt;&lt;/IT&gt;...&lt;/ADA&gt;.
	/// </summary>
	public class XmlElementAngehaengteDokumente : XmlElementValueList_ComplexData<XmlElementAngehaengtesDokumentItem>
	{
		public XmlElementAngehaengteDokumente()
			: base(XmlElementAngehaengtesDokumentItem.XMLName_AngehaengteDokumente, XmlElementAngehaengtesDokumentItem.XMLName_AngehaengtesDokumentItem)
		{
		}

		/// <summary>
		/// The names as a plain string list, the form the documents page takes; the items are
		/// not changed.
		/// </summary>
		public XmlElementValueList_String GetAsValueListString()
		{
			XmlElementValueList_String Result = new XmlElementValueList_String("", XmlElementAngehaengtesDokumentItem.XMLName_AngehaengtesDokumentItem);
			List<string> Namen = Result.GetList();
			foreach (XmlElementAngehaengtesDokumentItem Item in GetList())
			{
				Namen.Add(Item.m_XmlName.Value);
			}
			return Result;
		}
	}

	/// <summary>
	/// One attached document, given by its name only.
	/// </summary>
	public class XmlElementAngehaengtesDokumentItem : XmlElementComplexData
	{
		public static readonly string XMLName_AngehaengteDokumente = "ADA";
		public static readonly string XMLName_AngehaengtesDokumentItem = "IT";
		public static readonly string XMLName_AngehaengtesDokumentItem_Name = "N";

		public XmlElementDataValueString m_XmlName = new XmlElementDataValueString(XMLName_AngehaengtesDokumentItem_Name);

		public XmlElementAngehaengtesDokumentItem()
			: base(XMLName_AngehaengtesDokumentItem)
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlName);
		}
	}
}
