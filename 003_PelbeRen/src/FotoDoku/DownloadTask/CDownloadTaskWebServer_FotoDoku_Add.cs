/*
 * Server task with the command XamFotoDokuAdd. It sends one FotoDoku item, given as an
 * XmlElement_ReSyncVonPC_FotoDokuItem, together with an ID, and reads the reply into a
 * CWebServerDataXml_FotoDokuAdd.
 */
using PelbeRen.FotoDoku.WebServerDataXml;
using ObbeNex.Download;
using ObbeNex.AlmeNo;
using PlattformSpecific.Download;
using WebServerBase.DownloadTask;

namespace PelbeRen.FotoDoku.DownloadTask;
class CDownloadTaskWebServer_FotoDoku_Add : CDownloadTaskWebServer_FotoDokuBase
   {
   string m_ID;
   XmlElement_ReSyncVonPC_FotoDokuItem m_PCItem;
   public CDownloadTaskWebServer_FotoDoku_Add(string _ID, XmlElement_ReSyncVonPC_FotoDokuItem _PCItem)
      {
      m_ID = _ID;
      m_PCItem = _PCItem;
      }
   protected override string GetCommand()
      {
      return "XamFotoDokuAdd";
      }
   protected override CWebServerDataXml_FotoDokuBase CreateWebServerDataXml_FotoDokuBase()
      {
      return new CWebServerDataXml_FotoDokuAdd(this);
      }
   /// <summary>
   /// Adds the item serialized as XML under Doku and the ID under ID, but only after the base post
   /// data succeeded. A base failure returns false together with its message.
   /// </summary>
   protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
      {
      if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
         {
         return false;
         }
      string xml = m_PCItem.GetAsXMLString(1);
      ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("Doku", xml);
      ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("ID", m_ID);
      return true;
      }
   }
