/*
 * Base page for one photo-documentation entry. It keeps the original item and a working copy,
 * shows the copy in one tab, and owns a CFotoDokuItemBaseDoc whose save calls back into SaveItem.
 * Click handlers open viewer pages for image, sketch and sound. The base version has no options, a
 * no-op save and no caption action, and editing subclasses override them.
 */
using System.Collections.Generic;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using System.Threading.Tasks;
using PelbeRen.FotoDoku.Pages;
using ObbeNex.AlmeNo;

namespace PelbeRen.FotoDoku.DocView
{
    public abstract class CFotoDokuItemBaseView : CView_TabBase
    {
        protected XmlElement_FotoDokuItem m_OriginalItem;
        public XmlElement_FotoDokuItem m_Item;
        protected CTabHeaderCtrlItem_FotoDokuItem m_TabFotoDokuItem;
        protected CFotoDokuMainView m_FotoDokuView;
        private CFotoDokuItemBaseDoc m_FotoDokuItemBaseDoc;

        /// <summary>
        /// The document is created in the base constructor call and linked back to this view so
        /// that saving reaches SaveItem. A null item starts an empty entry. Otherwise a copy is
        /// edited and the original stays untouched until a successful save.
        /// </summary>
        public CFotoDokuItemBaseView(CFotoDokuMainView _FotoDokuView, XmlElement_FotoDokuItem _Item)
            : base(new CFotoDokuItemBaseDoc())
        {
            m_FotoDokuItemBaseDoc = m_Doc as CFotoDokuItemBaseDoc;
            m_FotoDokuItemBaseDoc.m_Parent = this;

            // Merken, kann um neue Einträge erweitert werden
            m_FotoDokuView = _FotoDokuView;
            m_OriginalItem = _Item;
            if (_Item == null)
            {
                m_Item = new XmlElement_FotoDokuItem();
            }
            else
            {
                m_Item = new XmlElement_FotoDokuItem(_Item);
            }
        }

        /// <summary>
        /// Returns Array[0], which is the new entry tab when the list arrives empty.
        /// </summary>
        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            m_TabFotoDokuItem = new CTabHeaderCtrlItem_FotoDokuItem(this, m_Item);
            Array.Add(m_TabFotoDokuItem);
            return Array[0];
        }

        /// <summary>
        /// Replaces the target of the working copy and refreshes the title; the page subtitle is
        /// read from this target's text.
        /// </summary>
        public virtual void SetZielInfo(XmlElement_ZielInfo ZielInfo)
        {

            m_Item.m_XmlZielInfo = ZielInfo;
            UpdateTitle();
        }

        public override string GetPageSubTitle()
        {
            return m_Item.m_XmlZielInfo.GetText();
        }

        public virtual bool HasOptions()
        {
            return false;
        }
        public virtual void OnItemOption(XmlElement_FotoDoku_SingleItem Item)
        {
        }

        /// <summary>
        /// No-op save that reports success; read-only views keep this.
        /// </summary>
        public virtual Task<CSuccessResult> SaveItem()
        {
            return Task.FromResult(CSuccessResult.OK());
        }

        public virtual void OnImageClicked(XmlElement_FotoDoku_SingleItem Item)
        {
            StartNewPage(new PageFotoDokuImageViewer(this, Item));
        }

        /// <summary>
        /// The sketch viewer receives a resync item filled from the item's markings, sketch flag,
        /// width and height, with false as the second argument.
        /// </summary>
        public virtual void OnSkizzeClicked(XmlElement_FotoDoku_SingleItem Item)
        {
            XmlElement_ReSyncVonPC_FotoDoku_SingleItem ReSyncItem;
            
            ReSyncItem = new XmlElement_ReSyncVonPC_FotoDoku_SingleItem();
            ReSyncItem.m_XmlMarkierungen = Item.m_XmlMarkierungen;
            ReSyncItem.m_XmlIstSkizze.Value = Item.m_XmlIstSkizze.Value;
            ReSyncItem.m_XmlSkizzeWidth.Value = Item.m_XmlSkizzeWidth.Value;
            ReSyncItem.m_XmlSkizzeHeight.Value = Item.m_XmlSkizzeHeight.Value;


            StartNewPage(new ObbeNex.AlmeNo.PageFotoDokuSkizzeViewer(ReSyncItem, false));
        }
        public virtual void OnSoundClicked(XmlElement_FotoDoku_SingleItem Item)
        {
            StartNewPage(new ObbeNex.Pages.PageSoundPlayback(Item.m_SoundFilename));
        }

        public virtual void OnBeschriftungClicked(XmlElement_FotoDoku_SingleItem Item)
        {
        }
    }
}
