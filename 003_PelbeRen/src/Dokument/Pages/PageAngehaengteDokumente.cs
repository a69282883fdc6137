/*
 * Shows a list of attached document files, or a short text when there are none. The static
 * builders add the same content to any page's frame list, with or without the "Dokumente" frame
 * title. This page uses the untitled variant, and its subtitle returns that same title.
 */
using System.Collections.Generic;
using ObbeNex;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;
using PelbeRen.Dokument.Base;

namespace PelbeRen.Dokument.Pages
{
	public class PageAngehaengteDokumente : CContentView
	{
		private XmlElementValueList_String m_Content;

		const string DefaultTitle = "Dokumente";

		public PageAngehaengteDokumente(XmlElementValueList_String _Content)
		{
			m_Content = _Content;
		}

		private static void BuildFrameContent_H(PageBaseWithProgress Parent, List<CFrameContent> content, XmlElementValueList_String strContent, string Title)
		{
			// With no files, a text frame saying so is added in place of the list view, and the
			// method returns early.
			if (strContent.GetList().Count == 0)
			{
				content.Add(new CFrameContent_SimpleText(Parent, Title, "Keine Dateien hinterlegt."));
				return;
			}

			content.Add(new PelbeRen.Dokument.Base.CFrameContent_ListView_DokumentAnhaenge(Parent, strContent.GetList(), Title));
		}

		public static void BuildFrameContent_WithoutFrameTitle(PageBaseWithProgress Parent, List<CFrameContent> content, XmlElementValueList_String strContent)
		{
			BuildFrameContent_H(Parent, content, strContent, "");
		}
		public static void BuildFrameContent_WithFrameTitle(PageBaseWithProgress Parent, List<CFrameContent> content, XmlElementValueList_String strContent)
		{
			BuildFrameContent_H(Parent, content, strContent, DefaultTitle);
		}

		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			BuildFrameContent_WithoutFrameTitle(this, content, m_Content);
		}

		public override string GetPageSubTitle()
		{
			return DefaultTitle;
		}
	}
}
