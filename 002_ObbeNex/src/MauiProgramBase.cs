/*
 * Builds the MAUI app for the given application type. It registers handlers for two custom
 * controls, enables SkiaSharp and the compatibility layer, and adds two OpenSans fonts under
 * aliases. The optional callback runs last, just before Build, so callers can add their own
 * configuration on top.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls.Compatibility.Hosting;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using SkiaSharp.Views.Maui.Controls.Hosting;
using ObbeNex.Base;
using ObbeNex.Controls;

namespace ObbeNex
{
	public static class MauiProgramBase
	{
		public delegate void T_AddToBuilder(MauiAppBuilder Builder);
		public static MauiApp CreateMauiAppBase<TApp>(T_AddToBuilder AddToBuilder = null) where TApp : class, IApplication
		{
			var builder = MauiApp.CreateBuilder();
			builder
				.UseMauiApp<TApp>()
				.ConfigureMauiHandlers(handlers =>
			{
				CScrollView.RegisterHandler();
				CMyEntry.RegisterHandler();
			})
				.UseSkiaSharp()
				.ConfigureFonts(fonts =>
			{
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
			});

			builder.UseMauiCompatibility();

			if (AddToBuilder != null)
			{
				AddToBuilder(builder);
			}

			return builder.Build();
		}
	}
}
