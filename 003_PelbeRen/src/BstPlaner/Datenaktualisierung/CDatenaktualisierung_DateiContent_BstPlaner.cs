/*
 * Download step for planner file contents: it names the server command, network settings, access
 * right, storage directory and extension, and turns each downloaded data set into a saved planner
 * document. It extends the download list with every month from last year to next year that has no
 * local file. When the server supports bulk transfer, it switches to the bulk handler before the
 * base update runs.
 */
using PelbeRen.Base;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.BstPlaner.Datenaktualisierung
{
    public class CDatenaktualisierung_DateiContent_BstPlaner : CDatenaktualisierung_StammdatenDateiContent_MFBase
    {
        public CDatenaktualisierung_DateiContent_BstPlaner(
            WebServerBase.Assistenten.CAssistentSchritt_DatenaktualisierungBase _Parent,
            CDatenaktualisierung_Dateiliste _Dateiliste)
            : base(_Parent, _Dateiliste)
        {
        }
        public override string GetBezeichnung()
        {
            return "BstPlaner Datei";
        }

        override public string GetCommand()
        {
            return "XamFileBstPlaner";
        }
        override protected CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_BstPlaner;
        }

        override protected bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_BstPlaner.m_MainZugang;
        }
        override protected string GetDefaultDateiname()
        {
            return null;
        }

        override protected string GetSubDirName()
        {
            return PelbeRen.BstPlaner.DocView.CBstPlanerMonatDoc.BasePath;
        }
        override protected string GetExtension()
        {
            return PelbeRen.BstPlaner.DocView.CBstPlanerMonatDoc.Extension;
        }

        override protected WebServerBase.WebServerDataXml.CWebServerDataXml GetWebServerDataXml(ObbeNex.Download.CDownloadTask Task)
        {
            return new WebServerDataXml.CWebServerDataXml_BstPlaner(Task);
        }

        /// <summary>
        /// Virtual, so a subclass can supply another document type; the document is created without
        /// a view.
        /// </summary>
        virtual protected DocView.CBstPlanerDoc CreateBstPlanerDoc()
        {
            return new DocView.CBstPlanerDoc(null);
        }
        /// <summary>
        /// Single-file path: the whole data set goes into one document, which is saved under the
        /// requested name plus the document's extension. The calling thread blocks until the save
        /// finishes and passes its result on.
        /// </summary>
        override protected CSuccessResult OnDataLoaded(WebServerBase.DownloadTask.CDownloadTaskWebServer_DateiContent DownloadTask, string FName)
        {
            WebServerDataXml.CWebServerDataXml_BstPlaner Data = DownloadTask.m_Data as WebServerDataXml.CWebServerDataXml_BstPlaner;
            if (Data == null)
            {
                return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_BstPlaner");
            }

            DocView.CBstPlanerDoc Doc = CreateBstPlanerDoc();
            Doc.SetData(Data.m_XmlBstPlanerDoc);

            string DateiName = $"{FName}.{Doc.GetProjektFilesExtension()}";
            Task<CSuccessResult> T = Doc.OnSaveDocument(DateiName);
            T.Wait();
            return T.Result;
        }

        private Boolean FilenameExists(IEnumerable<ObbeNex.AcrIOReplacement.MFFSFile> LokalFiles, string Filename)
        {
            foreach (var FSFile in LokalFiles)
            {
                // Case-insensitive match on the full name, including the extension.
                if (CCompare.CompareNoCase(FSFile.Name, Filename) == 0)
                    return true; 
            }
            return false;
        }

        /// <summary>
        /// Checks 36 month names, from January of last year through December of next year, and adds
        /// each one that has no local "name.extension" file. For example, with a local file for May
        /// of the current year, that month is left out and 35 names are added.
        /// </summary>
        override protected void AnpassenDownloadDateiliste(List<string> DownloadDateiliste, IEnumerable<ObbeNex.AcrIOReplacement.MFFSFile> LokalFiles, Boolean bHasFiles)
        {
            // Used only for its project file extension.
            var Doc=new DocView.CBstPlanerDoc(null);

            DateTime dt = DateTime.Now;

            for (int Jahr = dt.Year - 1; Jahr <= dt.Year + 1; Jahr++)
            {
                for (int Monat = 1; Monat <= 12; Monat++)
                {
                    string MonatsBasis = string.Format("Planer_{0:0000}_{1:00}", Jahr, Monat);

                    if (!FilenameExists(LokalFiles, $"{MonatsBasis}.{Doc.GetProjektFilesExtension()}"))
                    {
                        DownloadDateiliste.Add(MonatsBasis);
                    }
                }
            }
        }
        override protected CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropBstPlaner;
        }
        override protected void DoAktualisierung(List<string> DownloadDateiliste, List<(string, CSuccessResult)> NichtSynchronisiert)
        {
            // Set before base.DoAktualisierung so the bulk handler is in place when the base runs;
            // without server support the field stays as it was.
            if (CServerSchnittstelleDaten.m_bSupportBulkTransferTermineBstPlanerAbwesenheiten)
            {
                m_SupportBulkDownload = new CSupportBulkDownload_BstPlaner();
            }
            base.DoAktualisierung(DownloadDateiliste, NichtSynchronisiert);
        }

    }
}
