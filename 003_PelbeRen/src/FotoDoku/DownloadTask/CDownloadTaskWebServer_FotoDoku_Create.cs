/*
 * Server task with the command XamFotoDokuCreate. It posts a target description
 * (XmlElement_ZielInfo) and reads the reply into a CWebServerDataXml_FotoDokuCreate, and the base
 * class's GetID reads the ID from that reply.
 */
using PelbeRen.FotoDoku.WebServerDataXml;
using ObbeNex.Download;
using PlattformSpecific.Download;
using PelbeRen.FotoDoku.XmlElement;

namespace PelbeRen.FotoDoku.DownloadTask;
class CDownloadTaskWebServer_FotoDoku_Create : CDownloadTaskWebServer_FotoDokuBase
   {
   XmlElement_ZielInfo m_XmlZielInfo;
   public CDownloadTaskWebServer_FotoDoku_Create(XmlElement_ZielInfo _XmlZielInfo)
      {
      m_XmlZielInfo = _XmlZielInfo;
      }
   protected override string GetCommand()
      {
      return "XamFotoDokuCreate";
      }
   protected override CWebServerDataXml_FotoDokuBase CreateWebServerDataXml_FotoDokuBase()
      {
      return new CWebServerDataXml_FotoDokuCreate(this);
      }
   protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
      {
      if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
         {
         return false;
         }
      // The target is sent as XML under the key Ziel; nothing is added when the base post data
      // fails.
      string xml = m_XmlZielInfo.GetAsXMLString(1);
      ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("Ziel", xml);
      return true;
      }
   }
