/*
 * Filter entry for an XMLElementNutzer. Its ID is copied from m_XmlID at construction, and its
 * text is read from m_XmlName on each call.
 */
using PelbeRen.Nutzer.XMLElement;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CFilterItem_Nutzer : CFilterItem_IDBased
    {
        XMLElementNutzer m_NutzerItem;
        public CFilterItem_Nutzer(XMLElementNutzer _NutzerItem)
            : base(_NutzerItem.m_XmlID.Value)
        {
            m_NutzerItem = _NutzerItem;
        }

        public override string GetAsText()
        {
            return m_NutzerItem.m_XmlName.Value;
        }
    }
}
