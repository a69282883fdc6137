/*
 * Lists text blocks as simple text frames, one per entry, with its description as the heading and
 * its text as the body.
 */
using PelbeRen.Dokument.XMLElement;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.Dokument.DocView
{

    public class PageTextbausteine : CContentView
    {
        List<XmlElementTextbausteinItem> m_Content;

        public PageTextbausteine(List<XmlElementTextbausteinItem> _Content)
        {
            m_Content = _Content;

        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // An empty list yields one placeholder frame, so the page is never blank.
            if (m_Content.Count == 0)
            {
                content.Add(new CFrameContent_SimpleText(this, "Textbausteine", "Keine Daten hinterlegt."));
            }
            else
            {
                foreach (var Baustein in m_Content)
                {
                    content.Add(new CFrameContent_SimpleText(this, Baustein.m_XmlBezeichnung.Value.ToString(), Baustein.m_XmlValue.Value));
                }
            }
        }

    }
}
