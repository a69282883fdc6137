/*
 * Filter entries identified by text. The same string is the display text and, through HasString
 * and GetString, the value the base class can query. The Baustelle subclass only forwards its text
 * and adds no behaviour.
 */
using System;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CFilterItem_StringBased : CFilterItem
    {
        string m_Text;
        public CFilterItem_StringBased(string _Text)
        {
            m_Text = _Text;
        }

        public override String GetAsText()
        {
            return m_Text;
        }

        protected override bool HasString()
        {
            return true;
        }

        protected override String GetString()
        {
            return m_Text;
        }
    }
    public class CFilterItem_StringBased_Baustelle : CFilterItem_StringBased
    {
        public CFilterItem_StringBased_Baustelle(string _Text)
            : base(_Text)
        {}
    }
}
