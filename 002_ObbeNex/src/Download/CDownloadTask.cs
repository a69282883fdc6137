/*
 * Runs a download as a fixed sequence of steps. DoDownloadAsync first runs an optional init step
 * on a worker thread. It then checks whether there is anything to send, builds the POST data
 * through the virtual InitHttpPostData, and passes it to CDownloadImmediate. Subclasses change the
 * steps by overriding the virtual hooks. A failure stores its text in m_LetzteFehlermeldung and
 * returns false. DoDownloadToTempFileAsync writes into a new temp file under "TempDownload", which
 * Dispose or the finalizer deletes. CHttpPostDataEntityArray adds typed overloads to the platform
 * post data and disposes the objects registered with it when it is itself disposed.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using PlattformSpecific.Download;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ObbeNex.Download
{
    public class CDownloadTask : IDisposable
    {
        public const string TempDownload_RelAppDataSubDir = "TempDownload";
        /// <summary>
        /// Set by CreateTempFile. OpenTempFileForRead and Dispose need it together with
        /// m_TempFileName.
        /// </summary>
        public MFFSDirectory m_TempDir; 
        public string m_TempFileName;
        public string m_LetzteFehlermeldung = "";
        public bool bResetAll;


        public CDownloadTask()
        {
            
        }

        /// <summary>
        /// The finalizer deletes the temp file if Dispose was never called. Because Dispose clears
        /// the name, a second run does nothing.
        /// </summary>
        ~CDownloadTask()
        {
            Dispose();
        }

        public Task<bool> DoDownloadToTempFileAsync(String urlToDownload, String strFingerabdruckZertifikat,  IDownloadImmediateProgress progress)
        {
           return DoDownloadToTempFileAsync(urlToDownload, strFingerabdruckZertifikat, CancellationToken.None, progress);
        }

        public async Task<bool> DoDownloadToTempFileAsync(String urlToDownload, String strFingerabdruckZertifikat,  CancellationToken cancellationToken, IDownloadImmediateProgress progress)
        {
            MFFSFile Dummy;
            // Only the folder and the name are kept. The file object is discarded.
            ObbeNex.Base.CTempFileHelper.CreateTempFile(TempDownload_RelAppDataSubDir, "tmp", out m_TempDir, out m_TempFileName, out Dummy);

            // m_TempFileName is relative to the TempDownload subfolder, which DownloadImmediate
            // resolves again under app data.
            return await DoDownloadAsync(urlToDownload, strFingerabdruckZertifikat, TempDownload_RelAppDataSubDir, m_TempFileName, cancellationToken, progress);
        }

        /// <summary>
        /// The default of false makes InitAktualisierenTask skip the init step and report success.
        /// </summary>
        protected virtual bool HabeInitAktualisierenTask()
        {
            return false;
        }

        protected virtual CSuccessResult InitAktualisierenTask_CanLock()
        {
            return CSuccessResult.OK();
        }

        protected async Task<bool> InitAktualisierenTask()
        {
            if (HabeInitAktualisierenTask()==false)
                return true;

            CSuccessResult InitSuccess = null;

            // update without locks  and in another Thread
            await Task.Run(() =>
            {
                InitSuccess = InitAktualisierenTask_CanLock(); 
            });
            // InitSuccess is read only after the await, so the value assigned on the worker thread
            // is available here.
            if (CSuccessResult.Success(InitSuccess))
                return true;

            m_LetzteFehlermeldung = CSuccessResult.GetFehlermeldung(InitSuccess);
            return false;
        }
        protected virtual TimeSpan GetDefaultHttpClientTimeout()
        {
            return CDownloadImmediate.DefaultHttpClientTimeout;
        }

        protected virtual bool HabeDatenZumAktualisieren()
        {
            return true;
        }
        public async Task<bool> DoDownloadAsync(String urlToDownload, String strFingerabdruckZertifikat, String RelAppDataSubDir, String filename, CancellationToken cancellationToken, IDownloadImmediateProgress progress)
        {
            if (await InitAktualisierenTask()==false)
                return false;

            // With nothing to update, the method counts as a success and sends no request.
            if (HabeDatenZumAktualisieren() == false)
                return true;

            // The using block disposes the post data, and every object registered through
            // AddForDisposeLater, once the download has finished or failed.
            using (var HttpPostDataEntityArray = GetHttpPostDataEntityArray(ref m_LetzteFehlermeldung))
            {
                if (HttpPostDataEntityArray == null)
                {
                    return false;
                }


                CDownloadImmediate download = new CDownloadImmediate();

                var Res = await download.DownloadImmediate(urlToDownload, strFingerabdruckZertifikat, RelAppDataSubDir, filename, HttpPostDataEntityArray, cancellationToken, progress, GetDefaultHttpClientTimeout());
                if (CSuccessResult.Success(Res))
                    return true;

                m_LetzteFehlermeldung = Res.Fehlermeldung;

                return false;
            }
        }

        /// <summary>
        /// Returns null when InitHttpPostData returns false or throws. The error text comes back
        /// through the ref parameter.
        /// </summary>
        public virtual CHttpPostDataEntityArray GetHttpPostDataEntityArray(ref string Fehlermeldung)
        {
            CHttpPostDataEntityArray HttpPostDataEntityArray = new CHttpPostDataEntityArray();

            try
            {
                if (InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung) == false)
                {
                    return null;
                }
            }
            catch (System.Exception ex)
            {
                Fehlermeldung = "Erstellung Http-Post-Daten fehlgeschlagen.\n" + ex.Message;
                return null;
            }

            return HttpPostDataEntityArray;
        }

        protected virtual bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            return true;
        }

        public void Dispose()
        {
            // The name is cleared after deleting, so repeated calls and the finalizer do not
            // delete again. m_TempDir is kept.
            if (m_TempDir != null && m_TempFileName != null)
            {
                m_TempDir.GetFile(m_TempFileName).DeleteIfExists();
                m_TempFileName = null;
            }
        }

        public Stream OpenTempFileForRead()
        {
            // This is only usable after DoDownloadToTempFileAsync and before Dispose, because
            // Dispose sets m_TempFileName to null.
            return m_TempDir.GetFile(m_TempFileName).OpenRead();
        }
    }
    public class CHttpPostDataEntityArray : CHttpPostDataEntityArray_PlattformSpecific, IDisposable
    {


        #region private

        private System.Collections.Generic.List<IDisposable> m_DisposeLater;

        #endregion private


        #region public

        public void AddPostData(string _name, int _value)
        {
            base.AddPostData(_name, String.Format("{0}",_value));
        }
        public void AddPostData(string _name, long _value)
        {
            base.AddPostData(_name, String.Format("{0}",_value));
        }
        public void AddPostData(string _name, T_Datum Datum)
        {
            // Dates are sent as the string returned by GetXMLString.
            base.AddPostData(_name, Datum.GetXMLString());
        }
        public void AddPostData(string _name, bool _value)
        {
            // A bool is sent as "y" or "n".
            base.AddPostData(_name, _value ? "y" : "n");
        }
        public void AddPostData(string _name, double _value)
        {
            // String.Format without a provider uses the current culture, so 1.5 may be sent as
            // "1,5".
            base.AddPostData(_name, String.Format("{0}",_value));
        }


        /// <summary>
        /// The key is Title plus "count". For example, "Fotos" with 3 items gives "Fotoscount" =
        /// "3".
        /// </summary>
        public void AddListenCount(String Title, System.Collections.IList Array)
        {
            base.AddPostData(Title + "count", Array.Count.ToString() ?? "");
        }

        /// <summary>
        /// Each item is sent under Title plus its index. For example, "Fotos0", "Fotos1" and
        /// "Fotos2" follow "Fotoscount".
        /// </summary>
        public void AddStringListe(String Title, System.Collections.Generic.List<String> StringArray)
        {
            AddListenCount(Title, StringArray);

            for (int i = 0; i < StringArray.Count; i++)
            {
                base.AddPostData(Title + i.ToString(), StringArray[i]);
            }

        }

        /// <summary>
        /// Null is ignored, and the list is created on first use.
        /// </summary>
        public void AddForDisposeLater(IDisposable Disposable)
        {
            if (Disposable==null)
                return;
            if (m_DisposeLater== null)
            {
                m_DisposeLater = new System.Collections.Generic.List<IDisposable>();
            }
            m_DisposeLater.Add(Disposable);
        }

        /// <summary>
        /// Items are disposed in the order they were added. An exception from one item stops the
        /// rest. Clearing the list makes a second call a no-op.
        /// </summary>
        public void Dispose()
        {
            if (m_DisposeLater != null)
            {
                foreach(var Item in m_DisposeLater)
                {
                    Item.Dispose();
                }
            }
            m_DisposeLater = null;
        }
        #endregion public
    }
}
