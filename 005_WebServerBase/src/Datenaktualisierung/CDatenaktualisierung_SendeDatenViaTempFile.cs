/*
 * Uploads one named file from the app data subfolder "Temp" with extension "xml". It fixes the
 * file name in the constructor and supplies the folder, extension, network property Always and a
 * granted access right that the single-file upload base class asks for. Subclasses still supply
 * the server command.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using PlattformSpecific.Download;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.XMLElement;

namespace WebServerBase.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_SendeDatenViaTempFile 
        : CDatenaktualisierung_SendeEineDateiContent
    {
        public const string m_UpdateFileSubDir = "Temp";
        public const string m_UpdateFileExt = "xml";

        public CDatenaktualisierung_SendeDatenViaTempFile(
            string _FName,
            CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
            m_CurFName = _FName;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }

        protected override string GetSubDirName()
        {
            return m_UpdateFileSubDir;
        }

        protected override string GetExtension()
        {
            return m_UpdateFileExt;
        }

        protected override bool HabeZugangsrecht()
        {
            return true;
        }
    }
}
