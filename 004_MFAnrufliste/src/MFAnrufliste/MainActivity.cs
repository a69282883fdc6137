/*
 * Android launcher activity: on creation it registers itself with the global context list, makes
 * sure the platform features are set up, and then reads start data from the launching intent.
 * Because the launch mode is SingleTop, later intents for the running activity arrive through
 * OnNewIntent and take the same path.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace MFAnrufliste
{
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : PlattformSpecific.Android.AndroidMainActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Runs before base.OnCreate, so the activity is already registered with
            // CGlobalContextVerwaltung_Android while the base class does its creation work.
            PlattformSpecific.Android.CGlobalContextVerwaltung_Android.AddActivity(this);

            base.OnCreate(bundle);
            MFAnrufliste.Droid.Base.CSpecialAnruflisteFeatures_Android.InitGlobalBeiBedarf();
            BehandleStartDaten(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            BehandleStartDaten(intent);
        }

        /// <summary>
        /// A tapped widget row: the running main page opens that call; before the first main page
        /// exists, the Shell builds it with the start data.
        /// </summary>
        private void BehandleStartDaten(Intent intent)
        {
            PlattformSpecific.Base.CStartApplicationWithData StartData = MFAnrufliste.Droid.Base.CStartApplicationWithData_AndroidMain_Anrufliste.Create(intent);
            // Null start data is ignored; replacing the template assumes the Shell has at least
            // one item on each of its three levels.
            if (StartData != null && MainPage.m_Current != null)
                StartData.BehandleStart(MainPage.m_Current);
            else if (StartData != null && Microsoft.Maui.Controls.Application.Current?.MainPage is Shell Shell)
                Shell.Items[0].Items[0].Items[0].ContentTemplate = new DataTemplate(() => new MainPage(StartData));
        }
    }
}
