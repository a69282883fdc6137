/*
 * Splits one bulk download of absences into monthly files and saves them. The download task's data
 * must be of the absences XML type. A document is made for each requested file name, and each
 * absence goes into the document whose name matches its month. All documents are then saved
 * concurrently, and the first failing save result in request order is returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Abwesenheiten.DocView;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using PelbeRen.Abwesenheiten.WebServerDataXml;
using PelbeRen.Abwesenheiten.XMLElement;

namespace PelbeRen.Abwesenheiten.Datenaktualisierung
{
    #region SupportBulk
    class CAbwesenheitenDoc_Bulk : CAbwesenheitenDoc
    {
        internal string Filename;
        internal CAbwesenheitenDoc_Bulk(string _FName)
        {
            Filename = _FName;
        }
    }

    class CSupportBulkDownload_Abwesenheiten : CSupportBulkDownload
    {
        public CSupportBulkDownload_Abwesenheiten()
        {
            m_SupportBulkDownload = WebServerBase.Base.CServerSchnittstelleDaten.CSuppotBulkDownload.BstPlaner;
        }
        CAbwesenheitenDoc_Bulk Find(List<CAbwesenheitenDoc_Bulk>  AbwesenheitenDocArray, T_Datum Datum)
        {
            // The key is built from the absence date, e.g. 5 March 2024 gives "Urlaub_2024_03".
            // The comparison ignores case, so requested names must come without extension.
            string M = $"Urlaub_{Datum.Jahr:0000}_{Datum.Monat:00}";
            foreach (var x in AbwesenheitenDocArray)
            {
                if (CCompare.CompareNoCase(x.Filename, M) == 0)
                    return x;
            }
            return null;
        }

        public override CSuccessResult OnDataLoaded_Bulk(CDownloadTaskWebServer_DateiContent DownloadTask, List<string> FNamen)
        {
            CWebServerDataXml_Abwesenheiten D = DownloadTask.m_Data as CWebServerDataXml_Abwesenheiten;
            if (D == null)
                return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_Abwesenheiten");
            List < CAbwesenheitenDoc_Bulk > AbwesenheitenDocArray=new List<CAbwesenheitenDoc_Bulk>();
            foreach (string FName in FNamen)
            {
                AbwesenheitenDocArray.Add(new CAbwesenheitenDoc_Bulk(FName));
            }

            foreach (XmlElementAbwesenheit x in D.m_XmlAbwesenheitenDoc.GetList())
            {
                CAbwesenheitenDoc_Bulk Doc= Find(AbwesenheitenDocArray, x.m_XmlDatum.Value);
                if(Doc== null)
                    return CSuccessResult.Fehler($"Abwesenheiten für {x.m_XmlDatum.Value}. Wurde aber nicht als Datei angefordert!");
                Doc.m_XmlData.GetList().Add(x);
            }

            {
                List<Task<CSuccessResult>> l=new List<Task<CSuccessResult>>();
                foreach (CAbwesenheitenDoc_Bulk Doc in AbwesenheitenDocArray)
                {
                    // Every requested month is saved, including months that received no absences.
                    string FName = Doc.Filename + "." + Doc.GetProjektFilesExtension();
                    l.Add(Doc.OnSaveDocument(FName));
                }
                // Blocks until all saves end. Results are then checked in request order, so the
                // earliest failing file in that order is returned, not the first failure to
                // finish.
                Task.WhenAll(l).Wait();
                foreach (Task<CSuccessResult> t in l)
                {
                    if (CSuccessResult.Success(t.Result) == false)
                        return t.Result;
                }
            }
            return CSuccessResult.OK(null);
        }
    }
    #endregion
}
