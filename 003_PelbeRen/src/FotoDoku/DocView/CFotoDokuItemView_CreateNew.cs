/*
 * Creates a new entry in steps. The base starts with an empty item. The first UpdateUI opens
 * target selection, and the first chosen target starts photo capture. Cancelling the selection
 * closes the view without creating an entry.
 */
using Microsoft.Maui.Controls;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.AlmeNo;
using static PelbeRen.FotoDoku.DocView.CFotoDokuItemBaseView;

namespace PelbeRen.FotoDoku.DocView
{
    class CFotoDokuItemView_CreateNew : CFotoDokuItemView_BearbeitenBase
    {
        /// <summary>
        /// One-shot flags: only the first target choice starts the camera, and only the first UI
        /// update opens target selection; later re-assignments just change the target.
        /// </summary>
        bool bFirstCalled_SetZielInfo = true;
        bool bFirstCalled_UpdateUI = true;

        public CFotoDokuItemView_CreateNew(CFotoDokuMainView _FotoDokuView)
            : base(_FotoDokuView, null)
        {
        }

        public async override void OnNeuZuordnenCancelled()
        {
            await CloseNow();       // kein weiterer Eintrag erstellt, wird wieder re-Open, RefreshAll gestartet
        }


        protected override void UpdateUI()
        {
            base.UpdateUI();
            if(bFirstCalled_UpdateUI)
            {
                bFirstCalled_UpdateUI = false;
                OnAction_NeuZuordnen();
            }
        }

        public override void SetZielInfo(XmlElement_ZielInfo ZielInfo)
        {
            base.SetZielInfo(ZielInfo);
            if(bFirstCalled_SetZielInfo)
            {
                bFirstCalled_SetZielInfo= false;
                OnAction_TakeFoto();
            }
        }
    }
}
