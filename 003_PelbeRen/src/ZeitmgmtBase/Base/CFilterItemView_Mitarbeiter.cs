/*
 * Picker titled "Mitarbeiter (aktiv)" or "Mitarbeiter (inaktiv)". Its entries come from each data
 * item's AddNutzerFilter, and the stored active flag is passed along.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CFilterItemView_Mitarbeiter : CFilterItemView_FilterItems_AktivInaktiv
    {
        public CFilterItemView_Mitarbeiter(CZeitBaseView _ZeitBaseView, bool _bAktiv)
            : base(_ZeitBaseView, "Mitarbeiter", _bAktiv)
        {}

        protected override void AddFilter(CFilterItemArray FilterItemArray, XmlElementZeitItemBase Item)
        {
            Item.AddNutzerFilter(FilterItemArray, m_bAktiv);
        }
    }
}
