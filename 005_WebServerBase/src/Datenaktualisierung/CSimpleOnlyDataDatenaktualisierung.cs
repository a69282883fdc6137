/*
 * Base for simple updates whose task only loads an XML document. It fixes the shared settings: no
 * access right check before the start, the access right reported as granted, and network property
 * Always. Subclasses supply the download task type, which needs a parameterless constructor, and
 * handle the loaded data.
 */
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.XMLElement;

namespace WebServerBase.Datenaktualisierung
{
    public abstract class CSimpleOnlyDataDatenaktualisierung<TDownloadTask>
        : CDatenaktualisierung<TDownloadTask>
        where TDownloadTask : CDownloadTaskWebServer_XmlDoc, new()
    {
        public CSimpleOnlyDataDatenaktualisierung(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return false;
        }

        protected override bool HabeZugangsrecht()
        {
            return true;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }
    }
}
