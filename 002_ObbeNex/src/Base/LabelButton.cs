/*
 * Makes a label act like a button: a tap gesture recognizer added in the constructor calls
 * DoActionNow, which plays the press effect from CCommon.ShowPress and then executes Command with
 * CommandParameter. Unlike MFImageButton, taps are not filtered, so each tap runs the command.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;
using ObbeNex.Controls;

using View = Microsoft.Maui.Controls.View;

namespace ObbeNex.Base
{
    public class LabelButton : CLabel
    {

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(Microsoft.Maui.Controls.ImageButton));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }


        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(ImageButton));

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public LabelButton()
        {
            Initialize();
        }

        public async void DoActionNow()
        {
            await CCommon.ShowPress(this);
            if (Command != null)
            {
                Command.Execute(CommandParameter);
            }
        }

        private ICommand TransitionCommand => new Command(() => DoActionNow());

        /// <summary>
        /// Each call adds another recognizer, so calling this again after the constructor makes one
        /// tap run the action twice.
        /// </summary>
        public void Initialize()
        {
            GestureRecognizers.Add(new TapGestureRecognizer() { Command = TransitionCommand });

        }

        public void ShowSelected(bool bSelected)
        {
            BackgroundColor = bSelected ? MFColors.m_MenuBtnBkSelected : MFColors.m_MenuBk;
        }
    }
}
