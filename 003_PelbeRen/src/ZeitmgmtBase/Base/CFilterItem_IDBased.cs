/*
 * Filter entries identified by a numeric ID. The abstract base stores the ID and reports it
 * through HasID and GetID. CFilterItem_Baustellen takes that ID from the item's m_XmlID at
 * construction and shows the item's m_XmlName as its text.
 */
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.Nutzer.XMLElement;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public abstract class CFilterItem_IDBased : CFilterItem
    {
        int m_ID;
        public CFilterItem_IDBased(int _ID)
        {
            m_ID = _ID;
        }

        protected override bool HasID()
        {
            return true;
        }

        protected override int GetID()
        {
            return m_ID;
        }
    }

    public class CFilterItem_Baustellen : CFilterItem_IDBased
    {
        XmlElementBaustellenItem m_BaustellenItem;
        public CFilterItem_Baustellen(XmlElementBaustellenItem _BaustellenItem)
            : base(_BaustellenItem.m_XmlID.Value)
        {
            m_BaustellenItem = _BaustellenItem;
        }

        public override string GetAsText()
        {
            return m_BaustellenItem.m_XmlName.Value;
        }
    }
}
