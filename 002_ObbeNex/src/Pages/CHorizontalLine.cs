/*
 * A one-unit-tall box used as a horizontal rule; its gray is chosen once at construction from
 * IstDarkmode(), so a later theme switch does not recolor an existing line.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Controls;

namespace ObbeNex.Pages
{
    public class CHorizontalLine : CBoxView
    {
        public CHorizontalLine()
        {
            if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                Color = new Color(0.2f, 0.2f, 0.2f);
            else
                Color = new Color(0.8f, 0.8f, 0.8f);
            HeightRequest = 1;
        }
    }
}
