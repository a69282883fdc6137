/*
 * Download step for the contents of Posten files. Through overrides it supplies the base class
 * with a display name, the server command, the access check, the local folder, the default file
 * name and extension, and the XML container that receives the server reply. OnDataLoaded moves the
 * received Posten document into a new CPostenDoc and saves it under the given name plus the
 * document's extension. The access right and network setting are the same ones the Posten
 * file-list step uses.
 */
using System.Threading.Tasks;
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.Posten.DocView;
using PelbeRen.Posten.WebServerDataXml;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using ObbeNex.Download;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Posten.Datenaktualisierung
{
    class CDatenaktualisierung_DateiContent_Posten : CDatenaktualisierung_StammdatenDateiContent_MFBase
    {
        public CDatenaktualisierung_DateiContent_Posten(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste) : base(_Parent, _Dateiliste)
        {
            // For the mobile converter connection type the inherited m_bUpdateOnlyExistentFiles
            // flag is set to false; for other types it keeps the base class's value.
            if (CZugangsdaten.IstVerbindungsTypMobilKonverter)
                m_bUpdateOnlyExistentFiles = false;
        }

        #region Overrides

        public override string GetBezeichnung()
        {
            return "Postendatei";
        }

        public override string GetCommand()
        {
            return "XamFilePos";
        }

        protected override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_StammdatenPosten.m_MainZugang;
        }

        protected override string GetDefaultDateiname()
        {
            return CPostenDoc.DefaultDateiname;
        }

        protected override string GetSubDirName()
        {
            return CPostenDoc.BasePath;
        }

        protected override string GetExtension()
        {
            return CPostenDoc.Extension;
        }

        protected override CWebServerDataXml GetWebServerDataXml(CDownloadTask Task)
        {
            return new CWebServerDataXml_Posten(Task);
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_DateiContent DownloadTask, string FName)
        {
            // The pattern match also fails when m_Data is null, so a missing or wrongly typed
            // container returns an error result and nothing is saved.
            if (DownloadTask.m_Data is not CWebServerDataXml_Posten _Data)
                return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ " + nameof(CWebServerDataXml_Posten));

            var _Doc = new CPostenDoc();
            // The document takes over the XML tree filled by the download, so the following save
            // writes the data the server sent.
            _Doc.m_Daten = _Data.m_XmlPostenDoc;

            // The file name is FName, a dot and the document's extension, for example "Posten"
            // becomes "Posten.XPOS".
            var _FileName = FName + "." + _Doc.GetProjektFilesExtension();
            var _TaskResult = _Doc.OnSaveDocument(_FileName);
            // Wait blocks this call until the asynchronous save has finished, and the save's own
            // success result becomes this step's result.
            _TaskResult.Wait();
            return _TaskResult.Result;
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropPosten;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_Posten;
        }

        #endregion
    }
}
