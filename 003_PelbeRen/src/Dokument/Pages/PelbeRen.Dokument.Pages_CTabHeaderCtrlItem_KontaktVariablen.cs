/*
 * Shows a contact's variables grouped by their register, with one action list per register, titled
 * with the register name and holding name and value rows. Rows keep the order in which their
 * variables appear in the source list.
 */
using System.Collections.Generic;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.XMLElement;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;


namespace PelbeRen.Dokument.Pages
{
    // -----------------------------------------------------------------------------------------------------------------------------
    public class CTabHeaderCtrlItem_KontaktVariablen : CTabHeaderCtrlItem_FrameContentList
    {
        /// <summary>
        /// Each variable supplies a register, a name and a value.
        /// </summary>
        private XmlElementValueList_ComplexData<XmlElementKontaktVariable> m_Variablen;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_KontaktVariablen(PageBaseWithProgress _ParentContentPage, XmlElementValueList_ComplexData<XmlElementKontaktVariable> _Variablen)
            : base(_ParentContentPage, "Variablen")
        {
            m_Variablen = _Variablen;
        }

        //------------------------------------------------------------------------------------------------
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // nach Register gruppieren
            Dictionary<string, List<CFrameContent_ActionListItem>> Dict = new Dictionary<string, List<CFrameContent_ActionListItem>>();

            // A list is created for a register the first time it appears. Example: (A, x), (B, y),
            // (A, z) gives register A with x and z, and register B with y.
            foreach (XmlElementKontaktVariable item in m_Variablen.GetList())
            {
                List<CFrameContent_ActionListItem> ActionListItems;
                if (!Dict.TryGetValue(item.m_XmlRegister.Value, out ActionListItems))
                {
                    ActionListItems = new List<CFrameContent_ActionListItem>();
                    Dict.Add(item.m_XmlRegister.Value, ActionListItems);
                }

                ActionListItems.Add(new CFrameContent_ActionListItem(item.m_XmlName.Value, item.m_XmlValue.Value));
            }

            // One action list is added per register, titled with the register name.
            foreach (KeyValuePair<string, List<CFrameContent_ActionListItem>> pair in Dict)
            {
                content.Add(new CFrameContent_ActionList(m_ParentContentPage, pair.Value, pair.Key));
            }
        }
    }
}
