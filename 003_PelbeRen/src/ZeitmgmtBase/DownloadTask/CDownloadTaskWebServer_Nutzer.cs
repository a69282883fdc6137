/*
 * Download task for the Nutzer list. It sends "XamNutzerListe", creates one
 * CWebServerDataXml_Nutzer bound to this task on first use, and extends the base post data with a
 * "Zeitstempel" field.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using FenveLio.DownloadTask;
using ObbeNex.Download;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.ZeitmgmtBase.DownloadTask
{
    public class CDownloadTaskWebServer_Nutzer : CDownloadTaskWebServer_MitDocZeitstempel
    {
        public CWebServerDataXml_Nutzer m_XmlData;

        protected override string GetCommand() { return "XamNutzerListe"; }
        protected override CWebServerDataXml GetData()
        {
            if (m_XmlData == null)
                m_XmlData = new CWebServerDataXml_Nutzer(this);
            return m_XmlData;
        }
        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;
            // If the base returns false, the method stops before this line and passes the base's
            // Fehlermeldung on unchanged.
            AddUTCZeitstempel(new CNutzerDoc(), HttpPostDataEntityArray, bResetAll, "Zeitstempel");
            
            return true;
        }
    }
}
