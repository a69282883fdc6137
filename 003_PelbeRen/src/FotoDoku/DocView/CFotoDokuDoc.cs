/*
 * Document holding the whole photo-documentation list in one XML element. That element is
 * registered for both loading and saving. After each save the number of entries not yet
 * synchronised is published to CInfoUeberNochNichtSynchronisiert. The main view is created from
 * this document.
 */
using System;
using System.Collections.Generic;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.FotoDoku.DocView
{
    public class CFotoDokuDoc : CSimpleOnlyDataDocument
    {
        public XmlElement_FotoDoku_Doc m_FotoDoku = new XmlElement_FotoDoku_Doc();
        public CFotoDokuDoc()
            :base("XINI","FotoDoku", "FotoDoku")
        {
        }

        public override string GetProjektTitle()
        {
            return("Foto-Dokumentation");
        }


        /// <summary>
        /// The same element is added whether saving or loading, and the version is ignored, so both
        /// directions use the same structure.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_FotoDoku);
        }

        public override CView CreateView()
        {
            return new CFotoDokuMainView(this);
        }

        public int GetCountNotSync()
        {
                return GetCountNotSync(m_FotoDoku.GetList());
        }

        /// <summary>
        /// Counts entries whose sync status is anything other than StatusSync_Ok, for example Ok,
        /// Pending and Error give 2. An empty list gives 0.
        /// </summary>
        public static int GetCountNotSync(List<XmlElement_FotoDokuItem> Liste)
        {
            int nCount = 0;
            foreach (XmlElement_FotoDokuItem Item in Liste)
            {
                if(Item.m_XmlStatusSync.Value != XmlElement_FotoDokuItem.StatusSync_Ok)
                {
                    nCount++;
                }

            }

            return nCount;
        }

        /// <summary>
        /// The base save runs first, then the unsynchronised count of the saved list is written to
        /// the shared info property.
        /// </summary>
        protected override void DoneSaveTo(string _Filename, ObbeNex.AcrIOReplacement.MFFSFile TmpFile)
        {
            base.DoneSaveTo(_Filename, TmpFile);
            int nCount = GetCountNotSync(m_FotoDoku.GetList());

            PelbeRen.Base.CInfoUeberNochNichtSynchronisiert.SetValue(PelbeRen.Base.CInfoUeberNochNichtSynchronisiert.Current.m_PropFotoDoku, nCount);
        }
    }
}
