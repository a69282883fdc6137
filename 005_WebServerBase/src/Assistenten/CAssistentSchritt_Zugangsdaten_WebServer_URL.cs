/*
 * Wizard step for the server address: a required main URL, an optional alternative URL, and
 * certificate fingerprint fields that appear only for URLs using https. The nested URL input
 * reports to this step when its text switches between https and not https. UpdateControls then
 * sets the visibility of the hint text and the two fingerprint fields. The nested fingerprint
 * input can copy CDownloadImmediate.m_LastServerCertHash into its field after a yes/no prompt, and
 * OnReEnter refreshes that offer. CanLeave validates both URLs, then only the visible
 * fingerprints, then calls the base check.
 */
using ObbeNex.Controls;
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObbeNex.Download;

namespace WebServerBase.Assistenten
{
    public class CAssistentSchritt_Zugangsdaten_WebServer_URL : ObbeNex.AssistentBase.CAssistentSchritt_BaseDialog
    {
        public CDialogFrame_EingabeURL m_URL1;
        public CDialogFrame_EingabeURL m_URL2;
        public CDialogFrame_SimpleText m_HinweistextFingerprint;
        public CDialogFrame_EingabeFingerprint m_URL1Fingerprint;
        public CDialogFrame_EingabeFingerprint m_URL2Fingerprint;
        CAssistentMainPage_Zugangsdaten m_PageZugangsdaten;
        /// <summary>
        /// Shared between the URL titles and the fingerprint titles, so each fingerprint field
        /// names the connection it belongs to.
        /// </summary>
        private const string strTitleURL1 = "Hauptverbindung";
        private const string strTitleURL2 = "alternative Verbindung";

        public CAssistentSchritt_Zugangsdaten_WebServer_URL(CAssistentMainPage_Zugangsdaten _Parent)
            : base(_Parent, "URL")
        {
            m_URL1 = new CDialogFrame_EingabeURL(this, "URL " + strTitleURL1, false);
            // The last argument true lets the alternative URL stay empty; the main URL has no such
            // exemption.
            m_URL2 = new CDialogFrame_EingabeURL(this, "URL " + strTitleURL2, true);
            m_HinweistextFingerprint = new CDialogFrame_SimpleText("Optional Fingerabdruck Zertifikat", "Falls das Zertifikat des Servers nicht automatisch akzeptiert wird, können Sie den Fingerabdruck nachfolgend hinterlegen.");
            m_URL1Fingerprint = new CDialogFrame_EingabeFingerprint(this, strTitleURL1);
            m_URL2Fingerprint = new CDialogFrame_EingabeFingerprint(this, strTitleURL2);

            m_PageZugangsdaten = _Parent;
        }

        protected override void GetContentList(List<CDialogFrame> content)
        {
            content.Add(m_URL1);
            content.Add(m_URL2);
            content.Add(m_HinweistextFingerprint);
            content.Add(m_URL1Fingerprint);
            content.Add(m_URL2Fingerprint);
        }

        protected override void UpdateControls()
        {
            // Example: main URL with http and alternative URL with https shows the hint and only
            // the second fingerprint. If neither uses https, all three are hidden.
            bool bHttps1 = CDownloadImmediate.IsHttps(m_URL1.m_Value);
            bool bHttps2 = CDownloadImmediate.IsHttps(m_URL2.m_Value);
            m_HinweistextFingerprint.IsVisible = bHttps1 || bHttps2;
            m_URL1Fingerprint.IsVisible = bHttps1;
            m_URL2Fingerprint.IsVisible = bHttps2;
        }

        /// <summary>
        /// Called by CDialogFrame_EingabeURL only when an edit flips the https state of a URL.
        /// </summary>
        public void OnChangedHttps()
        {
            UpdateControls();
        }

        public override bool IsVisible()
        {
            return (m_PageZugangsdaten.m_Type.m_TypeEingabe.m_Typ == WebServerBase.Zugangsdaten.T_VerbindungsTyp.WebServer);
        }

        public async override Task<CSuccessResult> CanLeave()
        {
            // Checks run in order: main URL, alternative URL, then fingerprints. The first failure
            // is returned.
            CSuccessResult result = m_URL1.DDX();
            if (!CSuccessResult.Success(result)) return result;

            result = m_URL2.DDX();
            if (!CSuccessResult.Success(result)) return result;

            // Erhalt der Werte für Fingerabdruck im Bedarfsfall

            if (m_URL1Fingerprint.IsVisible) {
              // Only visible fingerprint fields are validated; a hidden one keeps whatever value
              // it holds.
              result = m_URL1Fingerprint.DDX();
              if (!CSuccessResult.Success(result)) return result;
            }

            if (m_URL2Fingerprint.IsVisible) {
              result = m_URL2Fingerprint.DDX();
              if (!CSuccessResult.Success(result)) return result;
            }

            return await base.CanLeave();
        }

        public override void OnReEnter()
        {
            base.OnReEnter();

            // Aktualisierung bei erneutem Eintritt (falls mit Zurück-Taste zurück auf diese Seite und das Zertifikat
            // in der Zwischenzeit hinterlegt wurde)
            m_URL1Fingerprint.UpdateUI();
            // Refreshes the hint and the "übernehmen" link of both fingerprint fields from the
            // last recorded server hash.
            m_URL2Fingerprint.UpdateUI();
        }

        /// <summary>
        /// URL input that accepts only values recognised as http or https; it can be built to allow
        /// an empty value.
        /// </summary>
        public class CDialogFrame_EingabeURL : CDialogFrame_EingabeString
        {
            CAssistentSchritt_Zugangsdaten_WebServer_URL m_Parent;

            public CDialogFrame_EingabeURL(CAssistentSchritt_Zugangsdaten_WebServer_URL _Parent, string _FrameTitle, bool _bHabeLeereEingabe)
                : base("", _FrameTitle, _bHabeLeereEingabe, StackOrientation.Horizontal)
            {
                m_Parent = _Parent;
            }

            protected override void OnTextChangedListener(Object sender, TextChangedEventArgs e)
            {
                // Compares the https state before and after the edit, so the step lays out its
                // controls again only at the transition, not on edits that keep the same scheme.
                bool NewValue = CDownloadImmediate.IsHttps(e.NewTextValue);
                bool OldValue = CDownloadImmediate.IsHttps(e.OldTextValue);
                if (NewValue != OldValue)
                {
                    m_Parent.OnChangedHttps();
                }
            }

            public override CSuccessResult IsValid(string Val)
            {
                // An empty value is accepted only when the frame was built to allow it; otherwise
                // it goes through the scheme check like any other text.
                if (m_bHabeLeereEingabe && string.IsNullOrEmpty(Val)) return CSuccessResult.OK();
                bool bHttp = CDownloadImmediate.IsHttp(Val);
                bool bHttps = CDownloadImmediate.IsHttps(Val);
                if (!bHttp && !bHttps)
                {
                    return CSuccessResult.Fehler("Bitte Url beginnend mit http:// oder https:// eingeben.");
                }
                return CSuccessResult.OK();
            }
        }

        /// <summary>
        /// Fingerprint input that allows empty values. Its hint label and "übernehmen" link stay
        /// hidden until UpdateUI finds a last server certificate hash.
        /// </summary>
        public class CDialogFrame_EingabeFingerprint : CDialogFrame_EingabeString
        {
            CAssistentSchritt_Zugangsdaten_WebServer_URL m_Parent;
            private CLabel m_lblHinweistext;
            private LabelButton m_lblBtnUebernahme;

            public CDialogFrame_EingabeFingerprint(CAssistentSchritt_Zugangsdaten_WebServer_URL _Parent, string strFuer)
                : base("Fingerabdruck für " + strFuer, "", true, StackOrientation.Vertical)
            {
              m_Parent = _Parent;
              // die Labels
              m_lblHinweistext = CCommon.CreateTextLabel("");
              m_lblHinweistext.VerticalOptions = LayoutOptions.Fill;
              m_lblHinweistext.IsVisible = false;

              m_lblBtnUebernahme = CCommon.CreateTextLabelButton("übernehmen", async () => {
                  bool ShowMsgAgain;
                  if (await CMessageDlg.ShowYesNo("Letztgenutzten Hash in Eingabefeld übernehmen?",
                                      out ShowMsgAgain, 0, "Übernehmen", "Abbruch") == true)
                    {
                        // On yes, copies the hash last recorded by CDownloadImmediate into this
                        // field, replacing any typed value.
                        m_Value = CDownloadImmediate.m_LastServerCertHash;
                    }
                });

              m_lblBtnUebernahme.VerticalOptions = LayoutOptions.Fill;
              m_lblBtnUebernahme.TextDecorations = Microsoft.Maui.TextDecorations.Underline;
              m_lblBtnUebernahme.TextColor = MFColors.m_GetBlueColor;
              m_lblBtnUebernahme.IsVisible = false;

              Main.Add(m_lblHinweistext);
              Main.Add(m_lblBtnUebernahme);
            }

            internal void UpdateUI()
            {
              // Both labels are shown only when a non-empty last hash exists. The text is
              // rewritten only in that case, so hidden labels keep their older text.
              bool ErkannterFingerprintVorhanden = !String.IsNullOrEmpty(CDownloadImmediate.m_LastServerCertHash);
              m_lblHinweistext.IsVisible = ErkannterFingerprintVorhanden;
              m_lblBtnUebernahme.IsVisible = ErkannterFingerprintVorhanden;
              if (ErkannterFingerprintVorhanden)
              {
                m_lblHinweistext.Text = $"Zuletzt vom Server gesendeter Fingerabdruck:\n{CDownloadImmediate.m_LastServerCertHash}";
              }
            }
        }
    }
}
