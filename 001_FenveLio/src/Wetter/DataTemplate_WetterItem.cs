/*
 * Builds the row template for the weather list. Each row stacks a place line, which m_OrtVisible
 * can hide, a time line, and a horizontal strip holding the icon, a large temperature, a column of
 * fixed captions and a column of bound values. Captions and values sit in two separate vertical
 * stacks, so a caption lines up with its value only because both stacks add their labels in the
 * same order. All shown data comes from bindings to WetterItem members, named through nameof so
 * that renames stay in step.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.Controls;

namespace FenveLio.Wetter
{
    internal class DataTemplate_WetterItem
    {
        public static DataTemplate Create(ObbeNex.Pages.PageBaseWithProgress Parent)
        {
            // The lambda runs each time a row view is created, so every row gets its own controls,
            // while all icons share the captured Parent.
            DataTemplate Result = new DataTemplate(() =>
            {
                CLabel TopText = MFViewCell.CreateTransparentLabel();
                TopText.HorizontalTextAlignment = TextAlignment.Center;
                // NoWrap keeps each text on one line instead of letting long text make the row
                // taller.
                TopText.LineBreakMode = LineBreakMode.NoWrap;
                TopText.SetBinding(Label.TextProperty, nameof(WetterItem.m_OrtText));
                TopText.SetBinding(Label.IsVisibleProperty, nameof(WetterItem.m_OrtVisible));

                CLabel TimeText = MFViewCell.CreateTransparentLabel();
                TimeText.HorizontalTextAlignment = TextAlignment.Center;
                TimeText.LineBreakMode = LineBreakMode.NoWrap;
                TimeText.SetBinding(Label.TextProperty, nameof(WetterItem.m_ZeitText));

                // The icon edge scales with the default control font size; for example, a size of
                // 14 gives a 42 by 42 icon.
                int ImageHeight = CCommon.DefaultCtrlFontSize * 3;

                SKImageButton_Base64 Icon = new SKImageButton_Base64(Parent)
                {
                    m_BkColor = Colors.Transparent,
                    WidthRequest = ImageHeight,
                    HeightRequest = ImageHeight,
                    Margin = 5
                };
                Icon.ActivatePreviewMode();
                // The image comes in as Base64 text from m_IconBase64.
                Icon.SetBinding(SKImageButton_Base64.ImageAsBase64Property, nameof(WetterItem.m_IconBase64));

                CLabel Temperatur = MFViewCell.CreateTransparentLabel();
                Temperatur.HorizontalTextAlignment = TextAlignment.Center;
                // The font is scaled after the label is created, so it follows whatever size
                // CreateTransparentLabel set; a base size of 14 becomes 42.
                Temperatur.FontSize *= 3;
                Temperatur.LineBreakMode = LineBreakMode.NoWrap;
                Temperatur.SetBinding(Label.TextProperty, nameof(WetterItem.m_TemperaturText));

                CStackLayout LayoutMain = new()
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };

                CStackLayout LayoutTitleTempInfo = new()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The captions are fixed text and have no binding, unlike the value labels below.
                CLabel Titel1 = MFViewCell.CreateTransparentLabel("Regen");
                Titel1.HorizontalTextAlignment = TextAlignment.Start;
                Titel1.LineBreakMode = LineBreakMode.NoWrap;

                CLabel Wert1 = MFViewCell.CreateTransparentLabel();
                Wert1.HorizontalTextAlignment = TextAlignment.End;
                Wert1.LineBreakMode = LineBreakMode.NoWrap;
                Wert1.SetBinding(Label.TextProperty, nameof(WetterItem.m_RegenText));

                CLabel Titel2 = MFViewCell.CreateTransparentLabel("Luftdr.");
                Titel2.HorizontalTextAlignment = TextAlignment.Start;
                Titel2.LineBreakMode = LineBreakMode.NoWrap;

                CLabel Wert2 = MFViewCell.CreateTransparentLabel();
                Wert2.HorizontalTextAlignment = TextAlignment.End;
                Wert2.LineBreakMode = LineBreakMode.NoWrap;
                Wert2.SetBinding(Label.TextProperty, nameof(WetterItem.m_LuftdruckText));

                CLabel Titel3 = MFViewCell.CreateTransparentLabel("Luftf.");
                Titel3.HorizontalTextAlignment = TextAlignment.Start;
                Titel3.LineBreakMode = LineBreakMode.NoWrap;

                CLabel Wert3 = MFViewCell.CreateTransparentLabel();
                Wert3.HorizontalTextAlignment = TextAlignment.End;
                Wert3.LineBreakMode = LineBreakMode.NoWrap;
                Wert3.SetBinding(Label.TextProperty, nameof(WetterItem.m_LuftfeuchtigkeitText));

                CLabel Titel4 = MFViewCell.CreateTransparentLabel("Wind");
                Titel4.HorizontalTextAlignment = TextAlignment.Start;
                Titel4.LineBreakMode = LineBreakMode.NoWrap;

                CLabel Wert4 = MFViewCell.CreateTransparentLabel();
                Wert4.HorizontalTextAlignment = TextAlignment.End;
                Wert4.LineBreakMode = LineBreakMode.NoWrap;
                Wert4.SetBinding(Label.TextProperty, nameof(WetterItem.m_WindText));

                CStackLayout Title1_Wert1 = new()
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Start
                };
                // The order here is rain, wind, pressure, humidity, not the order in which the
                // labels were built; the value stack must use the same order or captions and
                // values go out of step.
                Title1_Wert1.Add(Titel1, Titel4, Titel2, Titel3);

                CStackLayout Wert2_Wert2 = new()
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Start
                };
                // This matches the caption order: Wert1 is rain, Wert4 wind, Wert2 pressure and
                // Wert3 humidity.
                Wert2_Wert2.Add(Wert1, Wert4, Wert2, Wert3);

                LayoutTitleTempInfo.Add(Icon);
                LayoutTitleTempInfo.Add(Temperatur);
                // The nested stacks are added through GetMainView, not as the CStackLayout objects
                // themselves.
                LayoutTitleTempInfo.Add(Title1_Wert1.GetMainView());
                LayoutTitleTempInfo.Add(Wert2_Wert2.GetMainView());

                LayoutMain.Add(TopText);
                LayoutMain.Add(TimeText);
                LayoutMain.Add(LayoutTitleTempInfo.GetMainView());

                // The row's root is also returned through GetMainView.
                return LayoutMain.GetMainView();
            });

            return Result;
        }
    }
}
