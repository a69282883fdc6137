/*
 * Login step of the credentials wizard, shown only when the chosen connection type is WebServer.
 * It offers login and password fields, and a scan frame when a camera is available; the scan
 * frame's button calls back into OnScanneQRCode. A scanned text must start with the lines "MF
 * Login" and "001". The remaining "Key: value" lines are written into the login and URL steps of
 * the parent page, and the page is then advanced so the connection test step is reached without
 * further input. CanLeave validates login before password and only then defers to the base check.
 */
using ObbeNex.Controls;
using Microsoft.Maui.Controls;
using ObbeNex.Pages;
using ObbeNex.Base;
using WebServerBase.Zugangsdaten;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObbeNex;
using ObbeNex.Foto;

namespace WebServerBase.Assistenten
{
    public class CAssistentSchritt_Zugangsdaten_WebServer_Login : ObbeNex.AssistentBase.CAssistentSchritt_BaseDialog
    {
        public CDialogFrame_EingabeString m_Login = new CDialogFrame_EingabeString("", "Login", false, StackOrientation.Horizontal);
        public CDialogFrame_EingabeString m_Password = new CDialogFrame_EingabeString("", "Passwort", false, StackOrientation.Horizontal);

        private CDialogFrame_Scannen m_DlgFrameScannen;

        private CAssistentMainPage_Zugangsdaten m_PageZugangsdaten;

        public CAssistentSchritt_Zugangsdaten_WebServer_Login(CAssistentMainPage_Zugangsdaten _Parent)
            : base(_Parent, "Login")
        {
            m_Password.SetPasswordMode(true);
            m_PageZugangsdaten = _Parent;

            // The scan frame keeps this step as its host so its button can call OnScanneQRCode.
            m_DlgFrameScannen = new CDialogFrame_Scannen(this);
        }

        protected override async void GetContentList(List<CDialogFrame> content)
        {
            content.Add(m_Login);
            content.Add(m_Password);
            // Login and password are always listed; the scan frame is added only when a camera can
            // be used.
            if (await CFotoHelper.IsCameraAvailable())
              content.Add(m_DlgFrameScannen);
        }

        public override bool IsVisible()
        {
            // Hidden for every connection type except WebServer; the URL step uses the same test.
            return (m_PageZugangsdaten.m_Type.m_TypeEingabe.m_Typ == WebServerBase.Zugangsdaten.T_VerbindungsTyp.WebServer);
        }

        public override Task<CSuccessResult> CanLeave()
        {
            // Login is checked first; the first failing result is returned and the password is
            // then not checked.
            CSuccessResult result = m_Login.DDX();
            if (!CSuccessResult.Success(result)) return Task.FromResult(result);

            result = m_Password.DDX();
            if (!CSuccessResult.Success(result)) return Task.FromResult(result);

            return base.CanLeave();
        }

        /// <summary>
        /// Extracts the text after a "Key: " prefix. Callers trim each line, so a key with no value
        /// such as "Login: " arrives as "Login:", matches the trimmed title and yields an empty
        /// value. "Login: abc" yields "abc". Any other line returns false and leaves Value
        /// unchanged.
        /// </summary>
        static bool GetValue(string Zeile, string Title, ref string Value)
        {
            if (Zeile == Title.TrimEnd()) { Value = ""; return true; }
            if (!Zeile.StartsWith(Title)) return false;
            Value = Zeile.Substring(Title.Length);
            return true;
        }

        internal void OnScanneQRCode()
        {
            CScanneQRCode.OnScanneQRCode(m_PageZugangsdaten, (string Text) =>
            {
                string[] lines = Text.Split('\n');

                // Inhalt:
                // MF Login <Zeilenumbruch>
                // 001 <Zeilenumbruch>
                // Login: <xxxx> <Zeilenumbruch>
                // Passwort: <xxxx> <Zeilenumbruch>
                // URL1: <xxxx> <Zeilenumbruch>
                // URL2: <xxxx> <Zeilenumbruch>
                // Fingerprint: <xxxx> <Zeilenumbruch>

                if ((lines.Length > 2) &&
                    lines[0].Equals("MF Login") &&
                    lines[1].Equals("001"))
                {
                    // Each line is trimmed and blank lines are skipped. Keys may come in any
                    // order, and a repeated key overwrites the earlier value.
                    for (int i = 2; i < lines.Length; i++)
                    {
                        string Value = "";
                        string zeile = lines[i].Trim();
                        if (!String.IsNullOrEmpty(zeile))
                        {
                            // Values go straight into the parent page's step fields. If a later
                            // line has an unknown key, the error is returned, but values from
                            // earlier lines stay set.
                            if (GetValue(zeile, "Login: ", ref Value))
                                m_PageZugangsdaten.m_Login.m_Login.m_Value = Value;
                            else if (GetValue(zeile, "Passwort: ", ref Value))
                                m_PageZugangsdaten.m_Login.m_Password.m_Value = Value;
                            else if (GetValue(zeile, "URL1: ", ref Value))
                                m_PageZugangsdaten.m_URL.m_URL1.m_Value = Value;
                            else if (GetValue(zeile, "URL2: ", ref Value))
                                m_PageZugangsdaten.m_URL.m_URL2.m_Value = Value;
                            else if (GetValue(zeile, "Fingerprint: ", ref Value)) {
                              // The one fingerprint in the text is stored for both URLs.
                              m_PageZugangsdaten.m_URL.m_URL1Fingerprint.m_Value = Value;
                              m_PageZugangsdaten.m_URL.m_URL2Fingerprint.m_Value = Value;
                            }
                            else
                                return CSuccessResult.Fehler("unbekanntes Format " + lines[i]);
                        }
                    }

                    // Immer direkt auf Überprüfung gehen
                    m_PageZugangsdaten.OnButtonClicked(1); // weiter von Login-Seite Schritt
                    // The second advance happens only if the first one landed on the URL step.
                    if (m_PageZugangsdaten.m_CurrentAssistentSchritt == m_PageZugangsdaten.m_URL)
                    {
                        m_PageZugangsdaten.OnButtonClicked(1); // weiter von URL-Seite Schritt
                    }

                    // Jetzt sollte die letzte Seite gezeigt werden
                    if (m_PageZugangsdaten.m_CurrentAssistentSchritt != m_PageZugangsdaten.m_Verbindungstest)
                    {
                        // Reaching any step other than the connection test only raises an
                        // assertion; the result is still OK.
                        CObject.ASSERT(false);
                    }

                    return CSuccessResult.OK();
                }
                else
                {
                    // Text with fewer than three lines or a wrong header is rejected without
                    // changing any field.
                    return CSuccessResult.Fehler("unbekanntes Format");
                }
            });
        }
    }

}
