/*
 * Dialog frame on the login step that explains QR-code entry of credentials and offers a button
 * for it. It holds the owning login step; pressing the button calls that step's OnScanneQRCode,
 * which performs the scan and fills the fields. The layout is a wrapped explanatory label followed
 * by a right-aligned row holding an empty label and the button.
 */
using ObbeNex;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using ObbeNex.Foto;
using ObbeNex.Pages;
using ObbeNex.Support;
using PlattformSpecific;

namespace WebServerBase.Assistenten
{
    public class CDialogFrame_Scannen : CDialogFrame
    {
        CAssistentSchritt_Zugangsdaten_WebServer_Login m_Host;

        public CDialogFrame_Scannen(CAssistentSchritt_Zugangsdaten_WebServer_Login _Host)
        {
            m_Host = _Host;

            CLabel lblSimple = new CLabel();
            lblSimple.SetDefaultAttributes();
            lblSimple.Text = "Falls Sie die Zugangsdaten vom Hilfsprogramm auf dem Rechner bekommen haben, können Sie die Zugangsdaten auch einscannen.";
            // WordWrap with a fixed height of two lines plus padding; longer text is wrapped
            // into the second line.
            lblSimple.LineBreakMode = LineBreakMode.WordWrap;
            lblSimple.VerticalOptions = LayoutOptions.Fill;
            // Example: with a normal character height of 20 points, the label requests 20 * 2 + 30
            // = 70 points.
            lblSimple.HeightRequest = MFGlobalResources.m_Sizes.m_CharHeightNormalPts * 2 + 15 * 2;
            Main.Add(lblSimple);

            HorizontalStackLayout hStack = new HorizontalStackLayout();
            hStack.Spacing = 0;
            hStack.Padding = new Thickness(0, 0, 0, 0);
            hStack.VerticalOptions = LayoutOptions.End;
            hStack.BackgroundColor = MFColors.m_GetWhiteColor;
            hStack.HorizontalOptions = LayoutOptions.End;

            CLabel lblLabelL = CCommon.CreateTextLabel("");
            lblLabelL.VerticalOptions = LayoutOptions.Fill;
            hStack.Children.Add(lblLabelL);

            // The button only forwards to the host step; the empty label before it shows no text.
            LabelButton lblLabelR = CCommon.CreateTextLabelButton(CDialogFrame_Scannen_zStrings.strScanneQRCode_Button, delegate()
            {
                m_Host.OnScanneQRCode();
            });
            lblLabelR.VerticalOptions = LayoutOptions.Fill;
            hStack.Children.Add(lblLabelR);

            Main.Add(hStack);
        }
    }
}
