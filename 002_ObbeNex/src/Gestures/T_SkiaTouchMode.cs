/*
 * Enumerates six touch states, None being 0 and AllCancelled 5.
 */
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace ObbeNex.Gestures
{
    public enum T_SkiaTouchMode
    {
        None,
        Select,
        Move,
        PinchPan,
        Rotate,
        AllCancelled
    }
}
