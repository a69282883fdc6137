/*
 * Represents one month of planner items stored in a file of its own, named from the year and
 * month. The item list is created on first access or set from outside. It is the one element
 * registered for both loading and saving. OnOpenDocument loads the month's file and keeps the load
 * result in m_SuccessLaden.
 */
using System;
using System.Threading.Tasks;
using PelbeRen.BstPlaner.XMLElement;
using PelbeRen.Termine.Base;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.BstPlaner.DocView
{
    public class CBstPlanerMonatDoc : ObbeNex.DocView.CDocument
    {
        public static readonly string Extension = "XINI"; 
        public static readonly string BasePath = "BstPlaner";

        private XmlElementBstPlanerDoc _XmlData = null;
        /// <summary>
        /// Created through CreateData on the first read, unless SetData has already supplied a
        /// list.
        /// </summary>
        public XmlElementBstPlanerDoc m_XmlData
        {
            get
            {
                if (null == _XmlData)
                {
                    _XmlData  = CreateData();
                }
                return _XmlData;
            }
        }
        public CMonatJahr m_MonatJahr;
        public CSuccessResult m_SuccessLaden;

        public CBstPlanerMonatDoc(CMonatJahr _MonatJahr)
        {
            // Copied, so later changes to the caller's month object do not move this document to
            // another month.
            m_MonatJahr = new CMonatJahr(_MonatJahr);
        }
        protected virtual XmlElementBstPlanerDoc CreateData()
        {
            return new XmlElementBstPlanerDoc();
        }
        public virtual void SetData(XmlElementBstPlanerDoc Data)
        {
            _XmlData = Data;
        }

        public override ObbeNex.DocView.CView CreateView()
        {
            // A month document has no view of its own; the container overrides this to build the
            // view.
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
            return "Baustellenplaner";
        }
        public override bool HabeZugangsrecht()
        {
            return (CZugangsrecht.Current.ZugangsInformation_BstPlaner.m_MainZugang);
        }

        protected override ObbeNex.AssistentBase.CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
        {
            return null;
        }
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlData);
        }

        /// <summary>
        /// With year 123 and month 4 the name is Planer_0123_04.XINI; a document without a month
        /// gets the name Empty.
        /// </summary>
        public string GetFileName()
        {
            if (null == m_MonatJahr)
            {
                return "Empty";
            }
            return string.Format("Planer_{0:0000}_{1:00}.{2}", m_MonatJahr.m_Jahr, m_MonatJahr.m_Monat, Extension);
        }
        public bool FileExists()
        {
            return FileExists(GetFileName());
        }

        public async Task OnOpenDocument()
        {
            // Stores the result of the base load instead of returning it, so callers can check it
            // after awaiting.
            m_SuccessLaden = await base.OnOpenDocument(GetFileName());
        }
    }
}
