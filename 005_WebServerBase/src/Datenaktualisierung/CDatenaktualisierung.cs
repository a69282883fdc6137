/*
 * Runs one web-server update as a blocking sequence: the URL is checked, a typed download task is
 * created, the download into a temp file is awaited, then loading that file, and the loaded task
 * goes to the subclass's OnDataLoaded. A failed download is returned as
 * CSuccessResult_FehlerKeineVerbindung, so callers can tell a missing connection from other errors
 * through IstFehlerKeineVerbindung.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.DownloadTask;
using PlattformSpecific.Download;
using ObbeNex.Download;

namespace WebServerBase.Datenaktualisierung
{
    public class CSuccessResult_FehlerKeineVerbindung : CSuccessResult
    {
        /// <summary>
        /// Always a failure result. Its message joins the fixed text and the extra error through
        /// CCommon.Concat, with a newline as separator.
        /// </summary>
        public CSuccessResult_FehlerKeineVerbindung(string _ZusatzFehler) : base(false, CCommon.Concat("\n", "Keine Verbindung hergestellt", _ZusatzFehler), null)
        {
        }

        /// <summary>
        /// This is a pure type test, so a null result gives false.
        /// </summary>
        public static bool IstFehlerKeineVerbindung(CSuccessResult Result)
        {
            return Result is CSuccessResult_FehlerKeineVerbindung;
        }
    }

    public abstract class CDatenaktualisierung<TDownloadTask> : CDatenaktualisierungBase where TDownloadTask : CDownloadTaskWebServer_XmlDoc, new()
    {
        public CDatenaktualisierung(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
        {
        }

        public override CDownloadTaskWebServer CreateDownloadTaskWebServer()
        {
            return CreateDownloadTask();
        }

        /// <summary>
        /// Each call makes a fresh task that carries the current m_bResetAll. The caller owns the
        /// task and disposes it.
        /// </summary>
        protected virtual TDownloadTask CreateDownloadTask()
        {
            TDownloadTask Task = new TDownloadTask();
            Task.bResetAll = m_bResetAll;
            return Task;
        }

        /// <summary>
        /// A blank or whitespace URL ends the run here with an error, before any task is created.
        /// Otherwise the task is disposed once the whole download-and-load run returns.
        /// </summary>
        protected override CSuccessResult DoAktualisierung()
        {
            if (string.IsNullOrWhiteSpace(GetUrl()))
            {
                return CSuccessResult.Fehler("interner Fehler: Keine URL angegeben");
            }

            using (var DownloadTask = CreateDownloadTask())
            {
                return DoAktualisierung(DownloadTask);
            }
        }

        protected CSuccessResult DoAktualisierung(TDownloadTask DownloadTask)
        {
            string Url = CDownloadTaskWebServer.GetUrl(GetUrl());
            var UrlZertifikatFingerabdruck = GetUrlZertifikatFingerabdruck();
            // With no token source, for example after DoCancelNow cleared it, the download runs
            // with CancellationToken.None.
            var CancellationToken = System.Threading.CancellationToken.None;
            if (this.cancelTokenSource != null)
            {
                CancellationToken = cancelTokenSource.Token;
            }
            // Passes this as the progress receiver. Wait() blocks the calling thread, and an
            // exception in the download surfaces as AggregateException, which DoBkAction turns
            // into Fehler with that message.
            var DownloadTaskTask = DownloadTask.DoDownloadToTempFileAsync(Url, UrlZertifikatFingerabdruck, CancellationToken, this);
            DownloadTaskTask.Wait();

            if (!DownloadTaskTask.Result)
            {
                return new CSuccessResult_FehlerKeineVerbindung(DownloadTask.m_LetzteFehlermeldung);
            }

            // A value of -1 makes GetStatus show only the hint text, with no percent figure.
            var Progress = -1;
            this.SetProgress(Progress, "Lade heruntergeladene Daten");

            var LoadTask = DownloadTask.LoadFromTempFileAsync();
            LoadTask.Wait();
            if (!CSuccessResult.Success(LoadTask.Result))
            {
                return LoadTask.Result;
            }

            return OnDataLoaded(DownloadTask);
        }

        protected abstract CSuccessResult OnDataLoaded(TDownloadTask DownloadTask);
    }
}
