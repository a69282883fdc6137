/*
 * Android application entry for MAUI: it calls the shared Component.Initialize with null arguments
 * first, then builds the app through MauiProgram.
 */
using System;
using Android.App;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using CComponent = PlattformSpecific.Android.Component;

namespace MFAnrufliste
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
        }

        protected override MauiApp CreateMauiApp()
        {
            CComponent.Initialize(null, null);
            return MauiProgram.CreateMauiApp();
        }
    }
}
