/*
 * Defines a document that holds a list of photo documentation items and stores them under the root
 * element "IT" as the list "SIT". The document remembers the path it was opened from, and every
 * file lookup resolves to that path whatever name is passed. Its view shows one searchable list
 * tab whose rows come from DataTemplate_AlmeNoItem. The view receives the rows' click callbacks
 * and opens the matching image, sketch or sound page. CMFScanDoc keeps the same storage but
 * creates a different view.
 */
using Microsoft.Maui.Controls;
using ObbeNex.AcrIOReplacement;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObbeNex.AlmeNo
{
    public class CMFDokuDoc : CDocument
    {
        /// <summary>
        /// The list of items, saved under the element name "SIT". It is registered in
        /// UpdateRootComponents, and the list tab reads it live through GetList.
        /// </summary>
        public XmlElementValueList_ComplexData< XmlElement_ReSyncVonPC_FotoDoku_SingleItem> m_XmlSingleItemArray = new XmlElementValueList_ComplexData<XmlElement_ReSyncVonPC_FotoDoku_SingleItem>("SIT");

        public CMFDokuDoc() : base()
        {
            RootName = "IT";
        }

        public override CView CreateView()
        {
            return new CMFDokuView(this);
        }


        /// <summary>
        /// Returns an empty base path.
        /// </summary>
        public override string GetProjektFilesBasePath()
        {
            return "";
        }
        
        public override string GetProjektFilesExtension(){ return "AlmeNo"; }
        
        public override string GetProjektTitle(){ return "Foto-Doku"; }
        

        /// <summary>
        /// Returns no new-document assistant.
        /// </summary>
        protected override CAssistentMainPage_NewDocument CreateNewDocumentAssistent()
        {
            return null;
        }


        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            // This list is the only component registered on the root, so it is all that gets
            // loaded and saved.
            Root.AddXmlElement(m_XmlSingleItemArray);
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
        }


        /// <summary>
        /// Set only in OpenDocument and stays null until then.
        /// </summary>
        string m_FullPathName;

        public MFFSFile GetFile()
        {
            return MFFSFileSystem.GetFile(m_FullPathName);
        }

        /// <summary>
        /// The passed file name is ignored; the check always refers to the remembered path of the
        /// opened document.
        /// </summary>
        public override bool FileExists(string _Filename)
        {
            MFFSFile file = GetFile();
            return (file!= null && file.Exists);
        }

        /// <summary>
        /// Also ignores Filename and returns the file at the remembered path.
        /// </summary>
        public override MFFSFile GetFile(string Filename)
        {
            return GetFile();
        }


        public override Task OpenDocument(PageBaseWithProgress Parent, MFFSFile File)
        {
            // The path is stored before the base call, so it is already set if the base loading
            // asks GetFile or FileExists.
            m_FullPathName = File.FullName;

            return base.OpenDocument(Parent, File);
        }
    }

    /// <summary>
    /// A list view with tabs for the document that implements the click callbacks the row template
    /// forwards to.
    /// </summary>
    class CMFDokuView : CView_TabBase, IFotoDokuClicked
    {
        internal CMFDokuDoc m_AlmeNoDoc = null;
        CTabHeaderCtrlItem_AlmeNoItem m_TabAlmeNoItem = null;
        public CMFDokuView(CMFDokuDoc _Doc) : base(_Doc)
        {
            m_AlmeNoDoc = _Doc;
        }

        public override Task OnPageSchliessen()
        {
            // Pending image loads are cancelled before the page closes.
            CActiveImageWithZoomTasks.CancelImageLoading();

            return base.OnPageSchliessen();
        }
        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            m_TabAlmeNoItem= new CTabHeaderCtrlItem_AlmeNoItem(this);
            Array.Add(m_TabAlmeNoItem);
            // Returns Array[0], which is the tab just added only if the list was empty on entry.
            return Array[0];
        }

        public  void OnImageClicked(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item)
        {
            StartNewPage(new PageGrafikFromBase64(Item.m_ImageBase64));
        }

        public void OnSkizzeClicked(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item)
        {
            StartNewPage(new PageFotoDokuSkizzeViewer(Item, false));
        }

        /// <summary>
        /// Taps on the text line do nothing in this view.
        /// </summary>
        public void OnTextClicked(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item)
        {

        }

        public async void OnSoundClicked(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item)
        {
            Item.OnSoundClicked(this);
        }
        /// <summary>
        /// Returns false, so the row template adds no option button for this view.
        /// </summary>
        public virtual bool HasOptions(){ return false; }

        public void OnItemOption(XmlElement_ReSyncVonPC_FotoDoku_SingleItem xmlElement_ReSyncVonPC_FotoDoku_SingleItem)
        {
        }

        /// <summary>
        /// The view itself serves as the parent page for the image controls in each row.
        /// </summary>
        public PageBaseWithProgress GetMainParent() { return this; }
    }

    public class CMFScanDoc : CMFDokuDoc
    {
        public override CView CreateView()
        {
            return new PageOblaBexView(this);
        }
    }
    /// <summary>
    /// The list tab showing the document's items with search; it always reports data as loaded.
    /// </summary>
    internal class CTabHeaderCtrlItem_AlmeNoItem : CTabHeaderCtrlItem_ListViewMitSuche<XmlElement_ReSyncVonPC_FotoDoku_SingleItem>
    {
        private CMFDokuView m_AlmeNoView = null;
        public CTabHeaderCtrlItem_AlmeNoItem(CMFDokuView _AlmeNoView) : base("Foto-Doku")
        {
            m_AlmeNoView = _AlmeNoView;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return DataTemplate_AlmeNoItem.Create(m_AlmeNoView);
        }

        protected override CSuccessResult HabeDatenGeladen()
        {
            return CSuccessResult.OK(null);
        }

        protected override IList<XmlElement_ReSyncVonPC_FotoDoku_SingleItem> GetBaseDataArray()
        {
            // Returns the document's own list rather than a copy made here, so the tab reflects
            // the current items.
            return m_AlmeNoView.m_AlmeNoDoc.m_XmlSingleItemArray.GetList();
        }
    }


}
