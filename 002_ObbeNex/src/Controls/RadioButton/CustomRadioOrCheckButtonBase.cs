/*
 * Abstract base that lays out a check mark and a text label in a one-row grid with an auto-sized
 * and a star-sized column. A tap anywhere on the grid calls the derived OnClick. Checked keeps the
 * mark in step and raises CheckedChanged only when the value actually changes.
 */
using System;
using Microsoft.Maui.Controls;
using ObbeNex.Base;


namespace ObbeNex.Controls.RadioButton
{
    public abstract class CustomRadioOrCheckButtonBase : CNewGrid
    {
        /// <summary>
        /// MFRadioButtonGroup uses this as the button's identity, set to its position in
        /// ItemsSource.
        /// </summary>
        public int m_ID
        {
            get;set;
        }
        public event EventHandler<bool> CheckedChanged;

        private RadioCheckMark m_CheckMark;
        private CLabel m_Label;

        private bool _Checked;
        public bool Checked
        {
            get => _Checked;
            set
            {
                // The equality check stops repeated assignments of the same value from raising
                // CheckedChanged again.
                if (_Checked != value)
                {
                    _Checked = value;
                    m_CheckMark.m_Checked = _Checked;
                    CheckedChanged?.Invoke(this, value);
                }
            }
        }

        public string Text
        {
            get => m_Label.Text;
            set => m_Label.Text = value;
        }

        public CustomRadioOrCheckButtonBase()
        {
            m_CheckMark = new RadioCheckMark();
            m_Label = CCommon.CreateTextLabel("");


            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Start;


            AddRowDefinition(GridLength.Auto);            
            AddColumnDefinition(GridLength.Auto);
            AddColumnDefinition(GridLength.Star);

            Add(m_CheckMark, 0, 0);
            Add(m_Label, 1, 0);

            CCommon.AddTapGesture(this, OnClick);
        }

        protected abstract void OnClick();
    }
}
