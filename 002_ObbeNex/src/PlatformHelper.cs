/*
 * Turns on the iOS safe-area setting for a content page, so its content is laid out within the
 * device's safe area.
 */
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace ObbeNex
{
	public static class PlatformHelper
    {
		static public void Set_iOS_SafeArea(Microsoft.Maui.Controls.ContentPage Page, ObbeNex.Controls.CStackLayout m_MainPageContainer)
		{
			Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(Page.On<Microsoft.Maui.Controls.PlatformConfiguration.iOS>(), true);
		}
	}
}
