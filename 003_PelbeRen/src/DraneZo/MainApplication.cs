using System;
using Android.App;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using CComponent = PlattformSpecific.Android.Component;

namespace DraneZo
{
	/// <summary>
	/// Android application class of the PelbeRen app: initialises the platform component and builds
	/// the MAUI app.
	/// </summary>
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
