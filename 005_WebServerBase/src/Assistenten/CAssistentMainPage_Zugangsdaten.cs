/*
 * A wizard page that edits the stored connection settings. The constructor builds four steps
 * (type, login, URL, connection test), preloads them from CZugangsdaten.Current and adds them in
 * that order, with login ahead of URL. SetDataFromDialog writes the step values back to
 * CZugangsdaten.Current. It keeps URLs, fingerprints and credentials only for the web-server type
 * and clears them to empty strings for any other type. When the wizard finishes, the settings are
 * stored immediately only for the MobilKonverter and NurEmail types. The virtual members let
 * derived pages restrict types, rename the converter and extend the hint list.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.AssistentBase;
using PlattformSpecific;
using System.Collections.Generic;
using WebServerBase.Zugangsdaten;
using ObbeNex.Pages;
using System.Threading.Tasks;

namespace WebServerBase.Assistenten
{
    public class CAssistentMainPage_Zugangsdaten : CAssistentMainPage
    {
        /// <summary>
        /// Step fields are public so the steps and other pages can read and write each other's
        /// inputs.
        /// </summary>
        public CAssistentSchritt_Zugangsdaten_Type m_Type;
        public CAssistentSchritt_Zugangsdaten_WebServer_URL m_URL;
        public CAssistentSchritt_Zugangsdaten_WebServer_Login m_Login;
        public CAssistentSchritt_Verbindungstest m_Verbindungstest;

        public CAssistentMainPage_Zugangsdaten()
        {
            m_Type = new CAssistentSchritt_Zugangsdaten_Type(this);
            m_Login = new CAssistentSchritt_Zugangsdaten_WebServer_Login(this);
            m_URL = new CAssistentSchritt_Zugangsdaten_WebServer_URL(this);
            m_Verbindungstest = new CAssistentSchritt_Verbindungstest(this);

            // The dialog starts with the values currently saved, so opening the wizard and
            // finishing without edits leaves the settings as they were.
            m_Type.m_TypeEingabe.m_Typ = CZugangsdaten.Current.m_VerbindungsTyp;

            m_URL.m_URL1.m_Value = CZugangsdaten.Current.m_Url1;
            m_URL.m_URL2.m_Value = CZugangsdaten.Current.m_Url2;

            m_URL.m_URL1Fingerprint.m_Value = CZugangsdaten.Current.m_Url1ZertifikatFingerprint;
            m_URL.m_URL2Fingerprint.m_Value = CZugangsdaten.Current.m_Url2ZertifikatFingerprint;

            m_Login.m_Login.m_Value = CZugangsdaten.Current.m_Login;
            m_Login.m_Password.m_Value = CZugangsdaten.Current.m_Password;

            // This order decides the order of the pages: type first, then login, then URLs, then
            // the connection test.
            m_Schritte.Add(m_Type);
            m_Schritte.Add(m_Login);
            m_Schritte.Add(m_URL);
            m_Schritte.Add(m_Verbindungstest);
        }

        /// <summary>
        /// The base version completes at once with null for every type. Overrides can return a
        /// string for a given type instead.
        /// </summary>
        public virtual Task<string> KannWaehlenVerbindungstyp(T_VerbindungsTyp m_Typ)
        {
            return Task.FromResult<string>(null);
        }

        public void SetDataFromDialog()
        {
            // The type is stored first, and the branch below then decides whether the web-server
            // fields are kept or cleared.
            CZugangsdaten.Current.m_VerbindungsTyp = m_Type.m_TypeEingabe.m_Typ;

            if (CZugangsdaten.IstVerbindungsTypWebServer)
            {
                CZugangsdaten.Current.m_Url1 = m_URL.m_URL1.m_Value;
                CZugangsdaten.Current.m_Url2 = m_URL.m_URL2.m_Value;
                CZugangsdaten.Current.m_Url1ZertifikatFingerprint = m_URL.m_URL1Fingerprint.m_Value;
                CZugangsdaten.Current.m_Url2ZertifikatFingerprint = m_URL.m_URL2Fingerprint.m_Value;
                CZugangsdaten.Current.m_Login = m_Login.m_Login.m_Value;
                CZugangsdaten.Current.m_Password = m_Login.m_Password.m_Value;
            }
            else
            {
                // Non-web-server types keep no URLs, fingerprints, login or password, so stale
                // credentials do not outlive a switch of type.
                CZugangsdaten.Current.m_Url1 = "";
                CZugangsdaten.Current.m_Url2 = "";
                CZugangsdaten.Current.m_Url1ZertifikatFingerprint = "";
                CZugangsdaten.Current.m_Url2ZertifikatFingerprint = "";
                CZugangsdaten.Current.m_Login = "";
                CZugangsdaten.Current.m_Password = "";
            }

        }

        protected override CSuccessResult OnDoneAssistent_CanBlock()
        {
            // Only these two types are copied and saved here. For the web-server type this method
            // changes nothing, and it reports OK in every case.
            if (m_Type.m_TypeEingabe.m_Typ == T_VerbindungsTyp.MobilKonverter || m_Type.m_TypeEingabe.m_Typ == T_VerbindungsTyp.NurEmail)
            {
                SetDataFromDialog();
                CZugangsdaten.Current.SaveNow();
            }
            return CSuccessResult.OK();
        }

        /// <summary>
        /// NurEmail is not offered by default; a derived page returns true to enable it.
        /// </summary>
        public virtual bool SupportTypNurEmail()
        {
            return false;
        }

        public virtual string GetNameMobilkonverter()
        {
            return "MF MobilKonverter";
        }

        public virtual void AddHinweise(List<CDialogFrame> content)
        {
            content.Add(new CDialogFrame_SimpleText("Hinweise", "Details siehe auch Handbuch"));
            content.Add(new CDialogFrame_SimpleText(CVerbindungsTypItem.GetAsText(T_VerbindungsTyp.WebServer), "erfordert Server-PC mit konfiguriertem und laufendem PC-Programm \"MF WebServer\""));
            // The converter name comes from GetNameMobilkonverter, so an override changes this
            // hint text as well.
            content.Add(new CDialogFrame_SimpleText(CVerbindungsTypItem.GetAsText(T_VerbindungsTyp.MobilKonverter), $"Daten werden manuell via {GetNameMobilkonverter()} abgeglichen."));
        }

    }
}
