/*
 * Shared base for internal mail update steps. It names the document lock "interne Mail" and allows
 * the step only when the user has the main internal mail access right. It uses the internal mail
 * network settings, and by default it reports no data-state info, which a derived step can
 * override.
 */
using PelbeRen.Base;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.InterneMail.Datenaktualisierung
{
   public abstract class CDatenaktualisierungInterneMailBase<TDownloadTask> : PelbeRen.Datenaktualisierung.CDatenaktualisierung_MFBase<TDownloadTask>
   where TDownloadTask : CDownloadTaskWebServer_XmlDoc, new()
   {
      public CDatenaktualisierungInterneMailBase(CAssistentSchritt_DatenaktualisierungBase _Parent)
      : base(_Parent)
      {
         // Set in the constructor so every derived step uses the same lock name.
         m_strDocumentLockObject = "interne Mail";
      }
      
      protected override bool HabeZugangsrecht()
      {
         return CZugangsrecht.Current.ZugangsInformation_InterneMail.m_MainZugang;
      }

      protected override CDatenaktualisierungNetworkProperty GetNetwork()
      {
         return CDatenaktualisierungNetworkConfig.Current.m_InterneMail;
      }

      protected override CDatenstandInfo GetDatenstandInfo()
      {
         return null;
      }

   }
}
