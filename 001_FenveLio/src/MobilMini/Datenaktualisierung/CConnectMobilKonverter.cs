/*
 * Page for connecting to the mobile converter. It shows the sync instructions from the update
 * page, a QR-code scan button and an entry prefilled with the last used address. Both scanning and
 * Start lead to CanLeave, which checks the entry and stores it as the access data. On success the
 * update page opens and this page leaves the navigation stack.
 */
using ObbeNex.Controls;
using ObbeNex.Data;
using ObbeNex.Pages;
using WebServerBase.Assistenten;
using WebServerBase.Zugangsdaten;
using ObbeNex.Base;
using System;
using System.Linq;
using Microsoft.Maui.Graphics;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace FenveLio.MobilMini.Datenaktualisierung
{
    /// <summary>
    /// Settings store under the key MobilKonverter that keeps the last entered address. It is
    /// created and loaded on the first access to Current, and the same instance is returned
    /// afterwards.
    /// </summary>
    class CConnectMobilKonverterConfigData : CAppProperties
    {
        public CAppPropertyString m_PropLastIP;

        private static CConnectMobilKonverterConfigData _Current = null;

        // Singleton
        CConnectMobilKonverterConfigData()
            : base("MobilKonverter")
        {
            m_PropLastIP = new CAppPropertyString(this, "IP", "");
        }

        public static CConnectMobilKonverterConfigData Current
        {
            get
            {
                if (_Current == null)
                {
                    _Current = new CConnectMobilKonverterConfigData();
                    _Current.LoadNow();
                }
                return _Current;
            }
        }
    }

    public class CConnectMobilKonverter : PageBaseWithProgress
    {
        CAssistentMainPage_Aktualisierung m_NewPage;

        Entry m_IPAdresse;


        public CConnectMobilKonverter(CAssistentMainPage_Aktualisierung _NewPage)
        {
            m_NewPage = _NewPage;

            m_bHasShortcutPageSchliessen = true;
        }

        protected override void AddContent(bool bIsHorizontal, CStackLayout Parent)
        {
            List<string> listAnweisungen = new List<string>();
            m_NewPage.GetHandlungsanweisungSyncMitPCMobilKonverter(listAnweisungen);

            // The separator line is drawn only when there are instructions.
            if (listAnweisungen.Count() > 0)
            {
                foreach (var item in listAnweisungen)
                {
                    Parent.Add(CCommon.CreateTextLabel(item));
                }

                Parent.Add(new CBoxView() { Color = MFColors.m_MFBlau, HeightRequest = 2 });
            }

            Parent.Add(new CStartButton("Scanne QR-Code", OnScanneQRCode).GetMainView());

            Parent.Add(CCommon.CreateTextLabel("oder direkte Eingabe IP-Adresse:"));

            m_IPAdresse = CCommon.CreateEntry(CConnectMobilKonverterConfigData.Current.m_PropLastIP.m_Value);
            Parent.Add(m_IPAdresse);
            
            Parent.Add(new CBoxView() { Color = MFColors.m_MFBlau, HeightRequest = 2 });


            Parent.Add(new CStartButton("Starten", OnStarten).GetMainView());
        }

        const String QRCodeIPPrefix = "MFPreaefixIPPort";
        void OnScanneQRCode()
        {
            CScanneQRCode.OnScanneQRCode(this, delegate (string Text)
            {
                // Prefix Erkennen, zu IP-Adresse machen und OnStarten
                if (Text.StartsWith(QRCodeIPPrefix))
                {
                    String strIP = Text.Substring(QRCodeIPPrefix.Length);
                    m_IPAdresse.Text = "http://" + strIP;
                    OnStarten();
                    return CSuccessResult.OK();
                }

                return CSuccessResult.Fehler("unbekanntes Format");
            });
        }

        void OnStarten()
        {
            if (!CanLeave(out String Fehlermeldung))
            {
                DisplayAlert("Achtung", Fehlermeldung, "OK");
                return;
            }

            StartNewPage(m_NewPage);
            Navigation.RemovePage(this);
        }

        public bool CanLeave(out String Fehlermeldung)
        {
            Fehlermeldung = "";

            // Text that is empty, whitespace only or not an absolute URI is rejected before
            // anything is saved, and OnStarten shows the message.
            if (String.IsNullOrWhiteSpace(m_IPAdresse.Text) || !Uri.TryCreate(m_IPAdresse.Text, UriKind.Absolute, out Uri uri))
            {
                Fehlermeldung = "keine IP-Adresse eingegeben";
                return false;
            }

            // The entered address becomes the first URL, and the second URL, login and password
            // are cleared. Both stores are then saved without waiting for the save to finish.
            CZugangsdaten.Current.m_Url1 = m_IPAdresse.Text;
            CZugangsdaten.Current.m_Url2 = "";
            CZugangsdaten.Current.m_Login = "";
            CZugangsdaten.Current.m_Password = "";
            CZugangsdaten.Current.SaveAsync();

            CConnectMobilKonverterConfigData.Current.m_PropLastIP.m_Value = m_IPAdresse.Text;
            CConnectMobilKonverterConfigData.Current.SaveAsync();

            return true;
        }


    }
}
