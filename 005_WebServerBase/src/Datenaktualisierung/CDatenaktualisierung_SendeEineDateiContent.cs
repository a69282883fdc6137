/*
 * Uploads the content of one local file to the web server through a download task. The file is
 * located as m_CurFName plus GetExtension inside the app data subfolder named by GetSubDirName.
 * CreateDownloadTask passes the command and the name to the task. InitHttpPostData fills the POST
 * body either as a binary stream or as a base64 string, depending on a server capability flag.
 * SetProgress prefixes each progress text with the optional counter and the current file name, so
 * m_CurFName must be set before the task is created.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Download;
using System.Text;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.XMLElement;

namespace WebServerBase.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_SendeEineDateiContent
        : CDatenaktualisierung<CDownloadTaskWebServer_SendeDateiContent>
    {
        /// <summary>
        /// Optional counter prefix such as "3/10", set by subclasses that upload several files.
        /// When it is null, empty or whitespace it is left out of the progress text.
        /// </summary>
        protected string m_ZusatzProgressText;
        /// <summary>
        /// Base name, without extension, of the file being sent. Null makes GetFile return null.
        /// </summary>
        protected string m_CurFName;

        public abstract string GetCommand();
        protected abstract string GetSubDirName();
        protected abstract string GetExtension();

        public CDatenaktualisierung_SendeEineDateiContent(
            CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
        }

        public MFFSDirectory GetDocumentFolder()
        {
            return MFFSFileSystem.Current.AppData.CreateSubdirectory(GetSubDirName());
        }

        /// <summary>
        /// Returns null when no name is set or the folder is missing. Otherwise it returns a file
        /// object whose existence callers still check through Exists.
        /// </summary>
        protected MFFSFile GetFile()
        {
            if (m_CurFName == null)
            {
                return null;
            }
            var DocumentFolder = GetDocumentFolder();
            if (DocumentFolder == null)
            {
                return null;
            }
            if(!DocumentFolder.Exists)
            {
                return null;
            }
            var DataFile = DocumentFolder.CreateFile($"{m_CurFName}.{GetExtension()}");
            return DataFile;
        }

        public override void SetProgress(
            int Prozent
            , string HinweisText
            )
        {
            // For example, counter "2/5", file "abc" and text "50%" give "2/5 abc: 50%". Without a
            // counter the result is "abc: 50%".
            StringBuilder HinweisText2 = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(m_ZusatzProgressText))
            {
                HinweisText2.Append(m_ZusatzProgressText);
                HinweisText2.Append(" ");
            }
            HinweisText2.Append(m_CurFName);
            HinweisText2.Append(": ");
            HinweisText2.Append(HinweisText);
            base.SetProgress(Prozent, HinweisText2.ToString());
        }

        protected override CSuccessResult OnDataLoaded(
            CDownloadTaskWebServer_SendeDateiContent DownloadTask)
        {
            // The reply to an upload is not evaluated, so any loaded reply counts as success.
            return CSuccessResult.OK();
        }

        /// <summary>
        /// Reads the whole file into memory and returns it as base64, with FileSize set to the raw
        /// byte count. A missing name, a missing file or any exception yields null and size 0.
        /// </summary>
        private string GetBase64FileContent(out long FileSize)
        {
            FileSize = 0;
            try
            {
                MFFSFile DataFile = GetFile();
                if (DataFile == null)
                {
                    return null;
                }
                if (!DataFile.Exists)
                {
                    return null;
                }
                using (var stream = DataFile.OpenRead())
                {
                    using (var ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);
                        FileSize = ms.Length;
                        return Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        public virtual bool InitHttpPostData(
            CHttpPostDataEntityArray HttpPostDataEntityArray
            , ref string Fehlermeldung)
        {
            // When the server accepts binary content, the file is sent as a stream and its size
            // goes in "fsize". A missing file or any exception yields false and sets the error
            // message.
            if(CServerSchnittstelleDaten.m_bSupportSendFileContentBinary)
            {
                try
                {
                    var DataFile = GetFile();
                    if (DataFile != null)
                    {
                        if (DataFile.Exists)
                        {
                            // The stream opened on the next line is handed to the post data array
                            // and is not disposed in this method.
                            HttpPostDataEntityArray.AddPostData("fsize", DataFile.Length);
                            ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddBinaryStream(DataFile.Name, DataFile.Length, DataFile.OpenRead());
                            return true;
                        }
                    }
                }
                catch (Exception)
                {
                }
                Fehlermeldung = "Datei existiert nicht.";
                return false;
            }
            long FileSize;
            // Used for servers without binary support. The "content" and "fsize" fields are added
            // only when the file could be read.
            string FileContentBase64 = GetBase64FileContent(out FileSize);
            if (FileContentBase64 != null)
            {
                ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("content", FileContentBase64);
                HttpPostDataEntityArray.AddPostData("fsize", FileSize);
            }
            return true;
        }

        protected virtual CWebServerDataXml GetWebServerDataXml(
            CDownloadTask Task)
        {
            return new CWebServerDataXml_SendeDateiContent(Task);
        }

        protected override CDownloadTaskWebServer_SendeDateiContent CreateDownloadTask()
        {
            CDownloadTaskWebServer_SendeDateiContent Task =
                new CDownloadTaskWebServer_SendeDateiContent(
                    GetCommand(),
                    m_CurFName,
                    this
                );
            // The XML data object needs the task itself, so it is created after the task and then
            // attached to it.
            Task.m_Data = GetWebServerDataXml(Task);
            return Task;
        }
    }
}
