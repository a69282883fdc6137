/*
 * Scroll views that keep their Android MauiScrollView so that touch interception by parent views
 * can be switched at run time. RegisterHandler adds a step to every ScrollViewHandler mapping that
 * stores the platform view in CScrollView instances. It must run before such views get handlers,
 * or the field stays null.
 */
using Android.Views;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace ObbeNex.Controls
{
    public class CScrollView : ScrollView
    {
        private MauiScrollView _scrollViewAndroid;
        public CScrollView()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// Passes the negation of enable, so false asks the Android parents not to intercept
        /// touches; before mapping the null field makes this a no-op.
        /// </summary>
        public void EnableScrolling(bool enable)
        {
            // Für Android: Scrollen aktivieren oder blockieren
            _scrollViewAndroid?.RequestDisallowInterceptTouchEvent(!enable);
        }
        public static void RegisterHandler()
        {
            Microsoft.Maui.Handlers.ScrollViewHandler.Mapper.AppendToMapping(nameof(CScrollView), (handler, view) =>
            {
                if (view is CScrollView cScrollView)
                {
                    cScrollView._scrollViewAndroid = handler.PlatformView;
                }
            });
        }
    }
    public class CHorizontalScrollView : CScrollView
    {
        public CHorizontalScrollView()
        {
            Orientation = ScrollOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Fill;
        }
    }
}
