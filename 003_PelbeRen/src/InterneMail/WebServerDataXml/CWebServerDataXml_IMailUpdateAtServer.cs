/*
 * Holds the server's reply to an internal-mail update request. The reply is a result element "R"
 * with a success flag "S", which starts as false, and an error text "F". UpdateRootComponents lets
 * the base class register its root elements first, then adds m_Result, so the reply is read and
 * written under the same root.
 */
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using PelbeRen.InterneMail.XMLElement;

namespace PelbeRen.InterneMail.WebServerDataXml
{
   public class CWebServerDataXml_IMailUpdateAtServer : WebServerBase.WebServerDataXml.CWebServerDataXml
   {
      public CWebServerDataXml_IMailUpdateAtServer(CDownloadTask _DownloadTask)
         : base(_DownloadTask)
      {
      }

      public class CResultData : XmlElementComplexData
      {
         public XmlElementDataValueBoolean m_XmlSuccess = new XmlElementDataValueBoolean(XMLName_IMailUpdateAtServer_Success, false);
         public XmlElementDataValueString  m_XmlFehler  = new XmlElementDataValueString (XMLName_IMailUpdateAtServer_Fehler);

         public CResultData()
            : base(XMLName_IMailUpdateAtServer_Result)
         {
         }

         /// <summary>
         /// Both fields are registered on every load and save, whatever bSave and Version are.
         /// </summary>
         protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
         {
            AddXmlElement(m_XmlSuccess);
            AddXmlElement(m_XmlFehler);
         }
      }

      public CResultData m_Result = new CResultData();

      /// <summary>
      /// These short strings are the XML element names in the reply, so changing one means data
      /// stored under the old name is no longer matched.
      /// </summary>
      public const string XMLName_IMailUpdateAtServer_Result = "R";
      public const string XMLName_IMailUpdateAtServer_Success = "S";
      public const string XMLName_IMailUpdateAtServer_Fehler = "F";


      public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
      {
         base.UpdateRootComponents(Root, bSave, Version);

         Root.AddXmlElement(m_Result);
      }
   }
}
