/*
 * Page showing a list of notes, one frame per note titled by its date. BuildFrameContent is static
 * so other pages can add the same note frames to their own lists.
 */
using System.Collections.Generic;

using PelbeRen.Dokument.XMLElement;

using ObbeNex;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.Pages
{
    #region PageNotizen

    public class PageNotizen : CContentView
    {
        private List<XmlElementNotizItem> m_Content;

        public PageNotizen(List<XmlElementNotizItem> _Content)
        {
            m_Content = _Content;
        }

        public static void BuildFrameContent(PageBaseWithProgress Parent, List<CFrameContent> Array, List<XmlElementNotizItem> Content)
        {
            // An empty list yields a single "Keine Notizen hinterlegt." frame instead of no
            // frames.
            if (Content.Count == 0)
            {
                Array.Add(new CFrameContent_SimpleText(Parent, "Notizen", "Keine Notizen hinterlegt."));
                return;
            }
            foreach (XmlElementNotizItem Item in Content)
            {
                // The date title uses the default ToString format of the current culture.
                Array.Add(new CFrameContent_SimpleText(Parent, Item.m_XmlDatum.Value.ToString(), Item.m_XmlNotiz.Value));
            }
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            BuildFrameContent(this, content, m_Content);
        }
    }

    #endregion
}
