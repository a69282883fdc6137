/*
 * Editing view used only to re-assign an entry. On its first appearance it opens target selection
 * after 250 ms. Choosing a target saves the new target into the copy and closes the page, and so
 * does cancelling.
 */
using Microsoft.Maui.Controls;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.AlmeNo;
using ObbeNex.Pages;
using System;

namespace PelbeRen.FotoDoku.DocView
{
    class CFotoDokuItemView_Bearbeiten_NurFuerNeuZuordnen : CFotoDokuItemView_Bearbeiten
    {
        /// <summary>
        /// Cleared on first appearance, so returning from the selection page does not open it
        /// again.
        /// </summary>
        bool m_bStarteNeuZuordnen = true;
        public CFotoDokuItemView_Bearbeiten_NurFuerNeuZuordnen(CFotoDokuMainView _FotoDokuView, XmlElement_FotoDokuItem _Item)
            : base(_FotoDokuView, _Item)
        {
        }
        public override void SetZielInfo(XmlElement_ZielInfo ZielInfo)
        {
            base.SetZielInfo(ZielInfo);
            OnPageSchliessen(); // zurückschließen
        }

        public override void OnNeuZuordnenCancelled()
        {
            base.OnNeuZuordnenCancelled();
            OnPageSchliessen(); // zurückschließen
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (m_bStarteNeuZuordnen)
            {
                // einmalig Zuordnung auf View starten, wenn hierin angezeigt wird.
                m_bStarteNeuZuordnen = false;
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                {
                    OnAction_NeuZuordnen();
                    return false;
                });
            }
        }
     }
}
