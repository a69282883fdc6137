/*
 * A ViewCell whose view background binds to the item's BkColor, plus static factories for
 * transparent labels and label buttons used inside rows. The constructor is private, so cells can
 * only be created from within the class.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;


namespace ObbeNex.Controls
{
    public class MFViewCell : ViewCell
    {
        private MFViewCell(View MainView)
        {
            View = MainView; ;
            MainView.SetBinding(VisualElement.BackgroundColorProperty, "BkColor");

        }

        /// <summary>
        /// Fills the cell and stays transparent so the row's bound background shows through, with
        /// text centred vertically and aligned to the start.
        /// </summary>
        public static CLabel CreateTransparentLabel(string Text = "")
        {
            CLabel l = CCommon.CreateTextLabel(Text);


            l.VerticalOptions = LayoutOptions.Fill;
            l.HorizontalOptions = LayoutOptions.Fill;


            l.VerticalTextAlignment = TextAlignment.Center;

            l.BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent;


            l.HorizontalTextAlignment = TextAlignment.Start;

            return l;
        }

        public static LabelButton CreateTransparentLabelButton()
        {
            LabelButton l = CCommon.CreateTextLabelButton();

            l.VerticalOptions = LayoutOptions.Center;
            l.BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent;

            return l;
        }
    }
}
