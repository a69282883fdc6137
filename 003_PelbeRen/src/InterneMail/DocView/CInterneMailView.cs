using PelbeRen.Base;
using PelbeRen.InterneMail.Datenaktualisierung;
using PelbeRen.InterneMail.Pages;
using PelbeRen.InterneMail.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using PlattformSpecific.NotificationImpl;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.InterneMail.DocView
{
	/// <summary>
	/// Main page of the internal mail: the mail list and its filter as tabs, new mail, reply,
	/// forward and delete, the queue of changes not yet sent, and the "document chat" mode that
	/// shows only the mails of one document.
	/// </summary>
	public class CInterneMailView : CView_TabBase
	{
		public CInterneMailDoc m_InterneMailDoc;
		private IInterneMailWidgetStartApplicationWithData? m_StartData;

		private CTabHeaderCtrlItem_InterneMail? m_TabInterneMail;
		private CTabHeaderCtrlItem_InterneMailFilter? m_TabFilter;

		/// <summary>
		/// Name of the document in chat mode; null or empty shows all mails.
		/// </summary>
		public string? m_ChatDocName;

		/// <summary>
		/// Set by the mail page when the user leaves an unread mail with "als ungelesen"; handled
		/// once in OnAppearing.
		/// </summary>
		public XmlElementInterneMailItem? m_SetAlsUngelesen;

		public CInterneMailView(CInterneMailDoc _Doc, IInterneMailWidgetStartApplicationWithData? _StartData = null) : base(_Doc)
		{
			m_InterneMailDoc = _Doc;
			m_StartData = _StartData;
			m_AktualisierungDirect = new CAktualisierungDirect_IMail();
		}

		protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
		{
			if (m_TabInterneMail == null)
			{
				// Both tabs keep the document's own list instance, which a reopen refills in place.
				m_TabInterneMail = new CTabHeaderCtrlItem_InterneMail(this, m_InterneMailDoc.m_InterneMails.GetList());
				m_TabFilter = new CTabHeaderCtrlItem_InterneMailFilter(this, m_InterneMailDoc.m_InterneMails.GetList());
			}
			Array.Add(m_TabInterneMail);
			Array.Add(m_TabFilter!);
			return m_TabInterneMail;
		}

		public CTabHeaderCtrlItem_InterneMailFilter? GetCurFilter()
		{
			return m_TabFilter;
		}

		public IEnumerable<XmlElementInterneMailItem> GetDaten()
		{
			return m_InterneMailDoc.m_InterneMails.GetList();
		}

		protected override CDatenstandInfo GetDatenstandInfo()
		{
			return CInfoUeberDatenstand.Current.m_PropInterneMail;
		}

		public override string GetPageSubTitle()
		{
			if (!string.IsNullOrEmpty(m_ChatDocName))
				return "Chat " + CFileHelper.GetFilename(m_ChatDocName);
			return m_Doc.GetProjektTitle();
		}

		protected override void UpdateUI()
		{
			base.UpdateUI();
			// Cleared before it is handled, so the start request runs once, not on every later
			// UpdateUI.
			var StartData = m_StartData;
			m_StartData = null;
			StartData?.BehandleInterneMailStart(this);
		}

		/// <summary>
		/// Shows only the mails that carry this document, and titles the page with it.
		/// </summary>
		public void ChangeToDocChatMode(string DocName)
		{
			m_ChatDocName = DocName;
			UpdateTitle();
			m_TabInterneMail?.StarteSuche();
		}

		#region Not synchronised
		protected override int GetCountNotSync()
		{
			return m_InterneMailDoc.GetCountNotSync();
		}

		protected override async void OnShowNotSync()
		{
			await StartNewPage(new CInterneMailView_NotSync(this));
		}
		#endregion

		protected override void AddShortcutMenueEintraege()
		{
			base.AddShortcutMenueEintraege();
			AddShortcutImageButton("plus.png", OnNeu);
		}

		private async void OnNeu()
		{
			await StartNewPage(new CInterneMailView_CreateNew(this, m_InterneMailDoc, null, null, null, m_ChatDocName));
		}

		#region Item actions
		/// <summary>
		/// Reply to a received mail: the sender is preselected and the original text quoted.
		/// </summary>
		public async void OnAntworten(XmlElementInterneMailItem Item)
		{
			await StartNewPage(new CInterneMailView_CreateNew(this, m_InterneMailDoc, Item, null, null, m_ChatDocName));
		}

		/// <summary>
		/// Forward: text, documents and customers of the mail are taken over, no recipient.
		/// </summary>
		public async void OnWeiterleiten(XmlElementInterneMailItem Item)
		{
			await StartNewPage(new CInterneMailView_CreateNew(this, m_InterneMailDoc, null, Item, null, m_ChatDocName));
		}

		/// <summary>
		/// Deletes the mail on the device and queues the deletion for the server, then syncs.
		/// </summary>
		public async void OnLoeschen_InterneMailItem(XmlElementInterneMailItem Item)
		{
			CSuccessResult Result = await m_InterneMailDoc.OnLoeschen_InterneMailItem(Item);
			if (!CSuccessResult.Success(Result))
			{
				await CSuccessResult.ShowFehlermeldung(Result, this);
				return;
			}
			m_TabInterneMail?.UpdateListView();
			UpdateBtnWarnung();

			m_bDoAktualisierungInOnAppAppearing = true;
			AnwendenDoAktualisierungInOnAppAppearing();
		}
		#endregion

		#region Upload queue
		/// <summary>
		/// Queues a change for the server; the next appearing of this page starts the sync.
		/// </summary>
		public async Task<CSuccessResult> AddIMailUpdateAtServerItem(XmlElement_IMailUpdateAtServer Item)
		{
			CSuccessResult Result = await m_InterneMailDoc.AddIMailUpdateAtServerItem(Item);
			if (CSuccessResult.Success(Result))
				m_bDoAktualisierungInOnAppAppearing = true;
			return Result;
		}

		public async Task OnLoeschen_ToAddLaterItem(XmlElement_IMailUpdateAtServer Item)
		{
			CSuccessResult Result = await m_InterneMailDoc.OnLoeschen_IMailUpdateAtServerItem(Item);
			if (!CSuccessResult.Success(Result))
				CNotificator.DoShowToast(CSuccessResult.GetFehlermeldung(Result), ToastNotificatorDuration.Short);
			UpdateBtnWarnung();
		}

		/// <summary>
		/// The queued read mark for this mail, or null when none is waiting.
		/// </summary>
		public XmlElement_IMailUpdateAtServer? FindAddIMailItemGuidSetzeGelesen(string Guid)
		{
			foreach (var Item in m_InterneMailDoc.m_IMailUpdateAtServerArray.GetList())
			{
				if (Item.IstZumSetzenGelesenFlag() && Item.m_XmlGuidSetzeGelesen.Value == Guid)
					return Item;
			}
			return null;
		}

		public XmlElementInterneMailItem? FindAnhandGUID(string Guid)
		{
			return m_InterneMailDoc.m_InterneMails.FindItemFromGuid(Guid);
		}
		#endregion

		public Task DoAktualisierungDirect(bool bResetAll)
		{
			return DoAktualisierungDirect(bResetAll, false);
		}

		/// <summary>
		/// Without a stored file there is nothing to reopen; after reopening, the list shows the
		/// synced state.
		/// </summary>
		protected override async Task<CSuccessResult> ReopenCurrentDocument()
		{
			CSuccessResult Result = CSuccessResult.OK();
			if (m_InterneMailDoc.FileExists())
				Result = await m_InterneMailDoc.OnOpenDocument();
			m_TabInterneMail?.UpdateListView();
			return Result;
		}

		/// <summary>
		/// A mail left with "als ungelesen" must stay unread, so a read mark still queued for it
		/// from an earlier visit is withdrawn.
		/// </summary>
		protected override async void OnAppearing()
		{
			var AlsUngelesen = m_SetAlsUngelesen;
			m_SetAlsUngelesen = null;
			if (AlsUngelesen != null)
			{
				var Queued = FindAddIMailItemGuidSetzeGelesen(AlsUngelesen.m_XmlGuid.Value);
				if (Queued != null)
					await OnLoeschen_ToAddLaterItem(Queued);
			}

			base.OnAppearing();
			UpdateBtnWarnung();
		}
	}
}
