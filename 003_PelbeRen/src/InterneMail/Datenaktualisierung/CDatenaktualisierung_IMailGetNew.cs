/*
 * Downloads new internal mails and merges them into the local internal mail document. When the
 * download reports new data, the stored document is opened and its mail list is rebuilt from the
 * downloaded original plus the new mails. The read-status data is applied and the document is
 * saved. The step does not start while the upload step is running or waiting, because both load
 * and save CInterneMailDoc.
 */
using PelbeRen.Base;
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.DownloadTask;
using PelbeRen.SpecialFeatures;
using ObbeNex.Base;
using WebServerBase.Assistenten;

namespace PelbeRen.InterneMail.Datenaktualisierung
{
   public class CDatenaktualisierung_IMailGetNew : CDatenaktualisierungInterneMailBase<CDownloadTaskWebServer_IMailGetNew>
   {
      private CDatenaktualisierung_IMailUpdateAtServer m_AddNewIMailTask;
      public CDatenaktualisierung_IMailGetNew(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_IMailUpdateAtServer _AddNewIMailTask)
      : base(_Parent)
      {
         m_AddNewIMailTask = _AddNewIMailTask;
      }

      public override string GetBezeichnung()
      {
         return "interne Mails";
      }

      protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_IMailGetNew DownloadTask)
      {
         // With no new data the local document is neither opened nor rewritten.
         if (!DownloadTask.HasNewData())
            return CSuccessResult.OK();

         CInterneMailDoc InterneMailDoc = new CInterneMailDoc();
       
         // The existing document is loaded first, so the parts that are not replaced below, such
         // as the pending upload list, are written back on save.
         if (InterneMailDoc.FileExists())
         {
            var task = InterneMailDoc.OnOpenDocument();
            task.Wait();
            if (!CSuccessResult.Success(task.Result))
               return task.Result;
         }

         // The mail list is replaced, not merged: entries from the downloaded original come first,
         // then the new ones.
         InterneMailDoc.m_InterneMails.GetList().Clear();
         if (DownloadTask.m_OriginalDoc != null)
            InterneMailDoc.m_InterneMails.GetList().AddRange(DownloadTask.m_OriginalDoc.m_InterneMails.GetList());

         InterneMailDoc.m_InterneMails.GetList().AddRange(DownloadTask.m_XmlData.m_InterneMails.GetList());

         // Only unread mails from this download are counted, so three new unread mails trigger a
         // single notification that mentions 3.
         int Neue = DownloadTask.m_XmlData.m_InterneMails.GetUngelesenCount();
         if (Neue > 0)
         {
            string str = string.Format("neue iMails eingetroffen: {0}", Neue);
            CSpecialFeatures.DoNotifyIMail("MF interne Mail", str);
         }

         InterneMailDoc.m_InterneMails.UpdateDataArray(DownloadTask.m_XmlData.m_XmlGuidEmpfangenUndGelesen, DownloadTask.m_XmlData.m_XmlGuidGesendetUndGelesen, DownloadTask.m_XmlData.m_XmlGesendetUndGelesenZeitstempel);
         // The save result is the step's result, so a failed save reports the step as failed.
         var task2 = InterneMailDoc.OnSaveDocument();
         task2.Wait();

         return task2.Result;
      }

      /// <summary>
      /// Waits both for the base conditions and for the upload step to be idle.
      /// </summary>
      protected override bool CanStartTaskNow()
      {
         if (!base.CanStartTaskNow())
            return false;

         if (m_AddNewIMailTask.IstRunningOderWartestellung())
            return false;

         return true;
      }

      protected override CDatenstandInfo GetDatenstandInfo()
      {
         return CInfoUeberDatenstand.Current.m_PropInterneMail;
      }

   }
}
