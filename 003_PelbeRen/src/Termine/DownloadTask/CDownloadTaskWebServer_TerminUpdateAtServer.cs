/*
 * Download task that sends a single appointment update item to the web server under the command
 * "XamTerminUpdateAtServer". The item is passed to the constructor; the parameterless constructor
 * supplies null. InitHttpPostData lets the base class add its post data first and stops if that
 * fails. It then sends the item, turned into an XML string, in the post field "Data". The reply
 * data object is created lazily on the first GetData call and reused after that.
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

namespace PelbeRen.Termine.DownloadTask
{
        //////////////////////////////////////////////////////////////////////
        public class CDownloadTaskWebServer_TerminUpdateAtServer : CDownloadTaskWebServer_XmlDoc
        {
                //MemberDaten //////////////////////////////////////////////////////
                public CWebServerDataXml_TerminUpdateAtServer m_XmlData;
                /// <summary>
                /// Null when the parameterless constructor was used.
                /// </summary>
                public XmlElementTerminUpdateAtServerItem m_XmlUpdateItem;

                /// <summary>
                /// Chains to the other constructor with null, so the task starts with no update
                /// item.
                /// </summary>
                public CDownloadTaskWebServer_TerminUpdateAtServer()
                        : this(null)
                {
                }

                public CDownloadTaskWebServer_TerminUpdateAtServer(XmlElementTerminUpdateAtServerItem _XmlUpdateItem)
                {
                        m_XmlUpdateItem = _XmlUpdateItem;
                }

                //Hooks CDownloadTaskWebServerXmlToDoc //////////////////////////////////////////////////////
                protected override String GetCommand()
                {
                        return "XamTerminUpdateAtServer";
                }

                //Hooks CDownloadTaskWebServerXmlToFile //////////////////////////////////////////////////////
                protected override CWebServerDataXml GetData()
                {
                        // Lazy creation: repeated calls return the same
                        // CWebServerDataXml_TerminUpdateAtServer instance.
                        if (m_XmlData == null)
                        {
                                m_XmlData = new CWebServerDataXml_TerminUpdateAtServer(this);
                        }

                        return m_XmlData;
                }

                protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
                {
                        if (base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung) == false)
                        {
                                return false;
                        }
                        // The null-conditional call leaves Data null when there is no update item.
                        // The "Data" field is still added, with that null value.
                        string Data = m_XmlUpdateItem?.GetAsXMLString(1);
                        HttpPostDataEntityArray.AddPostData("Data", Data);

                        return true;
                }
        }
}
