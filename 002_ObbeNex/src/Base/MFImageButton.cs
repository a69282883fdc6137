/*
 * Turns an image into a tappable button: a tap gesture recognizer added in the constructor calls
 * DoActionNow, which hands the press effect and Command.Execute with CommandParameter to this
 * instance's CVerhindereMultiTap. Taps that arrive while that runs, or within its delay
 * afterwards, are dropped, and nothing happens while Command is null.
 */
using System.Windows.Input;

using Microsoft.Maui.Controls;

using Label = Microsoft.Maui.Controls.Label;

namespace ObbeNex.Base
{
    public class MFImageButton : Image
    {
        private CVerhindereMultiTap m_VerhindereMultiTap = new CVerhindereMultiTap();
        public MFImageButton()
        {
            Initialize();
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(ImageButton));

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

        public async void DoActionNow()
        {
            if (Command != null)
            {
                // Execute is async void and is not awaited, so DoActionNow returns before the
                // press effect and the command have run.
                m_VerhindereMultiTap.Execute(this, async () =>
                 {
                     await CCommon.ShowPress(this);
                     Command.Execute(CommandParameter);
                 });
            }
        }

        private ICommand TransitionCommand => new Command(() => DoActionNow());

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
