using PelbeRen.Base;
using PelbeRen.InterneMail.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using System.Threading.Tasks;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.InterneMail.DocView
{
	/// <summary>
	/// Device-side store of the internal mail: the received and sent mails and the queue of changes
	/// (new mails, read marks, deletions) still to be sent to the server, both in one XML file.
	/// </summary>
	public class CInterneMailDoc : CSimpleOnlyDataDocument
	{
		private IInterneMailWidgetStartApplicationWithData? m_StartData;

		public XmlElementInterneMailItemArray m_InterneMails = new XmlElementInterneMailItemArray();
		public XmlElement_IMailUpdateAtServerArray m_IMailUpdateAtServerArray = new XmlElement_IMailUpdateAtServerArray();

		/// <summary>
		/// Parameterless form used when the document is only loaded or saved and no start data is
		/// handed on.
		/// </summary>
		public CInterneMailDoc() : this(null)
		{
		}

		public CInterneMailDoc(IInterneMailWidgetStartApplicationWithData? _StartData) : base("XINI", "InterneMail", "InterneMail")
		{
			m_StartData = _StartData;
		}

		public override CView CreateView()
		{
			return new CInterneMailView(this, m_StartData);
		}

		public override string GetProjektTitle()
		{
			return "interne Mail";
		}

		/// <summary>
		/// The mails come first, then the upload queue; both are read and written in this order.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_InterneMails);
			AddXmlElement(m_IMailUpdateAtServerArray);
		}

		public override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_InterneMail.m_MainZugang;
		}

		public int GetCountNotSync()
		{
			return m_IMailUpdateAtServerArray.GetList().Count;
		}

		/// <summary>
		/// After each save the not-synchronised counter and the unread counter are published
		/// together, so both match the saved state.
		/// </summary>
		protected override void DoneSaveTo(string _Filename, ObbeNex.AcrIOReplacement.MFFSFile TmpFile)
		{
			base.DoneSaveTo(_Filename, TmpFile);
			CInfoUeberNochNichtSynchronisiert.SetValue(CInfoUeberNochNichtSynchronisiert.Current.m_PropIMail, GetCountNotSync(),
													   CInfoUeberNochNichtSynchronisiert.Current.m_PropUnreadIMail, m_InterneMails.GetUngelesenCount());
		}

		/// <summary>
		/// Reads the stored state into a fresh document, so that changes made meanwhile by a sync
		/// run (sent items removed, new mails added) are not overwritten. Without a file the fresh
		/// document stays empty.
		/// </summary>
		private static async Task<(CSuccessResult, CInterneMailDoc)> LadeAktuellenStand()
		{
			CInterneMailDoc Doc = new CInterneMailDoc();
			if (Doc.FileExists())
			{
				CSuccessResult Result = await Doc.OnOpenDocument();
				if (!CSuccessResult.Success(Result))
					return (Result, Doc);
			}
			return (CSuccessResult.OK(), Doc);
		}

		/// <summary>
		/// Queues one change for the server: it is appended to the stored queue and saved, and on
		/// success the queue of this instance is replaced by the saved one.
		/// </summary>
		public async Task<CSuccessResult> AddIMailUpdateAtServerItem(XmlElement_IMailUpdateAtServer Item)
		{
			var (Result, Doc) = await LadeAktuellenStand();
			if (!CSuccessResult.Success(Result))
				return Result;

			Doc.m_IMailUpdateAtServerArray.GetList().Add(Item);
			Result = await Doc.OnSaveDocument();
			if (!CSuccessResult.Success(Result))
				return Result;

			UebernehmeQueue(Doc);
			return Result;
		}

		/// <summary>
		/// Removes a queued change (matched with IsEqual) from the stored queue and saves.
		/// </summary>
		public async Task<CSuccessResult> OnLoeschen_IMailUpdateAtServerItem(XmlElement_IMailUpdateAtServer Item)
		{
			var (Result, Doc) = await LadeAktuellenStand();
			if (!CSuccessResult.Success(Result))
				return Result;

			var Liste = Doc.m_IMailUpdateAtServerArray.GetList();
			int Index = Liste.FindIndex(x => x.IsEqual(Item));
			if (Index < 0)
				return CSuccessResult.Fehler("Kein Eintrag zum Löschen gefunden!");
			Liste.RemoveAt(Index);

			Result = await Doc.OnSaveDocument();
			if (!CSuccessResult.Success(Result))
				return Result;

			UebernehmeQueue(Doc);
			return Result;
		}

		/// <summary>
		/// Deletes a mail on the device and queues its deletion for the server, in one save.
		/// </summary>
		public async Task<CSuccessResult> OnLoeschen_InterneMailItem(XmlElementInterneMailItem Item)
		{
			var (Result, Doc) = await LadeAktuellenStand();
			if (!CSuccessResult.Success(Result))
				return Result;

			var Mails = Doc.m_InterneMails.GetList();
			int Index = Mails.FindIndex(x => x.m_XmlGuid.Value == Item.m_XmlGuid.Value);
			if (Index >= 0)
				Mails.RemoveAt(Index);

			XmlElement_IMailUpdateAtServer NewItem = new XmlElement_IMailUpdateAtServer();
			NewItem.m_XmlGuidLoeschen.Value = Item.m_XmlGuid.Value;
			Doc.m_IMailUpdateAtServerArray.GetList().Add(NewItem);

			Result = await Doc.OnSaveDocument();
			if (!CSuccessResult.Success(Result))
				return Result;

			UebernehmeQueue(Doc);
			m_InterneMails.GetList().Remove(Item);
			return Result;
		}

		/// <summary>
		/// The list instance is kept, because tabs hold a reference to it.
		/// </summary>
		private void UebernehmeQueue(CInterneMailDoc Doc)
		{
			var Liste = m_IMailUpdateAtServerArray.GetList();
			Liste.Clear();
			Liste.AddRange(Doc.m_IMailUpdateAtServerArray.GetList());
		}
	}
}
