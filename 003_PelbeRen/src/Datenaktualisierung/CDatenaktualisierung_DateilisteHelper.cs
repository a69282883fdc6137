/*
 * File-list step used only as a placeholder dependency for the file-content download. It reports
 * success from creation on and has an empty label.
 */
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Datenaktualisierung
{
    internal class CDatenaktualisierung_DateilisteHelper : CDatenaktualisierung_Dateiliste
    {
        public CDatenaktualisierung_DateilisteHelper(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
            // Marking the step as successful at once lets steps that depend on it treat the file
            // list as already present.
            SetTaskStatusNow(T_DatenaktualisierungStatus.Erfolgreich, "");
        }

        public override string GetBezeichnung()
        {
            return "";
        }

        /// <summary>
        /// Never sent: the step is marked done when created and is never started.
        /// </summary>
        public override string GetCommand()
        {
            return "";
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }
    }
}
