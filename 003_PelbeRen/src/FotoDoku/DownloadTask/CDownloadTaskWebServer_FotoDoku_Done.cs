/*
 * Server task with the command XamFotoDokuDone that posts only an ID and reads the reply into a
 * CWebServerDataXml_FotoDokuDone.
 */
using PelbeRen.FotoDoku.WebServerDataXml;
using ObbeNex.Download;
using PlattformSpecific.Download;

namespace PelbeRen.FotoDoku.DownloadTask;
class CDownloadTaskWebServer_FotoDoku_Done : CDownloadTaskWebServer_FotoDokuBase
   {
   string m_ID;
   public CDownloadTaskWebServer_FotoDoku_Done(string _ID)
      {
      m_ID = _ID;
      }
   protected override string GetCommand()
      {
      return "XamFotoDokuDone";
      }
   protected override CWebServerDataXml_FotoDokuBase CreateWebServerDataXml_FotoDokuBase()
      {
      return new CWebServerDataXml_FotoDokuDone(this);
      }
   /// <summary>
   /// The ID is added under the key ID after the base post data; a base failure returns false
   /// before it is added.
   /// </summary>
   protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
      {
      if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
         {
         return false;
         }
      ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("ID", m_ID);
      return true;
      }
   }
