/*
 * Generic base for download tasks over time items of type T. The command string comes from the
 * constructor. The reply data object and the local comparison document are created lazily through
 * the abstract CreateXmlData and CreateDocument. The request is extended with the local file's
 * last write time under "ZeitstempelNeuesteDatei", unless bResetAll is set or the file does not
 * exist.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.ZeitmgmtBase.DownloadTask
{
    public abstract class CDownloadTaskWebServer_ZeitmgmtBase<T> : WebServerBase.DownloadTask.CDownloadTaskWebServer_XmlDoc where T : XmlElementZeitItemBase, new()
    {
        public CWebServerDataXml_ZeitmgmtBase<T> m_XmlData;

        /// <summary>
        /// Created on first use by GetZeitstempelNeuesteDatei and then reused; only its file's
        /// state is read here.
        /// </summary>
        public CZeitBaseDoc<T> m_OriginalDoc;
        private string m_Command;
        public CDownloadTaskWebServer_ZeitmgmtBase(string _Command)
        {
            m_Command = _Command;
        }
        protected override string GetCommand() { return m_Command; }

        public abstract CZeitBaseDoc<T> CreateDocument();

        public CWebServerDataXml_ZeitmgmtBase<T> GetZeitmgmtBase()
        {
            if (m_XmlData == null)
                m_XmlData = CreateXmlData();
            return m_XmlData;
        }
        protected override WebServerBase.WebServerDataXml.CWebServerDataXml GetData()
        {
            return GetZeitmgmtBase();
        }
        protected virtual DateTime? GetZeitstempelNeuesteDatei()
        {
            if (bResetAll) // Wenn die Daten zurückgesetzt wurden, keinen Stempel
                return null;
            if (m_OriginalDoc == null)
                m_OriginalDoc = CreateDocument();
            // m_OriginalDoc is built once, so CreateDocument runs at most once per task, even
            // across repeated post-data setups.
            MFFSFile file = m_OriginalDoc.GetFile();
            if (!file.Exists)
                return null;
            return file.LastWriteTime;
        }       

        protected abstract CWebServerDataXml_ZeitmgmtBase<T> CreateXmlData();

        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;
            DateTime? LastWriteTime = GetZeitstempelNeuesteDatei();
            // The field is added only when a time stamp exists. The array must really be a
            // CHttpPostDataEntityArray_PlattformSpecific, because the explicit cast throws
            // InvalidCastException otherwise.
            if (LastWriteTime.HasValue)          
                ((PlattformSpecific.Download.CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("ZeitstempelNeuesteDatei", XmlElementDataValueZeitstempel.GetZeitstempelAsString(LastWriteTime.Value));
            return true;
        }
    }
}
