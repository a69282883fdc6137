/*
 * Entry that lets everything pass: m_bIstGesamt is set, which Enthaelt treats as accept-all, and
 * the entry shows "Alles".
 */
namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CFilterItem_Gesamt : CFilterItem
    {
        public CFilterItem_Gesamt()
        {
            m_bIstGesamt = true;
        }

        public override string GetAsText()
        {
            return "Alles";
        }
    }
}
