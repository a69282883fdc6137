/*
 * Editing view for an existing entry; it adds nothing to CFotoDokuItemView_BearbeitenBase.
 */
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.AlmeNo;
using static PelbeRen.FotoDoku.DocView.CFotoDokuItemBaseView;

namespace PelbeRen.FotoDoku.DocView
{
    class CFotoDokuItemView_Bearbeiten : CFotoDokuItemView_BearbeitenBase
    {
        public CFotoDokuItemView_Bearbeiten(CFotoDokuMainView _FotoDokuView, XmlElement_FotoDokuItem _Item)
            : base(_FotoDokuView, _Item)
        {
        }
    }
}
