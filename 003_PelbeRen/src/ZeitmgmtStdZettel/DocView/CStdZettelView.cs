/*
 * Presents the time-sheet document as an item view, supplying the overview and time-list tabs, the
 * content page for one entry and a page listing unsynchronised entries. It reads the
 * unsynchronised count and the pending server changes from the document it was created with. It
 * also lets the user drop a pending change, saving the document and restoring the change if that
 * save fails.
 */
using PlattformSpecific.NotificationImpl;
using System;
using PelbeRen.Base;
using PelbeRen.Pages;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtStdZettel.DownloadTask;
using PelbeRen.ZeitmgmtStdZettel.Datenaktualisierung;
using PelbeRen.ZeitmgmtStdZettel.Pages;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtStdZettel.DocView
{
    public class CStdZettelView : CZeitBaseItemView<XmlElementStdZettelItem>
	{
        public CStdZettelDoc                        m_StdZettelDoc;

        public CStdZettelView(CStdZettelDoc _StdZettelDoc) : base(_StdZettelDoc)
        {
			// Datendirekt-Übermittlung
			m_AktualisierungDirect = new CAktualisierungDirect_StdZettel();
			m_StdZettelDoc = _StdZettelDoc;
		}

		protected override PageBaseWithProgress CreatePageShowContent(XmlElementStdZettelItem Item)
		{
			return new PageStdZettelContent(this, m_StdZettelDoc, Item);
		}

        protected override CTabHeaderCtrlItem_BaseZeitUeberblick CreateTabUeberblick()
		{
			return new CTabHeaderCtrlItem_StdZettelUeberblick(this);
		}

		protected override CTabHeaderCtrlItem_BaseZeitliste CreateTabZeiten()
		{
			return new CTabHeaderCtrlItem_StdZettel(this, GetDaten());
		}

		/// <summary>
		/// If the save fails, the item is put back at its old index and the error is shown as a
		/// toast, so the list in memory matches the file; the list view is refreshed only after a
		/// successful save.
		/// </summary>
		internal async Task OnLoeschen_DataUpdateAtServer(XmlElementStdZettelUpdateAtServerItem Item)
		{
			int Index = m_StdZettelDoc.m_DataUpdateAtServer.GetList().IndexOf(Item);
			if (Index < 0)
			{
				CNotificator.DoShowToast("Kein Eintrag zum Löschen gefunden!", ToastNotificatorDuration.Short);
				return;
			}
			m_StdZettelDoc.m_DataUpdateAtServer.GetList().RemoveAt(Index);
			var Ret = await m_StdZettelDoc.OnSaveDocument();
			if (!CSuccessResult.Success(Ret))
			{
				m_StdZettelDoc.m_DataUpdateAtServer.GetList().Insert(Index, Item);
				CNotificator.DoShowToast(CSuccessResult.GetFehlermeldung(Ret), ToastNotificatorDuration.Short);
				return;
			}
			UpdateListView();
		}

		protected override CDatenstandInfo GetDatenstandInfo()
		{
			return CInfoUeberDatenstand.Current.m_PropStundenzettel;
		}

		public override string GetPageSubTitle()
		{
			return "Stundenzettel";
		}

		/// <summary>
		/// The count comes from the document: queued server changes plus local entries.
		/// </summary>
		protected override int GetCountNotSync()
		{
			return m_StdZettelDoc.GetCountNotSync();
		}

		protected override async void OnShowNotSync()
		{
			await this.StartNewPage(new CStdZettelView_NotSync(this));
		}

        public virtual bool KannEditieren()
        {
            return true;
        }
    }
}
