/*
 * Application root: creates the Shell as main page, passes each window built by the base class
 * through BaseMauiApplicationLifecycle.UpdateCreatedWindow before returning it, and tells
 * COSStatusBar once the app has started.
 */
using System.CodeDom.Compiler;
using Microsoft.Maui.Controls.Xaml;

namespace MFAnrufliste
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Microsoft.Maui.Controls.Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new AppShell();
        }

        protected override Microsoft.Maui.Controls.Window CreateWindow(Microsoft.Maui.IActivationState? activationState)
        {
            return ObbeNex.Base.BaseMauiApplicationLifecycle.UpdateCreatedWindow(base.CreateWindow(activationState));
        }

        protected override void OnStart()
        {
            base.OnStart();
            ObbeNex.App.COSStatusBar.OnAppStarted();
        }
    }
}
