/*
 * Tests the connection to the data server over one or both configured URLs and remembers the first
 * URL that answered. DoAktualisierung tries URL 1 and then URL 2, as the mode allows, each through
 * DoAktualisierung_H, which sets the URL data and runs the server date task. The first success
 * ends the test. Otherwise one error lists every URL tried together with its message. On success
 * OnDataLoaded stores the server's interface version and date. Subclasses fix the mode, and one
 * variant first applies credentials from a dialog and then saves or reloads them depending on the
 * outcome.
 */
using ObbeNex.Base;
using System.Text;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.XMLElement;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;

namespace WebServerBase.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_VerbindungstestBase
        : CDatenaktualisierung<CDownloadTaskWebServer_ServerDatum>
    {
        /// <summary>
        /// Which configured URLs are tried. Beide tries URL 1 first and falls back to URL 2.
        /// </summary>
        protected enum T_VerbindungsURL
        {
            VerbindungsURL_Beide,
            VerbindungsURL_NurUrl1,
            VerbindungsURL_NurUrl2,
        }

        /// <summary>
        /// Empty until a test succeeds. After that it holds the URL that worked, for callers of
        /// GetSuccessUrl.
        /// </summary>
        private string m_SuccessUrl = "";
        public string GetSuccessUrl()
        {
            return m_SuccessUrl;
        }

        private string m_SuccessUrlZertifikatFingerabdruck;
        public string GetSuccessUrlZertifikatFingerabdruck()
        {
            return m_SuccessUrlZertifikatFingerabdruck;
        }

        /// <summary>
        /// Public flag returned as is by CanHideWennFehlgeschlagen. It stays false unless a caller
        /// sets it.
        /// </summary>
        public bool m_bCanHideWennFehlgeschlagen;

        private T_VerbindungsURL m_VerbindungsURL;

        protected CDatenaktualisierung_VerbindungstestBase(
            CAssistentSchritt_DatenaktualisierungBase _Parent,
            T_VerbindungsURL _VerbindungsURL)
            : base(_Parent)
        {
            m_VerbindungsURL = _VerbindungsURL;
        }

        private bool BenutzeVerbindungsURL1()
        {
            if (m_VerbindungsURL == T_VerbindungsURL.VerbindungsURL_Beide)
            {
                return true;
            }
            if (m_VerbindungsURL == T_VerbindungsURL.VerbindungsURL_NurUrl1)
            {
                return true;
            }

            return false;
        }

        private bool BenutzeVerbindungsURL2()
        {
            if (m_VerbindungsURL == T_VerbindungsURL.VerbindungsURL_Beide)
            {
                return true;
            }
            if (m_VerbindungsURL == T_VerbindungsURL.VerbindungsURL_NurUrl2)
            {
                return true;
            }

            return false;
        }

        protected override CSuccessResult DoAktualisierung()
        {
            StringBuilder Ret = new StringBuilder();
            // Header of the error text. Each failing URL adds its label, its address and its
            // message on separate lines.
            Ret.Append("Es konnte keine Verbindung zum Daten - Server aufgenommen werden.");
            if (BenutzeVerbindungsURL1())
            {
                var Retu1 = DoAktualisierung_H("URL 1", CZugangsdaten.Current.m_Url1, CZugangsdaten.Current.m_Url1ZertifikatFingerprint);
                if (CSuccessResult.Success(Retu1))
                {
                    // Returns at once, so URL 2 is not tried when URL 1 works.
                    return Retu1;
                }
                Ret.AppendFormat("\nURL 1: {0}\n{1}"
                       , CZugangsdaten.Current.m_Url1
                       , CSuccessResult.GetFehlermeldung(Retu1));
            }
            if (BenutzeVerbindungsURL2())
            {
                var Retu2 = DoAktualisierung_H("URL 2", CZugangsdaten.Current.m_Url2, CZugangsdaten.Current.m_Url2ZertifikatFingerprint);
                if (CSuccessResult.Success(Retu2))
                {
                    return Retu2;
                }
                Ret.AppendFormat("\nURL 2: {0}\n{1}"
                       , CZugangsdaten.Current.m_Url2
                       , CSuccessResult.GetFehlermeldung(Retu2));
            }
            return CSuccessResult.Fehler(Ret.ToString());
        }

        protected CSuccessResult DoAktualisierung_H(
            string Bezeichnung,
            string Url,
            string UrlZertifikatFingerabdruck)
        {
            // The URL data is set before the empty check, so a blank URL is still recorded and
            // then fails with "nicht angegeben" without any request.
            SetUrlData(Bezeichnung, Url, UrlZertifikatFingerabdruck);
            if (string.IsNullOrWhiteSpace(Url))
            {
                return CSuccessResult.Fehler("nicht angegeben");
            }
            var ret = base.DoAktualisierung();
            if (CSuccessResult.Success(ret))
            {
                // The success URL and fingerprint are replaced only on success, so a later failed
                // test keeps the earlier values.
                m_SuccessUrl = Url;
                m_SuccessUrlZertifikatFingerabdruck = UrlZertifikatFingerabdruck;
            }
            return ret;
        }

        protected override CSuccessResult OnDataLoaded(
            CDownloadTaskWebServer_ServerDatum DownloadTask)
        {
            // Datum am Server
            var DatumServer = DownloadTask.m_XmlServerDatum.m_XmlDatumResult.m_Datum;
            // Stores the server's interface version and date in CServerSchnittstelleDaten before
            // the success message is built.
            CServerSchnittstelleDaten.SetData(DownloadTask.m_XmlServerDatum.m_XmlDatumResult.m_XmlVersionXamarinSchnittstelle.Value, DatumServer);

            return CSuccessResult.OK($"Verbindung mit {GetBezeichnungUrl()} erfolgreich.\nServerdatum: {DatumServer}");
        }

        /// <summary>
        /// The test needs neither a prior connection test nor an access right check to start, and
        /// it reports the access right as granted.
        /// </summary>
        protected override bool NeedForStart_Verbindungstest()
        {
            return false;
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return false;
        }

        protected override bool HabeZugangsrecht()
        {
            return true;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }

        public override string GetBezeichnung()
        {
            if (m_VerbindungsURL == T_VerbindungsURL.VerbindungsURL_NurUrl1)
            {
                return "Verbindungstest URL 1";
            }
            if (m_VerbindungsURL == T_VerbindungsURL.VerbindungsURL_NurUrl2)
            {
                return "Verbindungstest URL 2";
            }
            return "Verbindungstest";
        }

        /// <summary>
        /// Unlike the file-based steps, this does not look at the failure status and returns only
        /// the public flag.
        /// </summary>
        public override bool CanHideWennFehlgeschlagen()
        {
            return m_bCanHideWennFehlgeschlagen;
        }
    }

    public class CDatenaktualisierung_VerbindungstestBase_BeideUrl
        : CDatenaktualisierung_VerbindungstestBase
    {
        public CDatenaktualisierung_VerbindungstestBase_BeideUrl(
            CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent, CDatenaktualisierung_VerbindungstestBase.T_VerbindungsURL.VerbindungsURL_Beide)
        {
        }
    }
    public class CDatenaktualisierung_VerbindungstestBase_NurUrl1
        : CDatenaktualisierung_VerbindungstestBase
    {
        public CDatenaktualisierung_VerbindungstestBase_NurUrl1(
            CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent, CDatenaktualisierung_VerbindungstestBase.T_VerbindungsURL.VerbindungsURL_NurUrl1)
        {
        }
    }
    public class CDatenaktualisierung_VerbindungstestBase_NurUrl2
        : CDatenaktualisierung_VerbindungstestBase
    {
        public CDatenaktualisierung_VerbindungstestBase_NurUrl2(
            CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent, CDatenaktualisierung_VerbindungstestBase.T_VerbindungsURL.VerbindungsURL_NurUrl2)
        {
        }
    }

    /// <summary>
    /// Tests credentials entered in the dialog. They are applied to CZugangsdaten.Current first,
    /// saved when either URL answers, and reloaded through LoadNow when both fail.
    /// </summary>
    public class CDatenaktualisierung_VerbindungstestMitNeuenZugangsdaten
        : CDatenaktualisierung_VerbindungstestBase_BeideUrl
    {
        private CAssistentMainPage_Zugangsdaten m_PageZugangsdaten;

        public CDatenaktualisierung_VerbindungstestMitNeuenZugangsdaten(
            CAssistentMainPage_Zugangsdaten _PageZugangsdaten,
            CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
            m_PageZugangsdaten = _PageZugangsdaten;
        }

        protected override CSuccessResult DoAktualisierung()
        {
            // Must run before the base test, which reads the URLs and fingerprints from
            // CZugangsdaten.Current.
            m_PageZugangsdaten.SetDataFromDialog();
            var ret = base.DoAktualisierung();
            if(CSuccessResult.Success(ret))
            {
                CZugangsdaten.Current.SaveNow();
                return ret;
            }
            CZugangsdaten.Current.LoadNow();
            return ret;
        }
    }
}
