/*
 * Shows a wait indicator made of a label, a spinning activity indicator and a thin progress bar,
 * stacked vertically in a CStackLayout whose grid callers place on a page through GetMainView. The
 * control starts indeterminate, with the spinner running and the bar hidden. SetProgress swaps the
 * spinner for the bar and SetProgressIndeterminate swaps back. Both post their changes to the main
 * thread, so worker threads can call them. AddAbbrechen appends a cancel button below the three
 * views.
 */
using ObbeNex.Base;
using System;
using System.Collections.Generic;

namespace ObbeNex.Controls
{
    public class CProgressControl
    {
        private CStackLayout m_CtrlProgressContainer;
        private CLabel m_CtrlProgressLblBitteWarten;
        private ActivityIndicator m_CtrlProgress_ActivityIndicator;
        private ProgressBar m_CtrlProgress_ProgressBar;
        public const string DefaultText = "Bitte warten...";
        View m_CancelButton;
        /// <summary>
        /// bVerticalExpand makes the container centre and expand vertically, so a surrounding
        /// vertical CStackLayout gives it a Star row instead of an Auto row; Text replaces the
        /// default label text.
        /// </summary>
        public CProgressControl(bool bVerticalExpand = true,
                                string Text = DefaultText)
        {
            m_CtrlProgressLblBitteWarten = CCommon.CreateLabel(Text);
            m_CtrlProgressLblBitteWarten.HorizontalOptions = LayoutOptions.CenterAndExpand;

            m_CtrlProgress_ActivityIndicator = new ActivityIndicator
            {
                IsRunning = true,
                Color = ObbeNex.Base.MFColors.m_MFBlau
            };

            m_CtrlProgress_ProgressBar = new ProgressBar
            {
                ProgressColor = ObbeNex.Base.MFColors.m_MFBlau,
                IsVisible = false,
                HeightRequest = 4
            };

            m_CtrlProgressContainer = new CStackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            m_CtrlProgressContainer.Add(m_CtrlProgressLblBitteWarten,
                                        m_CtrlProgress_ActivityIndicator,
                                        m_CtrlProgress_ProgressBar);
            if (bVerticalExpand)
            {
                m_CtrlProgressContainer.VerticalOptions = LayoutOptions.CenterAndExpand;
            }
        }

        /// <summary>
        /// Shows the bar with the fraction Current / Count, so Current 3 and Count 12 give 0.25. If
        /// either value is zero or negative, the bar is still shown but keeps its previous
        /// fraction. A null text leaves the label as it is.
        /// </summary>
        public void SetProgress(double Current, double Count, string strProgressText = null)
        {
            Device.BeginInvokeOnMainThread(() =>
           {
               // Only the first call after indeterminate mode swaps the views; later calls just
               // update the value.
               if (!m_CtrlProgress_ProgressBar.IsVisible)
               {
                   m_CtrlProgress_ActivityIndicator.IsVisible = false;
                   m_CtrlProgress_ProgressBar.IsVisible = true;
               }
               if (Current > 0.0 && Count > 0.0)
               {
                   m_CtrlProgress_ProgressBar.Progress = Current / Count;
               }
               if (strProgressText != null)
               { 
                   m_CtrlProgressLblBitteWarten.Text = strProgressText;
               }
           });
        }

        /// <summary>
        /// Returns to the spinner without resetting the bar's fraction; a null text again leaves
        /// the label unchanged.
        /// </summary>
        public void SetProgressIndeterminate(string strProgressText = null)
        {
           Device.BeginInvokeOnMainThread(() =>
           {
               if (!m_CtrlProgress_ActivityIndicator.IsVisible)
               {
                   m_CtrlProgress_ActivityIndicator.IsVisible = true;
                   m_CtrlProgress_ProgressBar.IsVisible = false;
               }
               if (strProgressText != null)
               {
                   m_CtrlProgressLblBitteWarten.Text = strProgressText;
               }
           });
        }
        public bool IsVisible
        {
            get { return m_CtrlProgressContainer.IsVisible; }
            set
            {
                m_CtrlProgressContainer.IsVisible = value;
                // Colors are reapplied on every show but not on hide, so the label picks up the
                // current MFColors values.
                if (value)
                {
                    m_CtrlProgressLblBitteWarten.TextColor = ObbeNex.Base.MFColors.m_ColorForeground;
                    m_CtrlProgressLblBitteWarten.BackgroundColor = ObbeNex.Base.MFColors.m_ColorWindowBackground;
                }
            }
        }

        public View GetMainView()
        {
            return m_CtrlProgressContainer.GetMainView();
        }

        /// <summary>
        /// Replaces any earlier cancel button, so repeated calls leave a single button, always the
        /// last entry in the stack. Removal goes through CStackLayout.Remove, which rebuilds the
        /// grid. The wrapping lambda skips a null action.
        /// </summary>
        public void AddAbbrechen(Action action)
        {
            if (m_CancelButton != null)
            {
                m_CtrlProgressContainer.Remove(m_CancelButton);
            }
            m_CancelButton = new ObbeNex.Base.CStartButton("Abbrechen", new ObbeNex.Pages.T_StartAction(() =>
            {
                 action?.Invoke();
            })).GetMainView();
            m_CancelButton.HorizontalOptions = LayoutOptions.Center;
            m_CtrlProgressContainer.Add(m_CancelButton);
        }
    }
}
