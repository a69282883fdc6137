/*
 * Filter entry that shows a fixed construction-site name as a plain text label instead of a
 * selectable filter; it holds no user choice, so saving and restoring its state have nothing to
 * do.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtBase.Pages
{
    class CFilterItemView_NurfesteBaustelle : CFilterItemView
    {
        private string m_FesterBstName;

        public CFilterItemView_NurfesteBaustelle(PageBaseWithProgress _Parent, string _FesterBstName)
            : base(_Parent, "feste Baustelle")
        {
            m_FesterBstName = _FesterBstName;
        }

        public override View CreateContent()
        {
            return CCommon.CreateTextLabel(m_FesterBstName);
        }

        public override void ResetFromSavedState()
        {
            // Nothing to do
        }

        public override void SaveState()
        {
            // Nothing to do
        }
    }
}
