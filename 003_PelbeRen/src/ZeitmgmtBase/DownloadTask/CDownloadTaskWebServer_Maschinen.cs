/*
 * Download task for the Maschinen list. It sends "XamMaschListe", builds its
 * CWebServerDataXml_Maschinen on the first GetData call and reuses it afterwards. A "Zeitstempel"
 * field follows the base post data.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using FenveLio.DownloadTask;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.ZeitmgmtBase.DownloadTask
{
    public class CDownloadTaskWebServer_Maschinen : CDownloadTaskWebServer_MitDocZeitstempel
    {
        public CWebServerDataXml_Maschinen m_XmlData;

        protected override string GetCommand() { return "XamMaschListe"; }
        protected override CWebServerDataXml GetData()
        {
            if (m_XmlData == null)
                m_XmlData = new CWebServerDataXml_Maschinen(this);
            return m_XmlData;
        }
        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;
            // Reached only when the base fields were added, and it uses a new CMaschinenDoc
            // instance rather than an opened one.
            AddUTCZeitstempel(new CMaschinenDoc(), HttpPostDataEntityArray, bResetAll, "Zeitstempel");
            
            return true;
        }
    }
}
