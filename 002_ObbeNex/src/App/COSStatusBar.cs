/*
 * Once the app has started, sets the platform status bar to MFColors.m_MFBlau with light content,
 * inside CObject.TryCatch.
 */
using ObbeNex.Base;

namespace ObbeNex.App
{
    public static class COSStatusBar
    {
        public static void OnAppStarted()
        {
            CObject.TryCatch(() =>
            {
                PlattformSpecific.StatusBar.SetColor(MFColors.m_MFBlau);
                PlattformSpecific.StatusBar.SetStyle(PlattformSpecific.StatusBarStyle.LightContent);
            });

        }

    }
}
