/*
 * Requests the server date with the command "XamServerDate" and loads it into data created on
 * first use. It uses the connection-test timeout from CDownloadImmediate instead of the default
 * timeout.
 */
using System;

using WebServerBase.WebServerDataXml;
using ObbeNex.Download;

namespace WebServerBase.DownloadTask
{
    public class CDownloadTaskWebServer_ServerDatum : CDownloadTaskWebServer_XmlDoc
    {
        public CWebServerDataXml_ServerDatum m_XmlServerDatum;

        protected override string GetCommand()
        {
            return "XamServerDate";
        }

        protected override CWebServerDataXml GetData()
        {
            if (m_XmlServerDatum == null)
            {
                m_XmlServerDatum = new CWebServerDataXml_ServerDatum(this);
            }
            return m_XmlServerDatum;
        }

        protected override TimeSpan GetDefaultHttpClientTimeout()
        {
            return CDownloadImmediate.HttpClientTimeoutVerbidnungstest;
        }
    }
}
