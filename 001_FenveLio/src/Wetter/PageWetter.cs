/*
 * Shows a weather forecast for the device's current position. LadeDaten_CanBlock first determines
 * the position, then queries both configured server URLs in parallel and keeps the first response
 * that succeeds with data, cancelling the other through the shared CancellationTokenSource.
 * SetData turns that response into WetterItem entries and a place text. AfterLoadData_UITask then
 * either shows the collected errors or fills the list, and stores the provider and action the
 * response reports. Provider menu entries and action shortcut buttons change the stored choice and
 * call Reload, which runs the same path again; the abort button stops a running load.
 */
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Data;
using ObbeNex.Pages;
using ObbeNex.Stammdaten;
using PlattformSpecific;
using System.Text;
using System.Threading.Tasks;
using WebServerBase.Datenaktualisierung;

namespace FenveLio.Wetter
{
    public class PageWetter : ObbeNex.Pages.PageBaseWithProgress
    {
        protected MFWetterListView m_ListView;

        protected CLabel m_EmptyCtrl;

        protected CLabel m_LblOrt;

        protected List<WetterItem> m_WetterItems;

        protected WebServerDataXml_Wetter m_XmlData_Wetter;

        /// <summary>
        /// Set in LadeDaten_CanBlock before the downloads start; both the request coordinates and
        /// the fallback place text read it.
        /// </summary>
        private Microsoft.Maui.Devices.Sensors.Location m_CurrentLocation;

        private string m_Ort;

        /// <summary>
        /// Set by OnCancel so that AfterLoadData_UITask leaves the view unchanged after a user
        /// abort; reset at the start of each load and after a successful one.
        /// </summary>
        private bool m_bIsManualCancellationRequested = false;

        /// <summary>
        /// Shared with both downloads; cancelling it stops the slower one once a result is taken or
        /// the user aborts. It is replaced on each load because a cancelled source cannot be reset.
        /// </summary>
        private CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Errors gathered during one load, one per failed step or URL; a non-empty list makes
        /// AfterLoadData_UITask show them instead of data.
        /// </summary>
        protected List<CSuccessResult> m_ErrorResultArray = new List<CSuccessResult>();

        /// <summary>
        /// True until the first load has been shown; while it is true, cancelling closes the page
        /// because there is nothing to display yet.
        /// </summary>
        private bool bFirstInitializingData = true;

        public PageWetter()
        {
            this.m_bHasShortcutPageSchliessen = true;
            this.m_ToolbarOben.m_bHasMenuOption = true;
            this.m_bAlwaysShowToolbarUnten = true;

            this.m_ListView = new MFWetterListView(this);
            this.m_ListView.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.m_ListView.VerticalOptions = LayoutOptions.FillAndExpand;
            m_ListView.ItemTemplate = new(() =>
            {
                return DataTemplate_WetterItem.Create(this);
            });

            m_EmptyCtrl = CCommon.CreateTextLabel("");
            m_EmptyCtrl.HorizontalOptions = LayoutOptions.FillAndExpand;
            m_EmptyCtrl.VerticalOptions = LayoutOptions.FillAndExpand;
            m_EmptyCtrl.HorizontalTextAlignment = TextAlignment.Center;
            m_EmptyCtrl.VerticalTextAlignment = TextAlignment.Center;
            // Hidden until ShowFehler puts a message into it.
            m_EmptyCtrl.IsVisible = false;

            m_LblOrt = CCommon.CreateLabel("");
            m_LblOrt.FontSize *= 2;
            m_LblOrt.HorizontalOptions = LayoutOptions.Center;
            m_LblOrt.VerticalOptions = LayoutOptions.Center;

            m_EmptyCtrl.HorizontalTextAlignment = TextAlignment.Center;
            m_EmptyCtrl.VerticalTextAlignment = TextAlignment.Center;

            // Wires the progress view's abort button to OnCancel.
            this.m_CtrlProgressContainer.AddAbbrechen(OnCancel);
        }

        public override string GetPageSubTitle()
        {
            return "Wetter";
        }

        /// <summary>
        /// Virtual, so subclasses may supply a different place text. The geodata master data is
        /// loaded synchronously and the entry nearest to the current position is picked; only an
        /// entry closer than 50 km replaces the coordinate text, e.g. one 12 km away gives its
        /// place name, one 60 km away keeps the coordinates.
        /// </summary>
        protected virtual string GetCurrentOrtText()
        {
            // die Position der Station ist nicht vorhanden, daher wird nach einer bekannten GPS Stammdaten-Position gesucht
            // ist die nicht vorhanden werden noch hier die Koordinaten ausgegeben
            string Ort = string.Format("Lat {0:0.00}° Long {1:0.00}°", m_CurrentLocation.Latitude, m_CurrentLocation.Longitude);

            CStammdaten_Geodaten_Binary GeodatenStammdaten = new CStammdaten_Geodaten_Binary();
            Task<CSuccessResult> Task = GeodatenStammdaten.LadeStammdaten();
            Task.Wait();
            if (CSuccessResult.Success(Task.Result))
            {
                double aChildDist = 0;
                CGeodatenItem_Binary? aChild = null;

                foreach (CGeodatenItem_Binary aGeoDatenItem in GeodatenStammdaten.m_ItemArray)
                {

                    Microsoft.Maui.Devices.Sensors.Location LocSpeL = new Microsoft.Maui.Devices.Sensors.Location(aGeoDatenItem.m_Breite, aGeoDatenItem.m_Laenge);

                    try
                    {
                        // Distanz einer GPS Location von der Stammdaten-Position ermitteln
                        double dist = m_CurrentLocation.CalculateDistance(LocSpeL, Microsoft.Maui.Devices.Sensors.DistanceUnits.Kilometers);

                        // The null check lets the first item set the baseline distance; an item
                        // whose distance calculation throws is skipped by the empty catch.
                        if (aChild == null || dist < aChildDist)
                        {
                            aChildDist = dist;
                            aChild = aGeoDatenItem;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                if (aChild != null && aChildDist < 50)
                {
                    Ort = aChild.m_Ort;
                }
            }
            return Ort;
        }

        /// <summary>
        /// Appends one WetterItem per forecast entry to m_WetterItems, which must already exist
        /// (SetData creates it). The icon index is accepted only from 0 to count-1: with 3 icons,
        /// an index of 3 or -1 leaves the icon null.
        /// </summary>
        protected void AddWetterErgebnis(XmlWetterErgebnis Daten)
        {
            foreach (XmlWetterErgebnisItem Item in Daten.m_XmlItemArray.GetList())
            {
                XmlWetterErgebnisIconItem? Icon = null;
                if (Item.m_XmlWetterIconReferenz.Value >= 0 && Item.m_XmlWetterIconReferenz.Value < Daten.m_XmlIconItemArray.GetList().Count)
                {
                    Icon = Daten.m_XmlIconItemArray.GetList()[Item.m_XmlWetterIconReferenz.Value];
                }

                WetterItem wetterItem = new(this, Daten, Item, Icon);
                m_WetterItems.Add(wetterItem);
            }
        }

        /// <summary>
        /// Pairs the outcome of one URL download with its data; m_XmlData is null on every failure
        /// path.
        /// </summary>
        internal class CLadeDatenSuccess
        {
            internal WebServerDataXml_Wetter? m_XmlData;
            internal CSuccessResult m_SuccessResult;

            internal CLadeDatenSuccess(CSuccessResult _SuccessResult, WebServerDataXml_Wetter? _XmlData)
            {
                m_SuccessResult = _SuccessResult;
                m_XmlData = _XmlData;
            }
        }

        /// <summary>
        /// Runs on one worker task per URL. It returns a labelled error at once if the load is
        /// already cancelled or the URL is empty; otherwise it posts the stored provider and action
        /// plus the current coordinates, so m_CurrentLocation must be set beforehand. Failures are
        /// prefixed with the label, e.g. "URL 2: " followed by the download's message.
        /// </summary>
        private CLadeDatenSuccess LadeDaten_CanBlock_URL(string _BezeichnungUrl, string _Url, string _UrlZertifikatFingerabdruck)
        {
            if (cancelTokenSource.IsCancellationRequested == true)
            {
                return new CLadeDatenSuccess(CSuccessResult.Fehler(string.Format("{0}: Abbruch durch Benutzer", _BezeichnungUrl)), null);
            }

            if (string.IsNullOrEmpty(_Url))
            {
                return new CLadeDatenSuccess(CSuccessResult.Fehler(string.Format("{0}: nicht angegeben", _BezeichnungUrl)), null);
            }

            CAssistentSchritt_DatenaktualisierungWetter assistenSchritt = new CAssistentSchritt_DatenaktualisierungWetter(new CAssistentMainPage());

            Datenaktualisierung_Wetter Daten = new Datenaktualisierung_Wetter(assistenSchritt);
            // Hands over the page's token source so that cancelling it also reaches this download.
            Daten.cancelTokenSource = cancelTokenSource;

            Daten.m_PostDaten.m_Provider = PageWetterDarstellungDaten.Current.m_PropWetterProvider.GetValueAsString();
            Daten.m_PostDaten.m_Aktion = PageWetterDarstellungDaten.Current.m_PropWetterAktion.GetValueAsString();
            Daten.m_PostDaten.m_Latitude = m_CurrentLocation.Latitude;
            Daten.m_PostDaten.m_Longitude = m_CurrentLocation.Longitude;

            Daten.SetUrlData(_BezeichnungUrl, _Url, _UrlZertifikatFingerabdruck);

            // Downloads durchführen
            CSuccessResult SuccessResult = Daten.DownloadNow();
            if (CSuccessResult.Success(SuccessResult))
            {
                return new CLadeDatenSuccess(SuccessResult, Daten.m_XmlData); ;// das erste Ergebnis wird verwendet
            }
            return new CLadeDatenSuccess(CSuccessResult.Fehler(string.Format("{0}: {1}", _BezeichnungUrl, CSuccessResult.GetFehlermeldung(SuccessResult))), null);
        }

        private CLadeDatenSuccess LadeDaten_CanBlock_URL1()
        {
            return LadeDaten_CanBlock_URL("URL 1", WebServerBase.Zugangsdaten.CZugangsdaten.Current.m_Url1, WebServerBase.Zugangsdaten.CZugangsdaten.Current.m_Url1ZertifikatFingerprint);
        }

        private CLadeDatenSuccess LadeDaten_CanBlock_URL2()
        {
            return LadeDaten_CanBlock_URL("URL 2", WebServerBase.Zugangsdaten.CZugangsdaten.Current.m_Url2, WebServerBase.Zugangsdaten.CZugangsdaten.Current.m_Url2ZertifikatFingerprint);
        }

        /// <summary>
        /// Prefers the last known position while it is less than 5 minutes old, e.g. one taken 3
        /// minutes ago is returned at once; otherwise it waits for a fresh fix. A missing fix or
        /// any exception leaves a message in Fehlermeldung, and the exception path returns null.
        /// </summary>
        protected static Microsoft.Maui.Devices.Sensors.Location GetCurrentGPSLocationNow(ref string Fehlermeldung)
        {
            try
            {
                // erst mal die letzte vorhandene GPS-Position verwenden, wenn diese Zeitlich nicht sehr weit weg ist
                Task<Microsoft.Maui.Devices.Sensors.Location?> aTask = Microsoft.Maui.Devices.Sensors.Geolocation.GetLastKnownLocationAsync();
                aTask.Wait();
                if (aTask.Result != null)
                {
                    Microsoft.Maui.Devices.Sensors.Location? aResult = aTask.Result as Microsoft.Maui.Devices.Sensors.Location;
                    if (aResult != null)
                    {
                        if ((DateTimeOffset.Now - aResult.Timestamp).TotalMinutes < 5)
                        {
                            return aResult;
                        }
                    }
                }

                aTask = Microsoft.Maui.Devices.Sensors.Geolocation.GetLocationAsync();
                aTask.Wait();
                if (aTask.Result == null)
                {
                    Fehlermeldung = "Keine aktuelle GPS-Position";
                }
                return aTask.Result;
            }
            catch (Exception e)
            {
                Fehlermeldung = e.Message;
            }
            return null;
        }

        /// <summary>
        /// Hook so that subclasses can supply a position other than the device GPS.
        /// </summary>
        protected virtual Microsoft.Maui.Devices.Sensors.Location? GetLocationNow(ref string Fehlermeldung)
        {
            return GetCurrentGPSLocationNow(ref Fehlermeldung);
        }

        /// <summary>
        /// Starts a fresh item list each time, so a reload does not keep old rows; a null argument
        /// is recorded as an error. The station name from the response is preferred; when it is
        /// empty, the place is derived from the position, which blocks while the geodata loads.
        /// </summary>
        private void SetData(WebServerDataXml_Wetter XmlData)
        {
            m_XmlData_Wetter = XmlData;
            m_WetterItems = new List<WetterItem>();

            if (m_XmlData_Wetter == null)
            {
                m_ErrorResultArray.Add(CSuccessResult.Fehler("interner Fehler. Keine Daten in PageWetter::SetData"));
                return;
            }

            AddWetterErgebnis(m_XmlData_Wetter.m_XmlWetterErgebnis);

            m_Ort = m_XmlData_Wetter.m_XmlWetterErgebnis.m_XmlStationName.Value;
            if (string.IsNullOrEmpty(m_Ort))
            {
                m_Ort = GetCurrentOrtText();
            }
        }

        /// <summary>
        /// Resets the error list and the abort flag, then stops with a recorded error if the
        /// connection is not of the web server type or if no position can be obtained.
        /// </summary>
        protected override void LadeDaten_CanBlock()
        {
            m_ErrorResultArray.Clear();
            m_bIsManualCancellationRequested = false;

            if (WebServerBase.Zugangsdaten.CZugangsdaten.IstVerbindungsTypWebServer == false)
            {
                m_ErrorResultArray.Add(CSuccessResult.Fehler("Verbindung via CALRIRO WebServer notwendig."));
                return;
            }

            string Fehlermeldung = "";
            m_CurrentLocation = GetLocationNow(ref Fehlermeldung);
            if (m_CurrentLocation == null)
            {
                if (string.IsNullOrEmpty(Fehlermeldung))
                {
                    Fehlermeldung = "GetLocationNow ohne Ergebnis aber auch ohne Fehlertext";
                }
                m_ErrorResultArray.Add(CSuccessResult.Fehler(Fehlermeldung));
                return;
            }

            // A new source is needed because OnCancel or a previous successful load may have
            // cancelled the old one, which would make both downloads return their abort error
            // immediately.
            cancelTokenSource = new CancellationTokenSource();

            // Both URLs are queried in parallel; each task reads cancelTokenSource when it runs,
            // after the replacement above.
            Task<CLadeDatenSuccess>[] tasks =
            {
                Task.Run(() => LadeDaten_CanBlock_URL1()),
                Task.Run(() => LadeDaten_CanBlock_URL2()),
            };

            List<Task<CLadeDatenSuccess>> aTasklist = new List<Task<CLadeDatenSuccess>>(tasks);
            // Handles the tasks in the order they finish. The first one that succeeds with data
            // cancels the other, discards errors from a URL that finished earlier (e.g. URL 1
            // failing before URL 2 succeeds) and sets the data; the remaining task is not awaited.
            // Otherwise its result is appended, so when both fail, both messages are shown.
            while (aTasklist.Count > 0)
            {
                Task<Task<CLadeDatenSuccess>> Antwort = Task.WhenAny(aTasklist);
                Antwort.Wait();
                Task<CLadeDatenSuccess> aTask1 = Antwort.Result;
                aTasklist.Remove(aTask1);

                CLadeDatenSuccess aSuccessResult = aTask1.Result;
                if (CSuccessResult.Success(aSuccessResult.m_SuccessResult))
                {
                    if (aSuccessResult.m_XmlData != null)
                    {
                        cancelTokenSource.Cancel();
                        m_ErrorResultArray.Clear();

                        SetData(aSuccessResult.m_XmlData);
                        this.m_bIsManualCancellationRequested = false;
                        return;
                    }
                }
                m_ErrorResultArray.Add(aSuccessResult.m_SuccessResult);
            }
        }

        private void ShowFehler(string Text)
        {
            m_EmptyCtrl.Text = Text;
            m_EmptyCtrl.IsVisible = true;
            m_LblOrt.IsVisible = false;
            m_ListView.IsVisible = false;
        }

        /// <summary>
        /// Does nothing after a user abort, so the previous view stays. Clearing
        /// bFirstInitializingData here means that later aborts no longer close the page.
        /// </summary>
        protected override void AfterLoadData_UITask()
        {
            if (m_bIsManualCancellationRequested == true)
            {
                return;
            }

            bFirstInitializingData = false;

            if (m_ErrorResultArray.Count != 0)
            {
                // Joins the errors with one message per line.
                StringBuilder Fehler = new StringBuilder("");
                for (int i = 0; i < m_ErrorResultArray.Count; i++)
                {
                    Fehler.AppendFormat("{0}\n", CSuccessResult.GetFehlermeldung(m_ErrorResultArray[i]));
                }
                ShowFehler(Fehler.ToString());
                return;
            }

            // das gewählte Provider/Aktion sichern
            if (m_XmlData_Wetter != null)
            {
                // Stores what the response reports rather than what was requested, so the next
                // load and the menus start from it.
                PageWetterDarstellungDaten.Current.m_PropWetterProvider.SetValueFromString(m_XmlData_Wetter.m_XmlWetterErgebnis.m_XmlProvider.Value);
                PageWetterDarstellungDaten.Current.m_PropWetterAktion.SetValueFromString(m_XmlData_Wetter.m_XmlWetterErgebnis.m_XmlAktion.Value);
                PageWetterDarstellungDaten.Current.SaveNow();

                // A server-side error text replaces the list even though the download itself
                // succeeded.
                if (!string.IsNullOrEmpty(m_XmlData_Wetter.m_XmlWetterErgebnis.m_XmlFehlermeldung.Value))
                {
                    ShowFehler(m_XmlData_Wetter.m_XmlWetterErgebnis.m_XmlFehlermeldung.Value);
                    return;
                }
            }

            if (m_WetterItems == null || m_WetterItems.Count == 0)
            {
                ShowFehler($"Keine Wetterdaten");
                return;
            }

            m_EmptyCtrl.IsVisible = false;

            m_LblOrt.Text = m_Ort;
            // The place label is hidden when no text could be determined.
            m_LblOrt.IsVisible = !string.IsNullOrEmpty(m_LblOrt.Text);
            m_ListView.IsVisible = true;
            m_ListView.ItemsSource = m_WetterItems;
        }

        /// <summary>
        /// All three controls are added once; only IsVisible decides which of them show.
        /// </summary>
        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            Parent.Add(m_LblOrt);
            Parent.Add(m_ListView);
            Parent.Add(m_EmptyCtrl);
        }

        /// <summary>
        /// Adds one checkable entry per available provider, checked when it matches the stored
        /// provider, then a separator; nothing is added before data has loaded. Each lambda
        /// captures its own foreach variable, so every entry selects its own provider.
        /// </summary>
        protected override void AddMenueEintraege()
        {
            base.AddMenueEintraege();

            if (m_XmlData_Wetter != null)
            {
                foreach (XmlWetterProvider Provider in m_XmlData_Wetter.m_XmlVerfuegbareProvider.GetList())
                {
                    bool bCheck = CCompare.CompareNoCase(Provider.m_XmlName.Value, PageWetterDarstellungDaten.Current.m_PropWetterProvider.GetValueAsString()) == 0;

                    AddMenuButtonCheck("Provider " + Provider.m_XmlName.Value, () => OnSelProvider(Provider.m_XmlName.Value), bCheck);

                    // die Aktionen werden nicht im Menü angegeben, da die Shrtcuts ohnehin im Toolbar unterhlab eingeblendet sind
                }

                m_Menu.Add(new CBoxView { Color = MFColors.m_MFBlau, HeightRequest = 2 });
            }
        }

        /// <summary>
        /// Adds one text button per action of the provider named in the current result; the action
        /// the result reports is underlined and marked selected. No buttons appear when that
        /// provider is missing from the available list.
        /// </summary>
        protected override void AddShortcutMenueEintraege()
        {
            if (m_XmlData_Wetter != null)
            {
                XmlWetterProvider? Provider = m_XmlData_Wetter.GetProvider(m_XmlData_Wetter.m_XmlWetterErgebnis.m_XmlProvider.Value);
                if (Provider != null)
                {
                    foreach (string Aktion in Provider.m_XmlAktionen.GetList())
                    {
                        LabelButton btn = AddShortcutTextButton(Aktion, () => OnSelAktion(Aktion));
                        btn.Padding = new Thickness(CCommon.DefaultIconSize / 2, 0);
                        btn.FontSize = CCommon.DefaultCtrlFontSize;

                        bool bSelected = CCompare.CompareNoCase(m_XmlData_Wetter.m_XmlWetterErgebnis.m_XmlAktion.Value, Aktion) == 0;
                        if (bSelected == true)
                        {
                            btn.TextDecorations = TextDecorations.Underline;
                        }
                        btn.ShowSelected(bSelected);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads only when the action actually changes; SaveNow is called for it in
        /// AfterLoadData_UITask, after the new load succeeds.
        /// </summary>
        private void OnSelAktion(string Aktion)
        {
            if (CCompare.CompareNoCase(Aktion, PageWetterDarstellungDaten.Current.m_PropWetterAktion.GetValueAsString()) != 0)
            {
                PageWetterDarstellungDaten.Current.m_PropWetterAktion.SetValueFromString(Aktion);
                Reload();
            }
        }

        /// <summary>
        /// Reloads only when the provider actually changes, with the same deferred save as
        /// OnSelAktion.
        /// </summary>
        private void OnSelProvider(string Provider)
        {
            if (CCompare.CompareNoCase(Provider, PageWetterDarstellungDaten.Current.m_PropWetterProvider.GetValueAsString()) != 0)
            {
                PageWetterDarstellungDaten.Current.m_PropWetterProvider.SetValueFromString(Provider);
                PageWetterDarstellungDaten.Current.m_PropWetterAktion.SetValueFromString(""); // bei Provider-Wechsel die Aktion zurücksetzen
                Reload();
            }
        }

        /// <summary>
        /// Marks the abort so that AfterLoadData_UITask leaves the view alone, and cancels both
        /// downloads through the shared token source. During the first load there is nothing to
        /// show, so the page closes.
        /// </summary>
        private void OnCancel()
        {
            this.m_bIsManualCancellationRequested = true;
            cancelTokenSource.Cancel();
            if (bFirstInitializingData == true)
            {
                CloseNow();
            }
        }

        /// <summary>
        /// Empty hook that subclasses can override to react to an item.
        /// </summary>
        public virtual void Execute(WetterItem Item)
        {
        }

        /// <summary>
        /// The default false hides the place on every WetterItem; subclasses can return true to
        /// show it.
        /// </summary>
        public virtual bool OrtJeWetterItemVisible()
        {
            return false;
        }
    }
}
