/*
 * Builds a list-cell template for one handy call: a heading, a thin spacer, then a row with a
 * call-type icon beside two stacked text lines. Text, icon name and background colour come from
 * bindings on each item. The icon name goes through the shared image converter to become an image
 * source.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace MFAnrufliste.DataTemplates
{
    class DataTemplate_HandyAnrufliste : DataTemplate_UeberschriftZeitKlassifizierung
    {
        public static DataTemplate Create()
        {
            DataTemplate AbsoluteLayoutTemplate = new DataTemplate(() =>
            {
                CLabel Label1 = MFViewCell.CreateTransparentLabel("");
                Label1.LineBreakMode = LineBreakMode.TailTruncation;
                // Long first lines are cut at the end rather than wrapped, so the line keeps to
                // one row.
                Label1.SetBinding(Label.TextProperty, "m_Zeile1Text", mode: BindingMode.Default);

                CLabel Label2 = MFViewCell.CreateTransparentLabel("");
                Label2.HorizontalTextAlignment = TextAlignment.End;
                Label2.SetBinding(Label.TextProperty, "m_Zeile2Text", mode: BindingMode.Default);

                CLabel LabelSpacer = MFViewCell.CreateTransparentLabel("");
                // Dividing the default font size by four turns this empty label into a small
                // vertical gap between the heading and the call row.
                LabelSpacer.FontSize /= 4;

                CStackLayout HoriSt1 = new CStackLayout()
                {
                    BackgroundColor = Colors.Transparent,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                };
                HoriSt1.Add(Label1, Label2);

                // The icon side length is derived from 24 through GetAnzeigeGroesse. Width and
                // height share this value, so the icon stays square.
                int ImgSize = CProgrammKonfigurationBase.GetAnzeigeGroesse(24);
                Image ImageAnrufTyp = new Microsoft.Maui.Controls.Image()
                {
                    BackgroundColor = Colors.Transparent,
                    WidthRequest = ImgSize,
                    HeightRequest = ImgSize,
                    Aspect = Aspect.AspectFit,
                };
                ImageAnrufTyp.SetBinding(Image.SourceProperty, "m_CallTypeImgRes", mode: BindingMode.Default,
                    converter: GetAnruflisteImageSourceFromName.Current);

                CStackLayout HoriSt2 = new CStackLayout()
                {
                    BackgroundColor = Colors.Transparent,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                };
                // The icon is added first, so it sits to the left of the text column.
                HoriSt2.Add(ImageAnrufTyp, HoriSt1.GetMainView());

                CStackLayout VertiSt2 = new CStackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                };
                VertiSt2.Add(CreateLabelUeberschrift(), LabelSpacer, HoriSt2.GetMainView());
                // The background binding sits on the outermost view, so the item's BkColor fills
                // the whole cell.
                VertiSt2.GetMainView().SetBinding(VisualElement.BackgroundColorProperty, "BkColor", mode: BindingMode.Default);
                return VertiSt2.GetMainView();
            });
            return AbsoluteLayoutTemplate;
        }
    }
}
