/*
 * Page that shows one long text in a single frame under a given title; Show builds the page and
 * starts it from the parent page.
 */
using System.Collections.Generic;

using ObbeNex;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

namespace PelbeRen.Pages
{
    #region PageShowLangtext

    public class PageShowLangtext : CContentView
    {
        private XmlElementDataValueString m_Content;
        private string m_Title;

        public PageShowLangtext(string _Title, XmlElementDataValueString _Content)
        {
            m_Title = _Title;
            m_Content = _Content;
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // The element is kept rather than its string, so the value is read each time the
            // frames are built.
            content.Add(new CFrameContent_SimpleText(this, m_Title, m_Content.Value));
        }

        public static void Show(PageBaseWithProgress Parent, string Title, XmlElementDataValueString Content)
        {
            PageBaseWithProgress tpc = new PageShowLangtext(Title, Content);
            Parent.StartNewPage(tpc);
        }

    }
    #endregion
}
