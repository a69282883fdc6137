/*
 * A square check mark canvas sized to the default font size. Its bindable checked state triggers a
 * repaint, and the state reaches the base class's drawing through IsChecked.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.Controls.RadioButton;

namespace ObbeNex.Controls
{
    public class CheckButtonDrawing : BaseRadioCheckMarkCanvsaView
    {
        public static readonly BindableProperty CheckedProperty = Microsoft.Maui.Controls.BindableProperty.Create("m_Checked", typeof(bool), typeof(CheckButtonDrawing),
            propertyChanged: OnCheckedChanged, defaultValue: false, defaultBindingMode: BindingMode.OneWay);

        public bool m_Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set => SetValue(CheckedProperty, value);
        }

        public CheckButtonDrawing()
        {
            this.WidthRequest = CCommon.DefaultCtrlFontSize;
            this.HeightRequest = CCommon.DefaultCtrlFontSize;
        }
        
        /// <summary>
        /// Each change of m_Checked invalidates the surface so the mark is redrawn in its new
        /// state.
        /// </summary>
        static void OnCheckedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CheckButtonDrawing)bindable).InvalidateSurface();
        }

        protected override bool IsChecked()
        {
            return m_Checked;
        }
    }
}
