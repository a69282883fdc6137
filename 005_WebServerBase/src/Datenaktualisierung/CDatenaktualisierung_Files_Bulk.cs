/*
 * Base for update steps that fetch many files from the web server in batched bulk requests and
 * store each one in the app data folder. AddBulkDownloads splits a name list across nine steps and
 * inserts them into the assistant. Each step's DoAktualisierung then takes names from m_Dateinamen
 * in batches of up to m_nSendeGemeinsam, downloads each batch as one binary bulk file into a
 * temporary file, and parses it with SaveFilesFromBulkFile. Files that were not delivered or could
 * not be stored are collected, and the final result gives their count and the first one.
 * Subclasses supply the command, the target subdirectory, the extension and the local file name.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Download;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace WebServerBase.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_Files_Bulk : CDatenaktualisierungBase
    {
        /// <summary>
        /// Factory used by AddBulkDownloads to create one step per slice of names; the last
        /// argument counts up from 1.
        /// </summary>
        public delegate CDatenaktualisierung_Files_Bulk T_CreateBulkDatenaktualisierung(CAssistentSchritt_DatenaktualisierungBase _Parent, List<string> _Dateinamen, int nLfdNr);
        /// <summary>
        /// Maximum number of file names put into one request.
        /// </summary>
        private int m_nSendeGemeinsam = 0;
        /// <summary>
        /// Expected at the start of the bulk file and again before each file entry; any mismatch
        /// makes the whole file invalid.
        /// </summary>
        private const Int32 m_nMagic = 1133076883;
        private const Int32 m_nVersion = 0;//Bulkfile Version
        /// <summary>
        /// Marker values, one of which is read after the magic value of each entry.
        /// </summary>
        private const SByte m_nMobilIsNewer = 0;
        private const SByte m_nMobilIsOlder = 1;
        private const SByte m_nFileNotExists = 2;
        private const SByte m_nFiletypeNotSupported = 3;
        /// <summary>
        /// Names still to be requested; DoAktualisierung removes them as batches are formed, so the
        /// list is empty after a full run.
        /// </summary>
        private List<string> m_Dateinamen;

        public abstract String GetCommand();
        protected abstract CDatenstandInfo GetDatenstandInfo(); 


        protected CDatenaktualisierung_Files_Bulk(CAssistentSchritt_DatenaktualisierungBase _Parent, List<string> _Dateinamen, int _nSendeGemeinsam)
            : base(_Parent)
        {
            m_Dateinamen = _Dateinamen;
            m_nSendeGemeinsam = _nSendeGemeinsam;
        }



        public override void SetProgress(int Prozent, string HinweisText)
        {
            StringBuilder Texte = new StringBuilder();
            if (CountDownloadDateienGesamt > 0)
            {
                // The first number counts names already moved into batches: with 10 names and
                // batches of 4, the text begins "4/10 " once the first batch is taken. The name
                // shown is the next one still waiting, not one in the running batch.
                Texte.AppendFormat("{0}/{1} ", CountDownloadDateienGesamt - m_Dateinamen.Count, CountDownloadDateienGesamt);
            }
            if (m_Dateinamen.Count > 0)
            {
                if (m_Dateinamen.Count > 1)
                {
                    Texte.Append("z.B. ");
                }
                Texte.Append(m_Dateinamen[0]);
                Texte.Append(": ");
            }
            Texte.Append(HinweisText);

            base.SetProgress(Prozent, Texte.ToString());
        }

        /// <summary>
        /// Total number of names at the start of DoAktualisierung, used for the progress text and
        /// the final error text.
        /// </summary>
        private int CountDownloadDateienGesamt;

        protected virtual CDownloadTaskWebServer_Files_Bulk CreateDownloadTask()
        {
            return new CDownloadTaskWebServer_Files_Bulk(this);
        }

        protected override ObbeNex.Base.CSuccessResult DoAktualisierung()
        {
            ObbeNex.Base.CSuccessResult Result = ObbeNex.Base.CSuccessResult.OK(null);

            List<(string, CSuccessResult)> NichtSynchronisiert = new List<(string, CSuccessResult)>();

            CountDownloadDateienGesamt = m_Dateinamen.Count;
            // Each pass takes the next batch from the front of m_Dateinamen, so names are
            // requested in list order.
            while (m_Dateinamen.Count > 0)
            {

                CDownloadTaskWebServer_Files_Bulk DownloadTask = CreateDownloadTask();
                while (m_Dateinamen.Count > 0 && DownloadTask.m_Dateinamen.Count < m_nSendeGemeinsam)
                {
                    DownloadTask.m_Dateinamen.Add(m_Dateinamen[0]);
                    m_Dateinamen.RemoveAt(0);
                }

                var DownloadResult = DownloadTask.DoDownloadToTempFileAsync(CDownloadTaskWebServer.GetUrl(GetUrl()), GetUrlZertifikatFingerabdruck(), cancelTokenSource.Token, this);
                // The step blocks here until the asynchronous download has finished.
                DownloadResult.Wait();
                if (!DownloadResult.Result)
                {
                    // A connection failure ends the run at once, leaving any unsent names in
                    // m_Dateinamen.
                    Result = new CSuccessResult_FehlerKeineVerbindung(DownloadTask.m_LetzteFehlermeldung);
                    break;
                }

                if (!SaveFilesFromBulkFile(DownloadTask.m_Dateinamen, DownloadTask.m_TempDir.GetFile(DownloadTask.m_TempFileName), NichtSynchronisiert))
                {
                    // If the temporary file is not a valid bulk file, it is opened as an XML error
                    // reply; its error description is used when present, otherwise a generic
                    // error.
                    CWebServerDataXml XmlResult = new CWebServerDataXml(DownloadTask);
                    CSuccessResult tempResult;
                    if (CSuccessResult.Success(XmlResult.OnOpenDocumentNow(DownloadTask.m_TempFileName)) && !String.IsNullOrEmpty(XmlResult.m_ErrorDesc.m_Descr))
                    {
                        tempResult = CSuccessResult.Fehler(XmlResult.m_ErrorDesc.m_Descr);
                    }
                    else
                    {
                        tempResult = CSuccessResult.Fehler("Download ist kein Bulkfile und keine XML-Fehler-Datei");
                    }

                    // All failures recorded so far are discarded and replaced by entries for every
                    // name in this batch and every name not yet sent, all carrying the same error.
                    NichtSynchronisiert.Clear();
                    foreach (var item in DownloadTask.m_Dateinamen)
                    {
                        NichtSynchronisiert.Add((item, tempResult));
                    }
                    foreach (var item in m_Dateinamen)
                    {
                        NichtSynchronisiert.Add((item, tempResult));
                    }
                    break;
                }
            }
            // Example: 10 names, of which 3 were not delivered, give an error starting "3/10 nicht
            // abgeglichen. Z.B." followed by the first failed name and its message.
            if (ObbeNex.Base.CSuccessResult.Success(Result))
            {
                if (NichtSynchronisiert.Count > 0)
                {
                    Result = ObbeNex.Base.CSuccessResult.Fehler(String.Format("{0}/{1} nicht abgeglichen. Z.B. {2}\n{3}", NichtSynchronisiert.Count, CountDownloadDateienGesamt, NichtSynchronisiert[0].Item1, CSuccessResult.GetFehlermeldung(NichtSynchronisiert[0].Item2)));
                }
            }
            // The data state is recorded with the final result, whether the run succeeded or not.
            CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), Result, this);
            return Result;
        }

        /// <summary>
        /// Reads the bulk file as little-endian binary: a magic Int32 and a version Int32 that must
        /// not exceed 0, then one entry per requested name in the same order, each being a magic
        /// Int32 and a marker byte. Returns false on any format mismatch, on an unknown marker or
        /// on an exception, such as a file that ends early. Problems with single files are only
        /// added to NichtSynchronisiert.
        /// </summary>
        private bool SaveFilesFromBulkFile(List<string> Dateinamen, MFFSFile File, List<(string, CSuccessResult)> NichtSynchronisiert)
        {
            if (File == null || !File.Exists)
            {
                return false;
            }

            try
            {
                using (Stream stream = File.OpenRead())
                {
                    if (stream == null)
                    {
                        return false;
                    }
                    BinaryReader BinReader = new BinaryReader(stream);
                    if (BinReader.ReadInt32() != m_nMagic) return false;
                    if (BinReader.ReadInt32() > 0) return false;

                    for (int i = 0; i < Dateinamen.Count; i++)
                    {
                        if (BinReader.ReadInt32() != m_nMagic) return false;
                        SByte nMarker = BinReader.ReadSByte();
                        // This marker carries no data and leaves the local file untouched.
                        if (nMarker == m_nMobilIsNewer)
                        {
                        }
                        else if (nMarker == m_nFileNotExists)
                        {
                            NichtSynchronisiert.Add((Dateinamen[i], CSuccessResult.Fehler("Nicht vom Server geliefert")));
                        }
                        else if (nMarker == m_nFiletypeNotSupported)
                        {
                            NichtSynchronisiert.Add((Dateinamen[i], CSuccessResult.Fehler("Filetyp nicht unterstützt")));
                        }
                        else if (nMarker == m_nMobilIsOlder)
                        {
                            // Only a damaged entry stops parsing; a file that merely fails to save
                            // is recorded and reading goes on.
                            if (!OnMobilIsOlder(BinReader, Dateinamen[i], NichtSynchronisiert))
                            {
                                return false;
                            }
                        }
                        else return false;
                    }

                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Reads an Int32 length followed by that many data bytes and saves them. A length of 0 or
        /// less reads no bytes and saves an empty file. Fewer bytes than announced means the bulk
        /// file is cut short, so false is returned.
        /// </summary>
        protected virtual bool OnMobilIsOlder(BinaryReader Reader, string Dateiname, List<(string, CSuccessResult)> NichtSynchronisiert)
        {
            int nDataLen = Reader.ReadInt32();
            byte[] Data = null;
            if (nDataLen > 0)
            {
                Data = Reader.ReadBytes(nDataLen);
                if (Data.Length != nDataLen)
                {
                    return false;
                }
            }

            if (!SaveDataFromBulkFile(Dateiname, Data))
            {
                NichtSynchronisiert.Add((Dateiname, CSuccessResult.Fehler("Server-Daten nicht gespeichert")));
            }
            return true;
        }

        /// <summary>
        /// Writes Data to the local file built from GetSubDir, GetExtension and GetLocalFileName in
        /// the app data folder, replacing any existing file. A non-empty extension gets a leading
        /// dot, so "pdf" becomes ".pdf". With null Data the file is created empty, and any
        /// exception yields false.
        /// </summary>
        protected bool SaveDataFromBulkFile(string DestFilename, byte[] Data)
        {
            try
            {
                MFFSDirectory SubDir = MFFSFileSystem.Current.AppData.CreateSubdirectory(GetSubDir(DestFilename));
                String Extension = GetExtension(DestFilename);
                if (!String.IsNullOrEmpty(Extension))
                {
                    Extension = "." + Extension;
                }
                using (Stream destStream = SubDir.CreateFile(GetLocalFileName(DestFilename, Extension)).Open(FileMode.Create, FileAccess.Write))
                {
                    if (destStream == null)
                    {
                        return false;
                    }
                    if (Data != null)
                    {
                        BinaryWriter bw = new BinaryWriter(destStream);
                        bw.Write(Data);
                    }
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public abstract String GetSubDir(String DestFilename);
        public abstract String GetExtension(String DestFilename);
        public abstract String GetLocalFileName(String DestFilename, String Extension);

        /// <summary>
        /// Splits the name list across nine steps created through the factory, each inserted after
        /// InsertAfter. Each step gets the remaining names divided by the number of steps left,
        /// rounded down, and the last step takes the rest, so 20 names give 2, 2, 2, 2, 2, 2, 2, 3
        /// and 3. With fewer than nine names the early steps get empty lists: 5 names give four
        /// empty steps followed by five steps of one name each.
        /// </summary>
        public static void AddBulkDownloads(CAssistentSchritt_DatenaktualisierungBase Parent
                               , CDatenaktualisierungBase InsertAfter
                               , List<String> _DownloadDateiliste
                               , T_CreateBulkDatenaktualisierung CreateBulkDatenaktualisierung)
        {
            List<String> Dateiliste = new List<string>();
            // The caller's list is copied, so removing names while slicing leaves it unchanged.
            Dateiliste.AddRange(_DownloadDateiliste);

            int nn = 9;
            int i = 0;
            for (; nn > 0; nn--)
            {
                List<String> BulkFiles = new List<string>();
                if (nn == 1)
                {
                    BulkFiles.AddRange(Dateiliste);
                }
                else
                {
                    int nCountBulkFiles = Dateiliste.Count / nn;
                    for (int j = 0; j < nCountBulkFiles; j++)
                    {
                        BulkFiles.Add(Dateiliste[0]);
                        Dateiliste.RemoveAt(0);
                    }
                }
                CDatenaktualisierung_Files_Bulk BulkDatenaktualisierung = CreateBulkDatenaktualisierung(Parent, BulkFiles, ++i);
                Parent.InsertAfter(BulkDatenaktualisierung, InsertAfter);
            }
        }

    }
}
