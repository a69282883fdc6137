/*
 * Creates the cell template for the call list. Each cell gets a vertical stack of the base heading
 * label, a small spacer and two tail-truncated labels bound to m_Zeile1Text and m_Zeile2Text, with
 * the second aligned to the end.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;

namespace PelbeRen.Anrufmonitor.DataTemplates
{
	class DataTemplate_Anrufliste : DataTemplate_UeberschriftZeitKlassifizierung
	{
        public static DataTemplate Create()
        {
            // The factory runs for every cell created, so each cell gets its own labels and
            // bindings.
            DataTemplate result = new DataTemplate(() =>
            {
                var label_text = MFViewCell.CreateTransparentLabel("");
                label_text.LineBreakMode = Microsoft.Maui.LineBreakMode.TailTruncation;
                label_text.SetBinding(CLabel.TextProperty, "m_Zeile1Text");

                var label_info_einwahl = MFViewCell.CreateTransparentLabel("");
                label_info_einwahl.HorizontalTextAlignment = TextAlignment.End;
                label_info_einwahl.LineBreakMode = Microsoft.Maui.LineBreakMode.TailTruncation;
                label_info_einwahl.SetBinding(CLabel.TextProperty, "m_Zeile2Text");

                var label_leer = MFViewCell.CreateTransparentLabel("");
                // A quarter of the default font size makes the empty spacer label a narrow gap
                // under the heading.
                label_leer.FontSize = label_leer.FontSize / 4.0;

                var stack_label = new CStackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                var label_ueberschrift = CreateLabelUeberschrift();

                stack_label.Add(label_ueberschrift, label_leer, label_text, label_info_einwahl);

                return stack_label.GetMainView();
            });
            return result;
        }
    }
}
