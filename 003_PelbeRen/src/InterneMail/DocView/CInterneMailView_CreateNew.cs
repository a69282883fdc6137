using PelbeRen.InterneMail.Base;
using PelbeRen.InterneMail.Pages;
using PelbeRen.InterneMail.XMLElement;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.ZeitmgmtBase.Pages;
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.InterneMail.DocView
{
	/// <summary>
	/// Step-by-step dialog for a new internal mail: recipients, text, photos, attached files and
	/// documents, customers. On finish the mail is queued for upload in the mail document.
	/// </summary>
	public class CInterneMailView_CreateNew : CTabbedDialogBaseView_AssistentMode
	{
		private CInterneMailView? m_InterneMailView;
		private CInterneMailDoc m_InterneMailDoc;
		private string? m_ChatDocName;

		private CTabHeaderCtrlItem_Empfaenger m_TabEmpfaenger;
		private CTabHeaderCtrlItem_Text m_TabText;
		private CTabHeaderCtrlItem_iMailFotos m_TabFotos;
		private CTabHeaderCtrlItem_iMailSonstigeDateien m_TabDateien;
		private CTabHeaderCtrlItem_KundenDirekt? m_TabKundenDirekt;
		private CTabHeaderCtrlItem_ExtBeteiligte? m_TabExtBeteiligte;

		/// <param name="_AntwortAuf">received mail to reply to: its sender is preselected and its text quoted</param>
		/// <param name="_WeiterleitenVon">mail to forward: its text is quoted, its documents and customers are taken over</param>
		/// <param name="_Vorgabedaten">text, pictures, files, documents and customers handed in from outside</param>
		/// <param name="_ChatDocName">document of the chat mode; the mail always carries it</param>
		public CInterneMailView_CreateNew(CInterneMailView? _InterneMailView, CInterneMailDoc _InterneMailDoc,
										  XmlElementInterneMailItem? _AntwortAuf, XmlElementInterneMailItem? _WeiterleitenVon,
										  CReceivedDataForNewInterneMail? _Vorgabedaten, string? _ChatDocName)
		{
			// Same lock as the mail sync steps, so no sync rewrites the document while a mail is
			// being written.
			m_strDocumentLockObject = "interne Mail";

			m_InterneMailView = _InterneMailView;
			m_InterneMailDoc = _InterneMailDoc;
			m_ChatDocName = _ChatDocName;

			m_TabEmpfaenger = new CTabHeaderCtrlItem_Empfaenger(this);
			m_TabText = new CTabHeaderCtrlItem_Text(this, true, "Bitte geben Sie eine Nachricht ein.");
			m_TabFotos = new CTabHeaderCtrlItem_iMailFotos(this);
			m_TabDateien = new CTabHeaderCtrlItem_iMailSonstigeDateien(this);

			List<XmlElementKunde> KundenDirekt = new List<XmlElementKunde>();
			StringBuilder Text = new StringBuilder();

			if (_Vorgabedaten != null)
			{
				Text.Append(_Vorgabedaten.m_Text);
				foreach (var Grafik in _Vorgabedaten.m_Grafiken)
				{
					m_TabFotos.m_Data.Add(new CFotosTabItem { m_ImageContentBase64 = Grafik.m_Base64Data, m_ImageExtension = Grafik.m_DataExtension });
				}
				foreach (var Datei in _Vorgabedaten.m_Dateien)
				{
					m_TabDateien.m_Data.Add(new CIMailSonstigeDatei(Datei.m_Base64Data, Datei.m_FileName));
				}
				foreach (var Dokument in _Vorgabedaten.m_Dokumente)
				{
					m_TabDateien.AddDocument(Dokument);
				}
				KundenDirekt.AddRange(_Vorgabedaten.m_Kunden);
			}

			if (_AntwortAuf != null)
			{
				m_TabEmpfaenger.SetInitialeSelection(_AntwortAuf.GetAntwortEmpfaenger());
				Text.Append(_AntwortAuf.GetOriginalNachricht());
			}

			if (_WeiterleitenVon != null)
			{
				Text.Append(_WeiterleitenVon.GetOriginalNachricht());
				foreach (var Dokument in _WeiterleitenVon.m_XmlDocListe.GetList())
				{
					m_TabDateien.AddDocument(Dokument);
				}
				KundenDirekt.AddRange(_WeiterleitenVon.m_XmlKunden.GetList());
			}

			m_TabText.SetNachricht(Text.ToString());

			// Customers handed in are offered as a tick list; otherwise customers can be picked
			// from the customer master data, if the user has access to it.
			if (KundenDirekt.Count > 0)
			{
				m_TabKundenDirekt = new CTabHeaderCtrlItem_KundenDirekt(this);
				foreach (var Kunde in KundenDirekt)
				{
					m_TabKundenDirekt.m_Data.Add(new CKundeDirekt(Kunde));
				}
			}
			else if (CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang)
			{
				m_TabExtBeteiligte = new CTabHeaderCtrlItem_ExtBeteiligte(this);
			}
		}

		/// <summary>
		/// The files tab has no way to add entries, so it is shown only when something was handed
		/// in.
		/// </summary>
		protected override void GetTabs(IList<ITabbedDialogBaseTab> Array)
		{
			Array.Add(m_TabEmpfaenger);
			Array.Add(m_TabText);
			Array.Add(m_TabFotos);
			if (m_TabDateien.m_Data.Count > 0)
				Array.Add(m_TabDateien);
			if (m_TabKundenDirekt != null)
				Array.Add(m_TabKundenDirekt);
			if (m_TabExtBeteiligte != null)
				Array.Add(m_TabExtBeteiligte);
		}

		public override string GetPageSubTitle()
		{
			return "neue interne Mail";
		}

		/// <summary>
		/// Photos from files are sent as placeholders ":n:" for the n-th local file, which the
		/// upload replaces; photos and files held as base64 are sent inline as
		/// "ext:&lt;extension&gt;;&lt;base64&gt;". Document entries go into the document list.
		/// </summary>
		private XmlElement_IMailUpdateAtServer CreateItem()
		{
			XmlElement_IMailUpdateAtServer Item = new XmlElement_IMailUpdateAtServer();

			foreach (CNutzerSeltem Nutzer in m_TabEmpfaenger.GetSelectedItems())
			{
				Item.m_XmlEmpfaenger.GetList().Add(Nutzer.m_Item.m_XmlName.Value);
			}

			Item.m_XmlNachricht.Value = m_TabText.GetText() ?? "";

			foreach (CFotosTabItem Foto in m_TabFotos.m_Data)
			{
				if (!string.IsNullOrEmpty(Foto.m_ImageContentBase64))
				{
					Item.m_XmlFotoliste.GetList().Add(GetInlineDaten(Foto.m_ImageExtension, Foto.m_ImageContentBase64));
				}
				else if (!string.IsNullOrEmpty(Foto.m_ImageFilename))
				{
					Item.m_XmlFotoliste.GetList().Add(":" + Item.m_XmlExternalFotoFilenameListe.GetList().Count + ":");
					Item.m_XmlExternalFotoFilenameListe.GetList().Add(Foto.m_ImageFilename);
				}
			}

			foreach (CIMailSonstigeDatei Datei in m_TabDateien.m_Data)
			{
				if (!Datei.m_bDateiAusgewaehlt)
					continue;
				if (Datei.m_Base64Data == CIMailSonstigeDatei.m_strBase64PlatzhalterDokument)
					AddDokument(Item, Datei.m_FileName);
				else
					Item.m_XmlFotoliste.GetList().Add(GetInlineDaten(CFileHelper.GetExtension(Datei.m_FileName), Datei.m_Base64Data));
			}

			if (!string.IsNullOrEmpty(m_ChatDocName))
				AddDokument(Item, m_ChatDocName);

			if (m_TabKundenDirekt != null)
			{
				foreach (CKundeDirekt Kunde in m_TabKundenDirekt.m_Data)
				{
					if (Kunde.m_bKundeAusgewaehlt)
						Item.m_XmlKunden.GetList().Add(Kunde.m_Kunde);
				}
			}
			if (m_TabExtBeteiligte != null)
			{
				foreach (CExtBeteiligter Kunde in m_TabExtBeteiligte.GetSelectedItems())
				{
					Item.m_XmlKunden.GetList().Add(Kunde.m_Item);
				}
			}

			return Item;
		}

		/// <summary>
		/// Example: "jpg" and "AAAA" give "ext:jpg;AAAA"; a missing extension counts as "jpg".
		/// </summary>
		private static string GetInlineDaten(string? Extension, string Base64)
		{
			StringBuilder strB = new StringBuilder("ext:");
			strB.Append(string.IsNullOrEmpty(Extension) ? "jpg" : Extension);
			strB.Append(";");
			strB.Append(Base64);
			return strB.ToString();
		}

		/// <summary>
		/// Each document is listed once, compared without case.
		/// </summary>
		private static void AddDokument(XmlElement_IMailUpdateAtServer Item, string DocName)
		{
			foreach (var Name in Item.m_XmlDokumenteFilenameListe.GetList())
			{
				if (CCompare.CompareNoCase(Name, DocName) == 0)
					return;
			}
			Item.m_XmlDokumenteFilenameListe.GetList().Add(DocName);
		}

		protected override async Task<CSuccessResult> OnUpdateData()
		{
			XmlElement_IMailUpdateAtServer Item = CreateItem();

			if (m_InterneMailView != null)
				return await m_InterneMailView.AddIMailUpdateAtServerItem(Item);
			return await m_InterneMailDoc.AddIMailUpdateAtServerItem(Item);
		}
	}
}
