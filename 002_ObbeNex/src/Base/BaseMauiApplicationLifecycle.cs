/*
 * Hooks a MAUI window's Resumed event so that each resume raises the static OnAppResumed event
 * with the window as sender. It also sets a static flag recording that a window was hooked.
 */
using ObbeNex.Pages;

using System;

namespace ObbeNex.Base
{
    public static class BaseMauiApplicationLifecycle
    {      
        public static event EventHandler OnAppResumed;
        public static bool m_bBaseMauiApplicationLifecycleInitialized = false;

        public static Microsoft.Maui.Controls.Window UpdateCreatedWindow(Microsoft.Maui.Controls.Window window)
        {
            ObbeNex.Base.BaseMauiApplicationLifecycle.m_bBaseMauiApplicationLifecycleInitialized = true;

            window.Resumed += (s, e) =>
            {
                OnAppResumed?.Invoke(window, e);
            };

            return window;
        }
    }
}
