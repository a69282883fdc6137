/*
 * Represents one pending request to the server: a new mail with recipients, message, photos,
 * external photo filenames, document filenames and customers. It can instead be a mark-read or
 * delete request identified by a GUID, and it also records the error text of an earlier upload.
 * The Ist… and WarBereits… helpers only test whether the matching string field is non-empty.
 * IsEqual compares the fields one by one.
 */
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.InterneMail.XMLElement
{
   public class XmlElement_IMailUpdateAtServer : XmlElementComplexData
   {
      public XmlElement_IMailUpdateAtServer()
         : base(XMLName_IMailUpdateAtServer_Item)
      {
      }

      /// <summary>
      /// Same list and item names as the customer list in XmlElementInterneMailItem.
      /// </summary>
      public const string XMLName_IMailUpdateAtServer_KundenListe = "KA";
      public const string XMLName_IMailUpdateAtServer_KundenItem = "IT";

      public const string XMLName_IMailUpdateAtServerArray = "AIMIA";
      public const string XMLName_IMailUpdateAtServer_Item = "I";
      public const string XMLName_IMailUpdateAtServer_Empfaenger = "E";
      public const string XMLName_IMailUpdateAtServer_Fotos = "P";
      public const string XMLName_IMailUpdateAtServer_Nachricht = "N";
      public const string XMLName_IMailUpdateAtServer_Fehler = "F";
      public const string XMLName_IMailUpdateAtServer_GuidGelesen = "G";
      public const string XMLName_IMailUpdateAtServer_GuidLoeschen = "L";
      public const string XMLName_IMailUpdateAtServer_DokumenteFilenameListe = "D";
      public const string XMLName_IMailExternalFotoFilenameListe = "R";

      /// <summary>
      /// Each string list is created with an empty item name.
      /// </summary>
      public XmlElementValueList_String m_XmlEmpfaenger = new XmlElementValueList_String(XMLName_IMailUpdateAtServer_Empfaenger, "");
      public XmlElementValueList_String m_XmlFotoliste = new XmlElementValueList_String(XMLName_IMailUpdateAtServer_Fotos, "");
      public XmlElementValueList_String m_XmlExternalFotoFilenameListe = new XmlElementValueList_String(XMLName_IMailExternalFotoFilenameListe, "");
      public XmlElementValueList_String m_XmlDokumenteFilenameListe = new XmlElementValueList_String(XMLName_IMailUpdateAtServer_DokumenteFilenameListe, "");
      public XmlElementDataValueString m_XmlNachricht = new XmlElementDataValueString(XMLName_IMailUpdateAtServer_Nachricht);
      public XmlElementValueList_ComplexData<XmlElementKunde> m_XmlKunden = new XmlElementValueList_ComplexData<XmlElementKunde>(XMLName_IMailUpdateAtServer_KundenListe, XMLName_IMailUpdateAtServer_KundenItem);
      public XmlElementDataValueString m_XmlFehlerBeimUpload = new XmlElementDataValueString(XMLName_IMailUpdateAtServer_Fehler);
      public XmlElementDataValueString m_XmlGuidSetzeGelesen = new XmlElementDataValueString(XMLName_IMailUpdateAtServer_GuidGelesen);
      public XmlElementDataValueString m_XmlGuidLoeschen = new XmlElementDataValueString(XMLName_IMailUpdateAtServer_GuidLoeschen);

      protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
      {
         AddXmlElement(m_XmlEmpfaenger);
         AddXmlElement(m_XmlNachricht);
         AddXmlElement(m_XmlFotoliste);
         AddXmlElement(m_XmlExternalFotoFilenameListe);
         AddXmlElement(m_XmlDokumenteFilenameListe);
         AddXmlElement(m_XmlKunden);
         AddXmlElement(m_XmlGuidSetzeGelesen);
         AddXmlElement(m_XmlGuidLoeschen);
         AddXmlElement(m_XmlFehlerBeimUpload);
      }

      /// <summary>
      /// True once any error text has been stored for this entry.
      /// </summary>
      public bool WarBereitsFehlerBeimUpload()
      {
         return !string.IsNullOrEmpty(m_XmlFehlerBeimUpload.Value);
      }

      /// <summary>
      /// True when a GUID to mark as read is set; an empty string counts as not set.
      /// </summary>
      public bool IstZumSetzenGelesenFlag()
      {
         return !string.IsNullOrEmpty(m_XmlGuidSetzeGelesen.Value);
      }

      /// <summary>
      /// True when a GUID to delete is set; an empty string counts as not set.
      /// </summary>
      public bool IstZumLoeschenFlag()
      {
         return !string.IsNullOrEmpty(m_XmlGuidLoeschen.Value);
      }

      /// <summary>
      /// Eight fields are compared; m_XmlKunden is left out, so entries that differ only in
      /// customers count as equal. Other must not be null unless it is this same object.
      /// </summary>
      public bool IsEqual(XmlElement_IMailUpdateAtServer Other)
      {
         if (this == Other)
         {
            return true;
         }

         if (CCompare.Compare(m_XmlNachricht, Other.m_XmlNachricht) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlFotoliste, Other.m_XmlFotoliste) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlExternalFotoFilenameListe, Other.m_XmlExternalFotoFilenameListe) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlDokumenteFilenameListe, Other.m_XmlDokumenteFilenameListe) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlEmpfaenger, Other.m_XmlEmpfaenger) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlFehlerBeimUpload, Other.m_XmlFehlerBeimUpload) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlGuidSetzeGelesen, Other.m_XmlGuidSetzeGelesen) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlGuidLoeschen, Other.m_XmlGuidLoeschen) != 0)
         {
            return false;
         }
         return true;
      }
   }
}
