/*
 * Shows a document's notes in the "Dok-Notizen" tab. Rendering is delegated to
 * PageNotizen.BuildFrameContent, which receives the parent page and the list held by the
 * XmlElementNotizen passed to the constructor.
 */
using System.Collections.Generic;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Pages;
using PelbeRen.XMLElement;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using WebServerBase.Pages;


namespace PelbeRen.Dokument.Pages
{
    // -----------------------------------------------------------------------------------------------------------------------------
    public class CTabHeaderCtrlItem_DokNotiz : CTabHeaderCtrlItem_FrameContentList
    {
        /// <summary>
        /// The notes element given to the constructor; its GetList() result is read each time the
        /// content is built.
        /// </summary>
        private XmlElementNotizen m_XmlNotizen;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_DokNotiz(PageBaseWithProgress _ParentContentPage, XmlElementNotizen _XmlNotizen)
            : base(_ParentContentPage, "Dok-Notizen")
        {
            m_XmlNotizen = _XmlNotizen;
        }

        //------------------------------------------------------------------------------------------------
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // PageNotizen.BuildFrameContent adds the frame content for the notes list to the
            // shared content list.
            PageNotizen.BuildFrameContent(m_ParentContentPage, content, m_XmlNotizen.GetList());
        }
    }

}
