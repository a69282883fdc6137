using ObbeNex.Base;
using ObbeNex.DocView;
using PlattformSpecific;

namespace ObbeNex.Pages
{
    // diese Seite soll wie bei WeChat, aber übergreifend für alle wichtigen Mitteilungen der App,
    // eine Information bieten
    // primär (vorerst fast ausschließlich) für Hinweise, dass der User die App aktivieren soll,
    // für die energiesparendenen Möglichkeiten, die Batterieleistung zu schonen
    // später kann auch für andere Informationen, die ad hoc eingeblendet werden soll, genutzt werden,
    // z.B. ob Bluetooth an ist

    class CWichtigeInformationAnAnwenderView : CContentView
    {
        /// <summary>
        /// Owning page; supplies the page-specific battery message and the notification-off icon
        /// text, which are consulted before the platform defaults.
        /// </summary>
        PageBaseWithProgress m_Parent;

        public CWichtigeInformationAnAnwenderView(PageBaseWithProgress _Parent) : base()
        {
            m_Parent = _Parent;
        }


        protected override void OnAppearing()
        {
            // das OnAppResumed ist für die evtl. über die Konfiguration eingestellte Batterieoptimierung
            // wichtig, da nach Aufruf der entsprechenden Einstellungen, diese OnAppearing aufgerufen wird
            // und wir dann aktualisieren müssen (wenn die Batterieoptimierung für die App ausgestellt ist
            // soll die Meldung verschwinden - FALLS DIE APP NICHT in den Hintergrund geht)
            CObject.ASSERT(BaseMauiApplicationLifecycle.m_bBaseMauiApplicationLifecycleInitialized);
            // Subscribed here and removed in OnDisappearing, so returning from the settings screen
            // refreshes the notices only while this view is shown.
            BaseMauiApplicationLifecycle.OnAppResumed += OnAppResumed;
            base.OnAppearing();
        }

        private void OnAppResumed(object sender, EventArgs e)
        {
            UpdateUI();
        }

        protected override void OnDisappearing()
        {
            // Without this the static event would keep the view alive and call UpdateUI on a view
            // that is no longer shown.
            BaseMauiApplicationLifecycle.OnAppResumed -= OnAppResumed;
            base.OnDisappearing();
        }


        volatile bool run = false;

        /// <summary>
        /// Battery notice comes before the notification notice; if neither applies, a single text
        /// entry is added so the list is never empty.
        /// </summary>
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            AddFrameContentList_BatteryOptimizationInformation(content);
            AddFrameContentList_NotificationInformation(content);

            if(content.Count == 0)
            {
                content.Add( new CFrameContent_SimpleText(this, "", "Keine wichtigen Informationen vorhanden.") );
                return;
            }
        }


        /// <summary>
        /// Adds the notice only when the platform offers the information and battery optimization
        /// is currently on; turning it off in the settings makes the notice disappear after the
        /// next UpdateUI.
        /// </summary>
        public void AddFrameContentList_BatteryOptimizationInformation(List<CFrameContent> content)
        {
            if (!CPlattformSpecific.HabeBatteryOptimizationInformation()) return;

            if (!CPlattformSpecific.BatteryOptimizationAngeschaltet()) return;

            string SubText = m_Parent.GetMessageTextBatteryOptimization();
            // The page text wins; the platform text is the fallback, and with neither no notice is
            // added.
            if (string.IsNullOrEmpty(SubText))
            {
                SubText = CPlattformSpecific.GetMessageTextBatteryOptimization();
                if (string.IsNullOrEmpty(SubText)) return;
            }

            Action Handler = () =>
            {
                // UpdateUI is handed to the platform call so the list can be rebuilt after the
                // settings are changed; a false result means the settings screen could not be
                // opened.
                if (!CPlattformSpecific.StarteKonfigurationTextBatteryOptimization(UpdateUI))
                {
                    _ = DisplayAlert("Hinweis", "Fehler beim Starten der Konfiguration", "OK");
                }
            };

            List<CFrameContent_ActionListItem> ActionItmes = new List<CFrameContent_ActionListItem>()
            {
                new CFrameContent_ActionListItem("", "Konfiguration", Handler)
            };

            content.Add(new CFrameContent_ActionList(this, ActionItmes, "Energiesparen", SubText));
        }

        /// <summary>
        /// Adds the notice only when notifications are off; unlike the battery text, the message
        /// always comes from the platform, and the page only appends an icon text on its own line.
        /// </summary>
        public void AddFrameContentList_NotificationInformation(List<CFrameContent> content)
        {
            if (!CPlattformSpecific.HabeNotificationInformation()) return;

            if (CPlattformSpecific.NotificationInformationAngeschaltet()) return;

            string SubText = CPlattformSpecific.GetMessageTextNotificationInformation();
            if (string.IsNullOrEmpty(SubText)) return;

            string strIconGrafik = m_Parent.ZeigeNotificationAusgeschaltetIcon();
            if (!string.IsNullOrEmpty(strIconGrafik))
            {
                SubText += "\n";
                SubText += strIconGrafik;
            }

            // The platform returns an error text plus an optional follow-up action; without an
            // action only the error is shown, otherwise the user can confirm to run it.
            Action Handler = async () =>
            {
                (string Fehler, Action Handler, string Aktion) Result = CPlattformSpecific.StarteKonfigurationNotificationInformation(UpdateUI);
                if (!string.IsNullOrEmpty(Result.Fehler))
                {
                    if (Result.Handler == null)
                    {
                        await DisplayAlert("Hinweis", "Fehler beim Starten der Konfiguration.\n"+Result.Fehler, "OK");
                    }
                    else
                    {
                        string Button = Result.Aktion;
                        // Fallback caption when the platform gives an action without a button
                        // text.
                        if (string.IsNullOrEmpty(Button))
                        {
                            Button = "Ausführen";
                        }
                        if (await DisplayAlert("Hinweis", Result.Fehler, Button, "Schließen"))
                        {
                            Result.Handler.Invoke();
                        }
                    }
                }
            };

            List<CFrameContent_ActionListItem> ActionItmes = new List<CFrameContent_ActionListItem>()
            {
                new CFrameContent_ActionListItem("", "Konfiguration", Handler)
            };

            content.Add(new CFrameContent_ActionList(this, ActionItmes, "Benachrichtigungen", SubText));
        }


        public override string GetPageSubTitle()
        {
            return "wichtige Informationen";
        }
    }
}
