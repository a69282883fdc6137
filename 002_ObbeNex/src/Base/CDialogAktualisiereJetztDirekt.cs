/*
 * Builds a dialog offering an immediate update of the parent page's data, either incremental or as
 * a complete download. The constructor takes counts from the IAktualisierungDirect source and
 * turns them into warnings, shown in a framed box above the last update time. It then adds two
 * buttons. Both close the dialog through the parent and start the update there, differing only in
 * the reset flag.
 */
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;

namespace ObbeNex.Base
{
    public class CDialogAktualisiereJetztDirekt : CDialogBaseCtrl
    {
        private PageBaseWithProgress m_Parent;
        private IAktualisierungDirect m_AktualisierungDirect;

        public CDialogAktualisiereJetztDirekt(PageBaseWithProgress _Parent, IAktualisierungDirect _AktualisierungDirect) : base("Aktualisierung", false)
        {
            m_Parent = _Parent;
            m_AktualisierungDirect = _AktualisierungDirect;

            // A null time from the parent is shown as "n.v.".
            string sDatenstand = m_Parent.GetDatenstandTime();
            if (sDatenstand == null)
            {
                sDatenstand = "n.v.";
            }

            m_AktualisierungDirect.GetCount(out int NenInfos, out int nGeseheneInfos, out int nNichtSichtbareInfos);

            var warnings = new List<String>();

            if (nNichtSichtbareInfos > 0)
            {
                warnings.Add("autom. Aktualisierung ist ausgeschaltet");
            }

            // The metered-network check runs only when nGeseheneInfos is positive, so with none of
            // those counted no cost warning appears.
            if (nGeseheneInfos > 0 && PlattformSpecific.Download.CDownloadManager.Current.IsCurrentNetworkMetered())
            {
                warnings.Add("Aktuelles Netzwerk ist kostenpflichtig. Für Datendownload fallen evtl. Gebühren / Verbrauch Freivolumen an.");
            }

            if (warnings.Count > 0)
            {

                CShortcutImage vw_warning = CCommon.CreateShortcutImage("warnung.png", (Command)null);
                vw_warning.BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent;

                // All warnings share one label, joined by line breaks, placed next to a single
                // warning icon.
                CLabel m_Label = CCommon.CreateTextLabel(warnings[0]);
                m_Label.VerticalOptions = LayoutOptions.FillAndExpand;
                m_Label.VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center;

                for (int i = 1; i < warnings.Count; i++)
                {
                    m_Label.Text += "\n" + warnings[i];
                }

                CStackLayout StackLayoutWarning = new CStackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal };
                StackLayoutWarning.Add(vw_warning, m_Label);

                var Frame = new CFrame { Content = StackLayoutWarning.GetMainView(), BorderColor = MFColors.m_MFBlau, BackgroundColor = MFColors.m_ColorWindowBackground, CornerRadius = 5, Padding = 5 };

                Add(Frame);
                // A blank label separates the warning frame from the content below.
                Add(CCommon.CreateTextLabel(" "));

            }

            // When any warning is shown, the button texts gain "Trotzdem".
            string sError1 = warnings.Count > 0 ? "Trotzdem aktualisieren" : "Aktualisieren";
            string sError2 = warnings.Count > 0 ? "Trotzdem Komplettdownload" : "Komplettdownload";

            Add(CCommon.CreateTextLabel("Letzte Aktualisierung: " + sDatenstand));
            Add(new CStartButton(sError1, () => { OnAktualisieren(false); }, null).GetMainView());
            Add(new CStartButton(sError2, () => { OnAktualisieren(true); }, null).GetMainView());

        }

        /// <summary>
        /// Without an OK button, the dialog ends through the two start buttons or the inherited
        /// cancel button.
        /// </summary>
        public override bool HasOKButton()
        {
            return false;
        }

        private void OnAktualisieren(bool bResetAll)
        {
            // The dialog is closed before the update starts, and the update is limited to the
            // current page's controls; bResetAll is true only for the complete-download button.
            m_Parent.CloseDialog(true);

            bool bSelectCurrentPageControlsOnly = true;
            m_Parent.DoAktualisierungDirect(bResetAll, bSelectCurrentPageControlsOnly);
        }

    }

}
