/*
 * Wires the planner into the data update: the direct-update class registers a file-list step
 * followed by a file-content step that is handed the list step. When the server offers bulk
 * transfer, CSupportBulkDownload_BstPlaner takes one downloaded planner data set and spreads its
 * entries over per-month documents keyed by requested file name. It then saves all these documents
 * concurrently and reports the first failure.
 */
using PelbeRen.Datenaktualisierung;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.BstPlaner.Datenaktualisierung
{
    public class CAktualisierungDirect_BstPlaner : CAktualisierungDirect
    {
        public CAktualisierungDirect_BstPlaner()
        {
        }

        /// <summary>
        /// Hides the base class's static AddTo through new. AddAktualisierungen calls this version,
        /// so the planner steps are the ones added: the list step first, then the content step,
        /// which keeps a reference to it.
        /// </summary>
        new public static void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            CDatenaktualisierung_Dateiliste_BstPlaner _dateiliste = new CDatenaktualisierung_Dateiliste_BstPlaner(AssistentSchritt);
            CDatenaktualisierung_DateiContent_BstPlaner _datenContent = new CDatenaktualisierung_DateiContent_BstPlaner(AssistentSchritt, _dateiliste);
            Liste.Add(_dateiliste);
            Liste.Add(_datenContent);
        }
        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            AddTo(AssistentSchritt, Liste);
        }
    }

    internal class CSupportBulkDownload_BstPlaner : CSupportBulkDownload
    {
        public CSupportBulkDownload_BstPlaner()
        {
            m_SupportBulkDownload = CServerSchnittstelleDaten.CSuppotBulkDownload.BstPlaner;
        }

        private CBstPlanerDoc_Bulk Find(List<CBstPlanerDoc_Bulk> BstPlanerDocArray, T_Datum Datum)
        {
            // Month base name with the year padded to four digits and the month to two, so month 3
            // becomes "_03". It is matched case-insensitively against the requested names, which
            // follow the same pattern.
            string MonatsBasis = string.Format("Planer_{0:0000}_{1:00}", Datum.Jahr, Datum.Monat);


            foreach (CBstPlanerDoc_Bulk Doc in BstPlanerDocArray)
            {
                if (CCompare.CompareNoCase(Doc.Filename, MonatsBasis) == 0) return Doc;
            }

            return null;
        }

        override public CSuccessResult OnDataLoaded_Bulk(WebServerBase.DownloadTask.CDownloadTaskWebServer_DateiContent DownloadTask, List<string> FNamen)
        {

            // Any other payload type ends the bulk load with an error result.
            WebServerDataXml.CWebServerDataXml_BstPlaner Data = DownloadTask.m_Data as WebServerDataXml.CWebServerDataXml_BstPlaner;
            if (Data == null)
            {
                return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_BstPlaner");
            }

            /// Initialisierung der Projektdateien und der Datenfelder
            List<CBstPlanerDoc_Bulk> BstPlanerDocArray = new List<CBstPlanerDoc_Bulk>();
            // One document is made per requested file, so months without entries are still saved,
            // with no entries.
            foreach (string FName in FNamen)
            {
                BstPlanerDocArray.Add(new CBstPlanerDoc_Bulk(FName));
            }

            /// Verteilen der Datenfelder auf die Projektdaten Monatsweise
            foreach (XMLElement.XmlElementBstPlaner Planer in Data.m_XmlBstPlanerDoc.GetList())
            {
                // An entry whose month was not requested aborts the whole bulk load before
                // anything is saved.
                CBstPlanerDoc_Bulk BstPlanerDoc = Find(BstPlanerDocArray, (T_Datum)Planer.m_XmlDatum.Value);
                if (BstPlanerDoc == null)
                {
                    return CSuccessResult.Fehler("BstPlaner für " + Planer.m_XmlDatum.Value + ". Wurde aber nicht als Datei angefordert!");
                }

                BstPlanerDoc.m_XmlData.GetList().Add(Planer);
            }

            List<Task<CSuccessResult>> SaveProjektDateiTaskListe = new();
            /// abspeichern der Projektdateien
            foreach (CBstPlanerDoc_Bulk Doc in BstPlanerDocArray)
            {
                string DateiName = $"{Doc.Filename}.{Doc.GetProjektFilesExtension()}";
                SaveProjektDateiTaskListe.Add(Doc.OnSaveDocument(DateiName));
            }

            // The saves run together while this thread blocks until each has finished; a save task
            // that throws makes Wait raise an AggregateException instead of returning a result.
            Task.WhenAll(SaveProjektDateiTaskListe).Wait();

            // Results are checked in the order of the requested names, and the first failure is
            // returned.
            foreach (Task<CSuccessResult> T in SaveProjektDateiTaskListe)
            {
                if (!CSuccessResult.Success(T.Result))
                    return T.Result;
            }

            return CSuccessResult.OK();
        }
    }
    /// <summary>
    /// Planner document built without a view that carries the requested file name, which also names
    /// the saved file.
    /// </summary>
    internal class CBstPlanerDoc_Bulk : DocView.CBstPlanerDoc
    {
        internal string Filename;
        internal CBstPlanerDoc_Bulk(string _FName)
            : base(null)
        {
            Filename = _FName;
        }
    }
}
