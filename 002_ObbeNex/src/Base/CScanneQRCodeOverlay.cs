/*
 * Pushes a camera page that reads a single QR code and passes its text to a function supplied by
 * the caller. An alert is shown when the result is not exactly one code or when the function
 * reports failure. Each scan uses a new CScanneQRCode, so the flag that ignores repeated
 * detections starts cleared. The camera permission is checked first; when it was not yet granted,
 * the user only gets a notice and must start the scan again.
 */
namespace ObbeNex.Base
{
    using System;
    using ObbeNex.DocView;
    using ZXing.Net.Maui;
    using ZXing.Net.Maui.Controls;

    class CScanneQRCodeView : CBaseView
    {
        /// <summary>
        /// Configured for QR codes only, with auto-rotation on and Multiple off.
        /// </summary>
        internal CameraBarcodeReaderView ScanView = new CameraBarcodeReaderView
        {
            VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
            HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
            Options = new BarcodeReaderOptions
            {
                Formats = ZXing.Net.Maui.BarcodeFormat.QrCode,
                AutoRotate = true,
                Multiple = false
            }
        };


        internal CScanneQRCodeView()
        {
        }

        override protected void AddContent(bool bIsHoriz, Controls.CStackLayout Parent)
        {
            Parent.Add(ScanView);
        }
    }

    public class CScanneQRCode
    {
        public delegate CSuccessResult ScanneQRCodeResultDelegate(string Text);

        private bool m_bBarcodesDetectedCalled = false;

        /// <summary>Scannt einen QRCode und übergibt den gelesenen Text an die Auswertefunktion</summary>
        /// <param name="Parent">Wohin pushen?</param>
        public static void OnScanneQRCode(Pages.PageBaseWithProgress Parent,
            ScanneQRCodeResultDelegate ScanneQRCodeResultFct)
        {
            CScanneQRCode C = new CScanneQRCode();
            C.OnScanneQRCodeImpl(Parent, ScanneQRCodeResultFct);
        }

        private async void OnScanneQRCodeImpl(Pages.PageBaseWithProgress Parent,
            ScanneQRCodeResultDelegate ScanneQRCodeResultFct)
        {
            // Read before the camera check: if it was false but the check then passes, the scan
            // stops after the notice below.
            bool bHabeBereitsPermissions = await PlattformSpecific.PermissionHelper.CPermissionHelper.CheckStatusPermissions(Foto.CFotoHelper.GetFotoPermissions());

            if (!await Foto.CFotoHelper.IsCameraAvailableAndHavePermissionMitNotification())
            {
                return;
            }

            if (!bHabeBereitsPermissions)
            {
                await Parent.DisplayAlert("Hinweis", "Zugriff auf Kamera wurde freigeschaltet.", "OK");
                return;
            }

            var CameraView = new CScanneQRCodeView();

            CameraView.ScanView.BarcodesDetected += (s, e) =>
            {
                // BarcodesDetected can fire repeatedly while the camera runs; the flag lets only
                // the first event close the page and report a result.
                if (m_bBarcodesDetectedCalled)
                {
                    return;
                }
                m_bBarcodesDetectedCalled = true;
                Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(
                async () =>
                {
                    // The page is closed before the result is evaluated, so the alerts and the
                    // callback run after the camera page is gone.
                    await Parent.PopAsync(false);
                    if (e.Results.Length != 1)
                    {
                        await Parent.DisplayAlert("QRCode", String.Format("QRCodes erwartet: 1\ngefunden: {0}", e.Results.Length), "OK");
                        return;
                    }
                    CSuccessResult Erfolg = ScanneQRCodeResultFct(e.Results[0].Value);
                    if (!CSuccessResult.Success(Erfolg))
                    {
                        await Parent.DisplayAlert("QRCode", CSuccessResult.GetFehlermeldung(Erfolg), "OK");
                    };
                }
                );
            };

            Parent.StartNewPage(CameraView);
        }

    }
}
