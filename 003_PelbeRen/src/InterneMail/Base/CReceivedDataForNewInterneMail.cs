/*
 * Holds content received for a new internal mail. Base64 file data travels with a file name and
 * image data with an extension, next to the text, document strings and customer elements. Every
 * field starts as an empty string or an empty list, so callers can add entries without null
 * checks.
 */
using PelbeRen.Kunden.XMLElement;
using System.Collections.Generic;

namespace PelbeRen.InterneMail.Base
{
   public class CReceivedFileData
   {
      public string m_Base64Data = "";
      public string m_FileName = "";

      public CReceivedFileData(string _Base64Data, string _FileName)
      {
         m_Base64Data = _Base64Data;
         m_FileName = _FileName;
      }
   }

   public class CReceivedGrafikData
   {
      public string m_Base64Data = "";
      public string m_DataExtension = "";

      public CReceivedGrafikData(string _Base64Data, string _DataExtension)
      {
         m_Base64Data = _Base64Data;
         m_DataExtension = _DataExtension;
      }
   }

   /// <summary>
   /// Collects the text and attachment lists for one new mail, and each list starts empty.
   /// </summary>
   public class CReceivedDataForNewInterneMail
   {
      public string m_Text = "";
      public List<CReceivedGrafikData> m_Grafiken = new List<CReceivedGrafikData>();
      public List<CReceivedFileData> m_Dateien = new List<CReceivedFileData>();
      public List<string> m_Dokumente = new List<string>();
      public List<XmlElementKunde> m_Kunden = new List<XmlElementKunde>();
   }
}
