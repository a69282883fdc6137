/*
 * Shared base for pages that select pictures from a gallery tree. A derived class fills the root
 * directory item in BuildGallery_CanBlock. LadeDaten_CanBlock then restructures that tree and
 * builds the display lists in a fixed order. The single gallery tab handles navigation and the
 * back button, and the menu offers select-all or deselect-all over the pictures currently shown.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;
using static System.Net.Mime.MediaTypeNames;

namespace ObbeNex.GalleryAccess
{
	public abstract class PageSelectFromFotoGalleryBase : CView_TabBase
	{
		protected CTabHeaderCtrlItem_Gallerie m_TabGallerie = null;
		/// <summary>
		/// Root of the gallery tree, named after the page title, which subclasses fill.
		/// </summary>
		protected PlattformSpecific.GalleryAccess.CGalleryDirectoryItemBase m_MainItem = null;
		public CShowGallerieContent m_MainContentItem = null;
		public ISelectFromFotoGallery m_SelectFromFotoGallery = null;

        protected abstract void BuildGallery_CanBlock();

		/// <summary>
		/// Menu selection entries are offered only while this is true.
		/// </summary>
		public bool m_bMultiSelect = true;

        public PageSelectFromFotoGalleryBase(ISelectFromFotoGallery _SelectFromFotoGallery, string _Title)
			: base(null)
		{
			m_ToolbarOben.m_bHasMenuOption = true;
            m_SelectFromFotoGallery = _SelectFromFotoGallery;
            m_MainItem = new PlattformSpecific.GalleryAccess.CGalleryDirectoryItemBase(_Title);
            m_MainContentItem = new CShowGallerieContent(m_MainItem);
		}

		protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
		{
			// The tab is created on first call and reused afterwards. The method returns the first
			// entry in the array.
			if (m_TabGallerie == null)
				m_TabGallerie = new CTabHeaderCtrlItem_Gallerie(this);
			Array.Add(m_TabGallerie);
			return Array[0];
		}

		protected override void LadeDaten_CanBlock()
		{
            BuildGallery_CanBlock();
            // Runs after the fill step so it works on the complete tree. BuildListen comes last so
            // the lists reflect the restructured tree.
            m_MainItem.CreateSubDirJahrMonatBeiBedarf(30);
			m_MainItem.AlleinstehendeUnterverzeichnisseVereinfachen();
			m_MainContentItem.BuildListen();
		}


		public override System.Threading.Tasks.Task OnPageSchliessen()
        {
			// The tab may consume the back action, for example to leave a subdirectory. In that
			// case the page stays open and a finished task is returned.
			if (m_TabGallerie.HandleBackButtonPressed())
				return System.Threading.Tasks.Task.FromResult(true);

			return base.OnPageSchliessen();
		}

        public override string GetPageSubTitle()
		{
			if (m_TabGallerie != null)
				return m_TabGallerie.GetPageSubTitle();
			// Falls back to the root name before the tab exists.
			return m_MainItem.m_Name;
		}

		public void DoCloseNow()
		{
			CloseNow();
		}

		private enum T_SelAllOption { alle, keine, invertieren}

		private void OnSelAll(T_SelAllOption SelAllOption)
		{
			ShowProgress();

			// Only picture lines of the currently shown directory are affected. Each line holds up
			// to three items, at indexes 0 to 2.
			foreach (CShowGallerieLineItem itm in m_TabGallerie.m_CurItem.m_ShowItemArray)
			{
				CShowGallerieLineItem_Pictures line = itm as CShowGallerieLineItem_Pictures;
				if (line != null)
				{
					for (int i = 0; i < 3; i++)
					{
						PlattformSpecific.GalleryAccess.CGalleryPictureItemBase Item = line.GetSafeItem(i);
						if (Item != null)
						{
							bool AltWert = Item.m_bSelected;
							switch (SelAllOption)
							{
								case T_SelAllOption.alle:
									Item.m_bSelected = true;
									break;
								case T_SelAllOption.keine:
									Item.m_bSelected = false;
									break;
								case T_SelAllOption.invertieren:
									Item.m_bSelected = !Item.m_bSelected;
									break;
							}
							// Change notification is raised only for items whose value actually
							// changed, using the IsSelected_ suffix for that index from GetLCR.
							if (AltWert != Item.m_bSelected)
								line.DoNotifyPropertyChangedNow("IsSelected_" + CShowGallerieLineItem.GetLCR(i));
						}
					}
				}
			}
			ShowDataImmediate();
		}

        protected override void AddMenueEintraege()
        {
			// Entries are added only when multi-select is on and the current directory has lines.
			if (m_bMultiSelect && m_TabGallerie != null && m_TabGallerie.m_CurItem != null && m_TabGallerie.m_CurItem.m_ShowItemArray.Count > 0)
			{
				bool bHasOtherTyp = false;
				int HasSelect = 0;
                int HasNotSelect = 0;
				foreach (CShowGallerieLineItem itm in m_TabGallerie.m_CurItem.m_ShowItemArray)
				{
					CShowGallerieLineItem_Pictures line = itm as CShowGallerieLineItem_Pictures;
					if (line == null)
					{
						bHasOtherTyp = true;
						continue;
					}
					else
					{
						for (int i = 0; i < 3; i++)
						{
							PlattformSpecific.GalleryAccess.CGalleryPictureItemBase Item = line.GetSafeItem(i);
							if (Item != null)
							{
								if (Item.m_bSelected)
									HasSelect++;
								else HasNotSelect++;
							}
						}
					}
				}
				// Entries are offered only when every line is a picture line. For example, with 5
				// pictures of which 1 is selected, HasNotSelect is 4 and HasSelect is 1, so both
				// entries appear.
				if (!bHasOtherTyp)
				{
					if (HasNotSelect > 0)
						AddMenuButton("alle selektieren", (T_MenuAction)(() => { OnSelAll(T_SelAllOption.alle); }));
					if (HasSelect > 0)
						AddMenuButton("alles abwählen", (T_MenuAction)(() => { OnSelAll(T_SelAllOption.keine); }));
				}
			}
        }
    }
}
