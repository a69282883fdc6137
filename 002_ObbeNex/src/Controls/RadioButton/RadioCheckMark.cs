/*
 * Draws a round radio-button mark with SkiaSharp: an outline circle, plus a filled inner dot when
 * checked. The abstract base owns the bindable background colour and the paint handler, and calls
 * IsChecked on every paint. RadioCheckMark keeps the checked flag and requests a repaint whenever
 * it is set, just as a background change does.
 */
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

using System;
using System.Linq;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace ObbeNex.Controls.RadioButton
{
    public abstract class BaseRadioCheckMarkCanvsaView : SKCanvasView
    {
        /// <summary>
        /// Registered under the name m_BackgroundColor with White as default, but the constructor
        /// replaces that with the window background colour.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(
                "m_BackgroundColor",
                typeof(Microsoft.Maui.Graphics.Color),
                typeof(BaseRadioCheckMarkCanvsaView),
                defaultValue: Microsoft.Maui.Graphics.Colors.White,
                BindingMode.OneWay,
                propertyChanged: OnBackgroundColorChanged
            );
        public Microsoft.Maui.Graphics.Color m_BackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// Only requests a repaint; the actual drawing happens in SkiaCtrl_PaintSurface.
        /// </summary>
        private static void OnBackgroundColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            BaseRadioCheckMarkCanvsaView scv = (bindable as BaseRadioCheckMarkCanvsaView);
            scv.InvalidateSurface();
        }

        public BaseRadioCheckMarkCanvsaView() : base()
        {
            m_BackgroundColor = Base.MFColors.m_ColorWindowBackground;
            // Keeps the control square, which the paint code assumes.
            WidthRequest = HeightRequest = Base.CCommon.DefaultIconSize / 2;

            PaintSurface += SkiaCtrl_PaintSurface;
        }

        protected abstract bool IsChecked();  

        private void SkiaCtrl_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            // Before layout Width is 0, and the pixel factor below would divide by it.
            if (Width == 0)
            {
                return;
            }

            // HINWEIS: Breite und Höhe immer gleich annehmen.

            bool bChecked = IsChecked();

            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            canvas.Clear(Base.MFColors.m_ColorWindowBackground.ToSKColor());

            // Canvas pixels per layout unit, e.g. 96 px over Width 48 gives 2, so the stroke is 2
            // px wide.
            double factor = info.Width / Width;

            float StrokeWidth = (float)(1 * factor);

            // Die Farbe des größeren Kreises ist an den checked Status gebunden.
            Microsoft.Maui.Graphics.Color BigCycleColor = (bChecked) ? Base.MFColors.m_MFBlau : Colors.Gray;
            // Both circles use the same colour; where it equals the background it is swapped for
            // white so the mark stays visible.
            Microsoft.Maui.Graphics.Color LittleCycleColor = (bChecked) ? Base.MFColors.m_MFBlau : Colors.Gray;

            // Beseitigen von gleichen Farben.
            if (m_BackgroundColor.Equals(LittleCycleColor)) { LittleCycleColor = Colors.White; }
            if (m_BackgroundColor.Equals(BigCycleColor)) { BigCycleColor = Colors.White; }

            SKPaint strokePaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = BigCycleColor.ToSKColor(),
                StrokeWidth = StrokeWidth,
                IsAntialias = true
            };

            SKPaint filledpaint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = m_BackgroundColor.ToSKColor(),
                IsAntialias = true
            };

            // Covers the window-colour clear above with the control's own background.
            canvas.DrawRect(0, 0, info.Width, info.Height, filledpaint);

            // Leaves 1.2 strokes of margin; with 96 px and stroke 2 this gives 48 − 2.4 = 45.6.
            float Radius = Math.Min(info.Width / 2, info.Height / 2) - 1.2f * StrokeWidth;
            canvas.DrawCircle(info.Width / 2, info.Height / 2, Radius, strokePaint);

            if (bChecked == true)
            {
                // Half the outer radius unless that leaves under three strokes of gap; for 45.6
                // and stroke 2, min(22.8, 39.6) = 22.8.
                float RadiusInner = Math.Min(Radius / 2.0f, Radius - 3 * StrokeWidth);
                filledpaint.Color = LittleCycleColor.ToSKColor();
                canvas.DrawCircle(info.Width / 2, info.Height / 2, RadiusInner, filledpaint);

            }
        }
    }


    public class RadioCheckMark : BaseRadioCheckMarkCanvsaView
    {
        bool _Checked = false;
        public bool m_Checked
        {
            get
            {
                return _Checked;
            }

            set
            {
                _Checked = value;
                // Every assignment repaints, even of an unchanged value.
                InvalidateSurface();
            }
        }

        public RadioCheckMark() : base()
        {
        }

        protected override bool IsChecked()
        {
            return (m_Checked);
        }
    }
}
