/*
 * Picker titled "Baustelle (aktiv)" or "Baustelle (inaktiv)". Its entries come from each data
 * item's AddBaustellenFilter, and the stored active flag is passed along to that call.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CFilterItemView_Baustelle : CFilterItemView_FilterItems_AktivInaktiv
    {
        public CFilterItemView_Baustelle(CZeitBaseView _ZeitBaseView, bool _bAktiv)
            : base(_ZeitBaseView, "Baustelle", _bAktiv)
        {}

        protected override void AddFilter(CFilterItemArray FilterItemArray, XmlElementZeitItemBase Item)
        {
            Item.AddBaustellenFilter(FilterItemArray, m_bAktiv);
        }
    }
}
