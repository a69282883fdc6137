/*
 * Holds the server's response for the internal mail list. It carries the mail items and three
 * lists that report read state: GUIDs of received mails that were read, GUIDs of sent mails the
 * recipient has read, and a timestamp list for those sent mails. These three lists are the inputs
 * that XmlElementInterneMailItemArray.UpdateDataArray takes after loading.
 */
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using PelbeRen.InterneMail.XMLElement;

namespace PelbeRen.InterneMail.WebServerDataXml
{
   public class CWebServerDataXml_InterneMail : WebServerBase.WebServerDataXml.CWebServerDataXml
   {
      public CWebServerDataXml_InterneMail(CDownloadTask _DownloadTask)
         : base(_DownloadTask)
      {
      }

      public XmlElementInterneMailItemArray m_InterneMails = new XmlElementInterneMailItemArray();
      public XmlElementValueList_String m_XmlGuidEmpfangenUndGelesen = new XmlElementValueList_String(  XmlElementInterneMailItem.XMLName_IMail_EmpfangenUndGelesen, "Guid");
      public XmlElementValueList_String m_XmlGuidGesendetUndGelesen = new XmlElementValueList_String(  XmlElementInterneMailItem.XMLName_IMail_GesendetUndGelesen, "Guid");
      /// <summary>
      /// The timestamps match m_XmlGuidGesendetUndGelesen by position: UpdateDataArray gives the
      /// sent mail of GUID i the timestamp at index i.
      /// </summary>
      public XmlElementValueList_Zeitstempel m_XmlGesendetUndGelesenZeitstempel = new XmlElementValueList_Zeitstempel(  XmlElementInterneMailItem.XMLName_IMail_GesendetUndGelesen_ZeitstempelArray, "Timestamp");

      public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
      {
         base.UpdateRootComponents(Root, bSave, Version);

         Root.AddXmlElement(m_InterneMails);
         Root.AddXmlElement(m_XmlGuidEmpfangenUndGelesen);
         Root.AddXmlElement(m_XmlGuidGesendetUndGelesen);
         Root.AddXmlElement(m_XmlGesendetUndGelesenZeitstempel);
      }
   }
}
