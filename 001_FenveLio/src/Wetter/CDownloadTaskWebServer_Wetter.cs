/*
 * Defines the weather web request. The task sends the command XamWetter and creates one
 * WebServerDataXml_Wetter lazily as its parse target. It then appends provider, action and
 * coordinate fields after the base post data, taking them from a
 * DownloadTaskWebServer_Wetter_PostDaten object that may be missing.
 */
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using ObbeNex.Download;

namespace FenveLio.Wetter
{
    internal class DownloadTaskWebServer_Wetter_PostDaten
    {
        internal string m_Provider = "";
        internal string m_Aktion = "";
        internal double m_Latitude = 0;
        internal double m_Longitude = 0;

        internal void InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray)
        {
            HttpPostDataEntityArray.AddPostData("Provider", m_Provider);
            HttpPostDataEntityArray.AddPostData("Aktion", m_Aktion);
            // Coordinates are sent as doubles; if they are never set, 0 and 0 go out.
            HttpPostDataEntityArray.AddPostData("Lat", m_Latitude);
            HttpPostDataEntityArray.AddPostData("Lon", m_Longitude);
        }
    }

    internal class DownloadTaskWebServer_Wetter : CDownloadTaskWebServer_XmlDoc
    {
        internal WebServerDataXml_Wetter m_XmlData;
        internal DownloadTaskWebServer_Wetter_PostDaten m_PostDaten;

        protected override string GetCommand()
        {
            return "XamWetter";
        }

        protected override CWebServerDataXml GetData()
        {
            // This is created once and reused, so repeated GetData calls return the same object
            // that the owner later reads from m_XmlData.
            if (m_XmlData == null)
                m_XmlData = new WebServerDataXml_Wetter(this);

            return m_XmlData;
        }

        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            // Base fields go first; if they fail, the failure is passed on and no weather fields
            // are added.
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;

            // With no PostDaten assigned, the request still proceeds with only the base fields.
            m_PostDaten?.InitHttpPostData(HttpPostDataEntityArray);
            return true;

        }

    }
}
