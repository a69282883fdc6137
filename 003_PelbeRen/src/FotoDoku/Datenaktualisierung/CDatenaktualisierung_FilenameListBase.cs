/*
 * Shared base for downloading file name lists. A subclass names the server command, the document
 * type, the data-state entry, the network setting and its access flag. This class builds the
 * download task from that command, saves the received XML list into a fresh document, and decides
 * whether the update may run. The access check is inverted, so the update counts as permitted only
 * when the subclass's direct-access flag is false.
 */
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.DownloadTask;
using ObbeNex.Base;
using System;
using System.Threading.Tasks;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.FotoDoku.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_FilenameListBase : PelbeRen.Datenaktualisierung.CDatenaktualisierung_MFBase<CDownloadTaskWebServer_FilenameListBase>
    {
        public abstract CDocument_FilenameListBase CreateDocument();
        public abstract String GetCommand();

        protected abstract bool HabeZugangsrecht_DirektZugang();


        protected abstract override CDatenaktualisierungNetworkProperty GetNetwork();

        public CDatenaktualisierung_FilenameListBase(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
        {
        }


        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_FilenameListBase DownloadTask)
        {
            // An unchanged download leaves the stored document untouched and still counts as
            // success.
            if (!DownloadTask.IsModified())
            {
                return CSuccessResult.OK();
            }

            var HelperDoc = CreateDocument();

            HelperDoc.m_XmlDateiliste = DownloadTask.m_WebServerDataXml_FilenameListBase.m_XmlDateiliste;

            var Task = HelperDoc.OnSaveDocument();
            // Blocks until the save finishes so the update can return the real save result; a
            // fault in the save surfaces here as an AggregateException.
            Task.Wait();

            return Task.Result;
        }

        protected override CDownloadTaskWebServer_FilenameListBase CreateDownloadTask()
        {
            return new CDownloadTaskWebServer_FilenameListBase(GetCommand(), this);
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return true;
        }

        protected override bool HabeZugangsrecht()
        {
            return !HabeZugangsrecht_DirektZugang();
        }

        public override string GetStatus()
        {
            // When the access check failed, this fixed text replaces the base status so the user
            // sees why the list was not updated.
            if (m_Status == T_DatenaktualisierungStatus.ZugangsRechtFehlt)
            {
                return "nicht ausgeführt da Hauptzugang aktiv";
            }

            return base.GetStatus();
        }


    }
}
