/*
 * Base for tasks whose downloaded temp file is an XML document. Each subclass supplies a data
 * object through GetData, and loading opens m_TempFileName into that object and then checks its
 * content.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using WebServerBase.WebServerDataXml;
using ObbeNex.Base;

namespace WebServerBase.DownloadTask
{
    public abstract class CDownloadTaskWebServer_XmlDoc : CDownloadTaskWebServer
    {
        protected abstract CWebServerDataXml GetData();

        public Task<CSuccessResult> LoadFromTempFileAsync()
        {
            return LoadFromTempFileAsync(CancellationToken.None);
        }

        public async Task<CSuccessResult> LoadFromTempFileAsync(CancellationToken cancellationToken)
        {
            var Data = GetData();
            if (Data == null)
            {
                return CSuccessResult.Fehler("Interner Fehler: CDownloadTaskWebServer_XmlDoc::LoadFromTempFileAsync kein GetData!");
            }

            var Result = await Data.OnOpenDocument(m_TempFileName);
            if (!CSuccessResult.Success(Result))
            {
                return Result;
            }

            // GetData is read again here. The subclasses shown return the same cached object, so
            // the check runs on the data just opened.
            return GetData().CheckData();
        }
    }
}
