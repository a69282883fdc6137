/*
 * Adds a mapping to the shared Entry handler mapper. On Android it tints each Entry's native
 * background with the foreground color using SrcIn, whether or not the view is a CMyEntry.
 */
using Android.Graphics;
using Android.Widget;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace ObbeNex.Base
{
	public class CMyEntry : Entry
	{
		public static void RegisterHandler()
		{
#pragma warning disable CA1416
			EntryHandler.Mapper.AppendToMapping("CMyEntry", (handler, view) =>
			{
				if (view is Entry)
				{
					Android.Graphics.Color ForeColor = MFColors.m_ColorForeground.ToPlatform();
					handler.PlatformView.Background.SetColorFilter(ForeColor, PorterDuff.Mode.SrcIn);
				}
			});
#pragma warning restore CA1416

		}
	}
}
