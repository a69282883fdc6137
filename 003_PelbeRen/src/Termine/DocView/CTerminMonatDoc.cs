/*
 * Holds the appointments of one month and reads and writes them as one file per month under the
 * appointment folder. The month alone decides the file name, so existence checks and opening need
 * no other input, and CTerminDoc keeps one instance per month in its cache.
 */
using PelbeRen.Base;
using PelbeRen.Termine.Base;
using PelbeRen.Termine.XMLElement;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System;
using System.Threading.Tasks;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.DocView
{
    public class CTerminMonatDoc : CDocument
    {
        static public readonly string Extension = "XINI";
        static public readonly string BasePath = "Termine";
        /// <summary>
        /// A separate object from the one passed to the constructor.
        /// </summary>
        public CMonatJahr m_MonatJahr;
        /// <summary>
        /// Result of the last asynchronous load; null until OnOpenDocument has finished.
        /// </summary>
        public CSuccessResult m_SuccessLaden;
        public XmlElementTerminDoc m_XmlData = new XmlElementTerminDoc();

        public CTerminMonatDoc(CMonatJahr _MonatJahr)
        {
            m_MonatJahr = new CMonatJahr(_MonatJahr);
        }

        public override CView CreateView()
        {
            return null;
        }

        public override string GetProjektFilesBasePath()
        {
            return BasePath;
        }

        public override string GetProjektFilesExtension()
        {
            return Extension;
        }

        public override string GetProjektTitle()
        {
            return "Termine";
        }

        public override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Termine.m_MainZugang;
        }

        protected override CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
        {
            return null;
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlData);
        }

        /// <summary>
        /// Year padded to four digits and month to two, so year 987 and month 4 give
        /// Termine_0987_04.XINI.
        /// </summary>
        public string GetFileName()
        {
            if (m_MonatJahr == null)
            {
                return "Empty";
            }
            else
            {
                return string.Format("Termine_{0:0000}_{1:00}.{2}", m_MonatJahr.m_Jahr, m_MonatJahr.m_Monat, Extension);
            }
        }

        public bool FileExists()
        {
            return FileExists(GetFileName());
        }

        public CSuccessResult OnOpenDocumentNow()
        {
            return base.OnOpenDocumentNow(GetFileName());
        }

        /// <summary>
        /// The load result goes into m_SuccessLaden instead of being returned, so callers awaiting
        /// the task read that field.
        /// </summary>
        public async Task OnOpenDocument()
        {
            m_SuccessLaden = await base.OnOpenDocument(GetFileName());
        }
    }
}
