/*
 * Overview tab for "Stundenzettel Gesamt" that groups times by hour type through the array it
 * creates.
 */
using PelbeRen.DocView;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtStdZettelGes.DocView;
using ObbeNex.DocView;

namespace PelbeRen.ZeitmgmtStdZettelGes.Pages
{
    class CTabHeaderCtrlItem_StdZettelGesUeberblick : CTabHeaderCtrlItem_BaseZeitUeberblick
    {
        public CTabHeaderCtrlItem_StdZettelGesUeberblick(CZeitBaseView _Parent)
            : base(_Parent)
        {
        }


        /// <summary>
        /// Supplies the per-hour-type array used by the base tab.
        /// </summary>
        protected override CUeberblickArrayZeitBase CreateZeitUeberblickArray()
        {
            return new CUeberblickArrayZeitJeStundenart();
        }


    }

}
