/*
 * Master-data document for Posten, typed on XmlElementPosten and created with an empty
 * XmlElementPostenDoc as its data. It gives the framework its file-list page, view, download page,
 * title and access check. The static folder name "Posten" and extension "XPOS" are shared with the
 * content download step, which saves into the same location. m_Daten is the only XML element
 * registered for loading and saving.
 */
using System;
using PelbeRen.DocView;
using PelbeRen.Konfiguration;
using PelbeRen.Posten.Pages;
using PelbeRen.Posten.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;
using static WebServerBase.Zugriffsrechte.CZugangsrecht;

namespace PelbeRen.Posten.DocView
{
    class CPostenDoc : CStammdatenDocument<XmlElementPosten>
    {
        /// <summary>
        /// These static values are public so the download step can build file names without
        /// creating a document; GetProjektFilesExtension and GetProjektFilesBasePath return the
        /// same values.
        /// </summary>
        public static readonly string Extension = "XPOS";
        public static readonly string BasePath = "Posten";
        public static readonly string DefaultDateiname = "Posten";

        public CPostenDoc() : base(new XmlElementPostenDoc())
        {
        }

        #region Overrides

        public override PageBaseWithProgress CreatePageDateiliste()
        {
            return new PagePostenDateiListe();
        }

        public override CView CreateView()
        {
            return new CPostenView(this);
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
            return "Posten";
        }

        public override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_StammdatenPosten.m_MainZugang;
        }

        /// <summary>
        /// The instance default name is read from the configuration, while the download step uses
        /// the static DefaultDateiname.
        /// </summary>
        protected override string GetDefaultDateiname()
        {
            return CKonfiguration.m_StdDateiPosten;
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            // Both parameters are ignored, so every file version and both directions register the
            // same single element, m_Daten.
            AddXmlElement(m_Daten);
        }

        public override PelbeRen.Pages.PageStammdatenDateiDownload CreatePageStammdatenDateiDownload()
        {
            return new PelbeRen.Posten.Pages.PageStammdatenDateiDownload_Posten();
        }

        #endregion
    }
}
