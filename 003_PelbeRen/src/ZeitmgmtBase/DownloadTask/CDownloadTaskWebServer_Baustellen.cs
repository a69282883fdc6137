/*
 * Download task for the Baustellen list. It sends the command "XamBstListe" and lazily creates one
 * CWebServerDataXml_Baustellen bound to this task for the reply. After the base fields, it adds a
 * "Zeitstempel" field to the request.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using FenveLio.DownloadTask;
using ObbeNex.Download;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.ZeitmgmtBase.DownloadTask
{
    public class CDownloadTaskWebServer_Baustellen : CDownloadTaskWebServer_MitDocZeitstempel
    {
        public CWebServerDataXml_Baustellen m_XmlData;

        protected override string GetCommand() {return "XamBstListe";}
        protected override CWebServerDataXml GetData()
        {
            if(m_XmlData == null)
                m_XmlData = new CWebServerDataXml_Baustellen(this);
            return m_XmlData;
        }
        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;
            // A fresh, unopened CBaustellenDoc is passed along with bResetAll, and only after the
            // base fields succeeded.
            AddUTCZeitstempel(new CBaustellenDoc(), HttpPostDataEntityArray, bResetAll, "Zeitstempel");
            
            return true;
        }
    }
}
