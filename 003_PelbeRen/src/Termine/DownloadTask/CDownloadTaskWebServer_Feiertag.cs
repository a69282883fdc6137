/*
 * Download task that asks the web server for holiday data with the command "XamFeiertage". The
 * reply data object is a CWebServerDataXml_Feiertag that is created on the first GetData call.
 * InitHttpPostData first lets the base class fill the post data and gives up if that fails. It
 * then adds a UTC timestamp field named "Zeitstempel" taken from a CFeiertagDoc.
 */
using System;
using System.Xml.Serialization;

using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

using WebServerBase.WebServerDataXml;
using WebServerBase.DownloadTask;

using FenveLio.DownloadTask;

using PelbeRen.Termine.XMLElement;
using PelbeRen.Termine.WebServerDataXml;
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;

namespace PelbeRen.Termine.DownloadTask
{
        //////////////////////////////////////////////////////////////////////
        public class CDownloadTaskWebServer_Feiertag : CDownloadTaskWebServer_MitDocZeitstempel
        {
                //MemberDaten //////////////////////////////////////////////////////
                public CWebServerDataXml_Feiertag m_XmlData;

                //Hooks CDownloadTaskWebServerXmlToDoc //////////////////////////////////////////////////////
                protected override String GetCommand()
                {
                        return "XamFeiertage";
                }

                //Hooks CDownloadTaskWebServerXmlToFile //////////////////////////////////////////////////////
                protected override CWebServerDataXml GetData()
                {
                        // Created lazily and then reused, so every later GetData call on this task
                        // returns the same data object.
                        if (m_XmlData == null)
                        {
                                m_XmlData = new CWebServerDataXml_Feiertag(this);
                        }

                        return m_XmlData;
                }
                protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
                {
                        // On failure, Fehlermeldung keeps whatever the base set, and no timestamp
                        // is added.
                        if (base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung) == false)
                        {
                                return false;
                        }
                        // The timestamp comes from a newly constructed CFeiertagDoc, not from an
                        // already loaded instance. bResetAll is inherited from the base task.
                        AddUTCZeitstempel(new CFeiertagDoc(), HttpPostDataEntityArray, bResetAll, "Zeitstempel");
                        return true;
                }
        }
}
