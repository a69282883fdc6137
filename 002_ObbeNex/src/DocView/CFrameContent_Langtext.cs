/*
 * Puts a long text from an XML string value into a frame list in one of two ways: inline as a
 * SimpleText frame, or behind an action entry that opens PageShowLangtext when it is chosen.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System.Collections.Generic;

namespace ObbeNex.DocView
{
        public class CFrameContent_Langtext : CFrameContent_ActionListItem
        {
                public CFrameContent_Langtext(PageBaseWithProgress Parent, string _Title, XmlElementDataValueString Content) : base("", "Anzeigen", null, false)
                {
                        // The lambda captures the parent, the title and the content, so the page
                        // is built only when the action runs.
                        m_Action = () => { PageShowLangtext.Show(Parent, _Title, Content); };
                }

                public static void AddTo_Later(PageBaseWithProgress Parent, string Title, List<CFrameContent> content, XmlElementDataValueString XmlContent)
                {
                        // Wraps the single text entry in an action list that carries the same
                        // title.
                        content.Add(new CFrameContent_ActionList(Parent, [new CFrameContent_Langtext(Parent, Title, XmlContent)], Title, null));
                }

                public static void AddTo_Direkt(PageBaseWithProgress Parent, string Title, List<CFrameContent> content, XmlElementDataValueString XmlContent)
                {
                        content.Add(new CFrameContent_SimpleText(Parent, Title, XmlContent.Value));
                }


        }

}
