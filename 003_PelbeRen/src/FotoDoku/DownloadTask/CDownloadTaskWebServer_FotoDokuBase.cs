/*
 * Shared base for the FotoDoku server tasks. GetData creates the reply object once through the
 * subclass factory and then reuses it. GetID reads the ID from that reply and returns null while
 * the reply object does not exist yet.
 */
using PelbeRen.FotoDoku.WebServerDataXml;
using ObbeNex.Download;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.FotoDoku.DownloadTask;
abstract class CDownloadTaskWebServer_FotoDokuBase : CDownloadTaskWebServer_XmlDoc
   {
   CWebServerDataXml_FotoDokuBase m_XmlData;
   protected abstract CWebServerDataXml_FotoDokuBase CreateWebServerDataXml_FotoDokuBase();
   protected override CWebServerDataXml GetData()
      {
      if (m_XmlData == null)
         {
         m_XmlData = CreateWebServerDataXml_FotoDokuBase();
         }
      return m_XmlData;
      }
   public string GetID()
      {
      if (m_XmlData != null)
         {
         return m_XmlData.GetID();
         }
      return null;
      }

   }
