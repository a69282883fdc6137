/*
 * Download task for the time master data. It sends "XamZeitStammdaten", lazily creates a single
 * CWebServerDataXml_StammdatenZeit for this task, and appends a "Zeitstempel" field after the base
 * post data.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using FenveLio.DownloadTask;
using ObbeNex.Download;

namespace PelbeRen.ZeitmgmtBase.DownloadTask
{
    public class CDownloadTaskWebServer_StammdatenZeit : CDownloadTaskWebServer_MitDocZeitstempel
    {
        public CWebServerDataXml_StammdatenZeit m_XmlData;

        protected override string GetCommand() { return "XamZeitStammdaten"; }
        protected override WebServerBase.WebServerDataXml.CWebServerDataXml GetData()
        {
            if (m_XmlData == null)
                m_XmlData = new CWebServerDataXml_StammdatenZeit(this);
            return m_XmlData;
        }
        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;
            // A new CStammdatenZeitDoc and bResetAll are handed over. This runs only after the
            // base fields were added successfully.
            AddUTCZeitstempel(new CStammdatenZeitDoc(), HttpPostDataEntityArray, bResetAll, "Zeitstempel");

            return true;
        }
    }
}
