/*
 * Shows a customer's contacts. The static BuildFrameContent adds one untitled section per contact
 * with name, function, three phone numbers, fax and email. This page uses it for its own content,
 * and the customer tabs use it for their contacts section.
 */
using PelbeRen.Kunden.XMLElement;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

namespace PelbeRen.Kunden.Pages
{
	class PageShowAnsprechpartner : CContentView
	{
		XmlElementValueList_ComplexData<XmlElementAnsprechpartner> m_Content;

		public PageShowAnsprechpartner(XmlElementValueList_ComplexData<XmlElementAnsprechpartner> _Content)
		{
			m_Content = _Content;
		}

		public static void BuildFrameContent(PageBaseWithProgress Parent, List<CFrameContent> content, XmlElementValueList_ComplexData<XmlElementAnsprechpartner> APContent)
		{
			// An empty contact list adds no section.
			foreach (XmlElementAnsprechpartner AP in APContent.GetList())
			{
				content.Add(new CFrameContent_ActionList(Parent, new CFrameContent_ActionListItem[]
				{
					new CFrameContent_ActionListItem("", AP.m_XmlName.Value, null, false),
					new CFrameContent_ActionListItem("", AP.m_XmlFunktion.Value, null, false),
					new CFrameContent_ActionListItem_Tel(Parent, "Tel", AP.m_XmlTel.Value),
					new CFrameContent_ActionListItem_Tel(Parent, "TelMobil", AP.m_XmlTelMobil.Value),
					new CFrameContent_ActionListItem_Tel(Parent, "TelPriv", AP.m_XmlTelPriv.Value),
					new CFrameContent_ActionListItem_Fax(AP.m_XmlFax.Value),
					new CFrameContent_ActionListItem_EMail(Parent, "EMail", AP.m_XmlEMail.Value),
				}, ""));
			}
		}

		/// <summary>
		/// The page passes itself as parent, so the phone and email actions start from this page.
		/// </summary>
		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			BuildFrameContent(this, content, m_Content);
		}
	}
}
