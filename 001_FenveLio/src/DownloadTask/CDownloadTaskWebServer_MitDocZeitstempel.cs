/*
 * Base for web server download tasks on XML documents that can send the document file's last UTC
 * write time as a post field under a chosen tag name.
 */
using FenveLio.XMLElement;
using ObbeNex.DocView;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using ObbeNex.Base;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.Zugangsdaten;
using PlattformSpecific.Download;
using ObbeNex.AcrIOReplacement;

namespace FenveLio.DownloadTask
{
    public abstract class CDownloadTaskWebServer_MitDocZeitstempel : CDownloadTaskWebServer_XmlDoc
    {
        protected void AddUTCZeitstempel(CSimpleOnlyDataDocument Doc, CHttpPostDataEntityArray HttpPostDataEntityArray, bool bResetAll, string TagName = "Zeitstempel")
        {
            if (Doc == null)
            {
                return;
            }

            // No timestamp is added with bResetAll or with no document. Nothing is added either
            // when the document has no file or the file does not exist.
            if (bResetAll)
            {
                return;
            }

            // Get File-Status
            MFFSFile file = Doc.GetFile();
            if ((file != null) && (file.Exists))
            {
                HttpPostDataEntityArray.AddPostData(TagName, XmlElementDataValueZeitstempel.GetZeitstempelAsString(file.GetLastWriteTimeUTC()));
            }
        }


    }
}
