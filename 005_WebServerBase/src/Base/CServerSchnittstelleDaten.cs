/*
 * Persists what the app knows about the server's interface, namely its version number and server
 * date, under the property group "SVSTD", and turns that into feature flags. A single instance is
 * created lazily and loaded from storage on first use of any static member. SetData overwrites and
 * saves it. Every flag reads false until SetData has run once, because the "H" property defaults
 * to false.
 */
using System;
using ObbeNex.Base;
using ObbeNex.Data;

namespace WebServerBase.Base
{
    public class CServerSchnittstelleDaten : CAppProperties
    {
        private CAppPropertyBool m_PropHabeInformationen;
        CAppPropertyInteger m_PropVersionSchnittstelleServer;
        CAppPropertyDateTime m_PropDatumServer;

        public static int m_VersionSchnittstelleServer => Current.m_PropVersionSchnittstelleServer.m_Value;
        public static ObbeNex.Base.T_Datum m_DatumServer => Current.m_PropDatumServer.m_Value.m_Datum;

        public static bool m_HabeInformationen => Current.m_PropHabeInformationen.m_Value;

        public static bool m_bSupportBulkTransferAuftragMobilJobs
        {
            get
            {
                if (m_HabeInformationen == false)
                    return false;

                // Support depends on the stored server date: any date on or after the fixed
                // cut-off counts, since Compare then returns zero or more. The next two flags use
                // the same test with later cut-offs.
                if (m_DatumServer.Compare(new T_Datum(05, 09, 2023)) >= 0)
                    return true;

                return false;
            }
        }

        public static bool m_bSupportBulkTransferTermineBstPlanerAbwesenheiten
        {
            get
            {
                if (m_HabeInformationen == false)
                    return false;

                if (m_DatumServer.Compare(new T_Datum(06, 09, 2023)) >= 0)
                    return true;

                return false;
            }
        }

        public static bool m_bSupportBulkTransferPictures
        {
            get
            {
                if (m_HabeInformationen == false)
                    return false;

                if (m_DatumServer.Compare(new T_Datum(20, 09, 2023)) >= 0)
                    return true;

                return false;
            }
        }

        public static bool m_bSupportSendFileContentBinary
        {
            get
            {
                if (m_HabeInformationen == false)
                    return false;

                // This flag tests the interface version instead of the date, against the client's
                // minimum-version constant for sending file content in binary form.
                if (m_VersionSchnittstelleServer >= CVersionProgrammSchnittstelle.MindestVersionsnummer_Server_Support_SendFileContentBinary_FromClient)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Month files asked for in one request once the server supports bulk transfer
        /// (m_bSupportBulkTransferTermineBstPlanerAbwesenheiten); batching happens only above 1.
        /// </summary>
        public static class CSuppotBulkDownload
        {
            public const int BstPlaner = 12;
        }

        public static CServerSchnittstelleDaten Current => _Current.Value;
        private static CServerSchnittstelleDaten CreateCurrent()
        {
            CServerSchnittstelleDaten Ret = new CServerSchnittstelleDaten();
            Ret.LoadNow();
            return Ret;
        }

        private CServerSchnittstelleDaten() : base("SVSTD")
        {
            m_PropVersionSchnittstelleServer = new CAppPropertyInteger(this, "V", 0);
            m_PropDatumServer = new CAppPropertyDateTime(this, "D");
            m_PropHabeInformationen = new CAppPropertyBool(this, "H", false);
        }

        public static void SetData(int VersionSchnittstelle, T_Datum DatumServer)
        {
            // All three properties are set before SaveNow, so one save writes the flag, date and
            // version together.
            Current.m_PropHabeInformationen.m_Value = true;
            Current.m_PropDatumServer.m_Value.m_Datum = DatumServer;
            Current.m_PropVersionSchnittstelleServer.m_Value = VersionSchnittstelle;
            Current.SaveNow();
        }

        /// <summary>
        /// Lazy with a factory is thread-safe by default, so CreateCurrent and its load run once
        /// even when several threads access it first at the same time.
        /// </summary>
        private static Lazy<CServerSchnittstelleDaten> _Current = new Lazy<CServerSchnittstelleDaten>(CreateCurrent);
    }
}
