/*
 * A page that shows a fixed title as its subtitle and a text body in a label wrapped in a vertical
 * scroll view, so text longer than the screen can be scrolled. Both values are set once in the
 * constructor.
 */
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using PlattformSpecific;
using ObbeNex.DocView;
using ObbeNex.Base;
using ObbeNex.Controls;

namespace ObbeNex.Pages
{
    public class PageShowText : CBaseView
    {
        string m_Text;
        string m_Title;

        public PageShowText(string _Title, string _Text)
        {
            m_Title = _Title;
            m_Text = _Text;
        }

        public override string GetPageSubTitle()
        {
            return m_Title;
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            // Each AddContent call creates a new label and scroll view from the stored text.
            CLabel Lbl = CCommon.CreateTextLabel(m_Text);
            Lbl.HorizontalOptions = LayoutOptions.FillAndExpand;
            Lbl.VerticalOptions = LayoutOptions.FillAndExpand;

            Parent.Add(new CScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = Microsoft.Maui.ScrollOrientation.Vertical,
                Content = Lbl
            });
        }
    }
}
