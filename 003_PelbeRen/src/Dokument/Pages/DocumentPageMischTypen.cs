/*
 * Builds tab-header items and helper types for document pages. The first two classes are tabs that
 * fill their frame list from data handed in when they are created. The time-list document and view
 * pair keeps only the entries for one construction site ID. The two "Mantel" classes give full
 * site data and a site list item the same IBaustellenMantel getters, so callers can read either
 * shape the same way.
 */
using System.Collections.Generic;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtZeitliste.DocView;
using PelbeRen.ZeitmgmtZeitliste.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.Pages
{
	/// <summary>
	/// Tab titled "Dokumente". It keeps the attached-documents element given at construction and
	/// reads it each time the frame content is built.
	/// </summary>
	public class CTabHeaderCtrlItem_AngehaengteDokumente : CTabHeaderCtrlItem_FrameContentList
	{
		private XmlElementAngehaengteDokumente m_AngehaengteDokumente;
		//-----------------------------------------------
		public CTabHeaderCtrlItem_AngehaengteDokumente(PageBaseWithProgress _ParentContentPage, 
			XmlElementAngehaengteDokumente _AngehaengteDokumente)
			: base(_ParentContentPage, "Dokumente", null)
		{
			m_AngehaengteDokumente = _AngehaengteDokumente;
		}
		//-----------------------------------------------
		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			// The attached documents go to the page helper as one value-list string, and the
			// helper builds the frames without a frame title.
			PageAngehaengteDokumente.BuildFrameContent_WithoutFrameTitle(m_ParentContentPage, 
				content, m_AngehaengteDokumente.GetAsValueListString());
		}
	}
	//----------------------------------------------------
	public class CTabHeaderCtrlItem_Ansprechpartner : CTabHeaderCtrlItem_FrameContentList
	{
		/// <summary>
		/// Contact list taken from the document data. Only the reference is kept, so each content
		/// build shows the list as it is at that moment.
		/// </summary>
		XmlElementValueList_ComplexData<XmlElementAnsprechpartner> m_APArray;
		//-----------------------------------------------
		public static void AddTo(Dokument.DocView.CDokView_TabBase View, XmlElementDokumentDoc _Daten, List<CTabHeaderCtrlItem> Array)
		{
			XmlElementDokumentDocMitAP AP = _Daten as XmlElementDokumentDocMitAP;
			if (AP == null)
				return;
			if (AP.m_XmlAPArray.GetList().Count == 0)
				return;
			Array.Add(new CTabHeaderCtrlItem_Ansprechpartner(View, AP.m_XmlAPArray));
		}
		//-----------------------------------------------
		private CTabHeaderCtrlItem_Ansprechpartner(PageBaseWithProgress _ParentContentPage,
			XmlElementValueList_ComplexData<XmlElementAnsprechpartner> _APArray)
			: base(_ParentContentPage, "AP", null)
		{
			m_APArray = _APArray;
		}
		//-----------------------------------------------
		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			PelbeRen.Kunden.Pages.PageShowAnsprechpartner.BuildFrameContent(m_ParentContentPage, content, m_APArray);
		}
	}
	//*************************************************
	class CZeitlisteDocGeplanteBauZeit : CZeitlisteDoc
	{
		public int m_BstID;
		//---------------------------------
		public CZeitlisteDocGeplanteBauZeit(int _BstID)
		{
			m_BstID = _BstID;
		}
		public override CView CreateView()
		{
			return new CZeitlisteViewGeplanteBauZeit(this);
		}
	}
	//---------------------------------
	class CZeitlisteViewGeplanteBauZeit : CZeitlisteView
	{
		/// <summary>
		/// Set in LadeDaten_CanBlock. Until then it is null, and the subtitle reads only "Zeitliste
		/// für ".
		/// </summary>
		public string m_BstName;
		/// <summary>
		/// The same object as the base document, held under its concrete type so m_BstID and m_Data
		/// can be used without casts.
		/// </summary>
		CZeitlisteDocGeplanteBauZeit m_ZeitlisteDocGeplanteBauZeit;
		//---------------------------------
		public CZeitlisteViewGeplanteBauZeit(CZeitlisteDocGeplanteBauZeit _ZeitlisteDoc)
			:base(_ZeitlisteDoc)
		{
			m_ZeitlisteDocGeplanteBauZeit = _ZeitlisteDoc; // Nur der Typierung wegen
		}
		//-------------------------------------------
		public override string GetPageSubTitle()
		{
			return "Zeitliste für " + m_BstName;
		}
		//-------------------------------------------
		public override bool HabeBaustellenFilter(out string FesterBstName)
		{
			// The site name is still handed to the caller even though the method returns false.
			FesterBstName = m_BstName;
			return false; // Da wird (in der Klasse) nichts in der Titelleite angezeigt.
		}
		//-------------------------------------------
		protected override void LadeDaten_CanBlock()
		{
			// Base loading runs first. Only then is the site name looked up and the filter applied
			// to whatever m_Data holds.
			base.LadeDaten_CanBlock();
			m_BstName = CSeriennummernHelper.Current.GetBaustelleZuID(m_ZeitlisteDocGeplanteBauZeit.m_BstID);

			// Alle Einträge rauslöschen, die keine passende Baustöllen haben.
			for (int i = m_ZeitlisteDocGeplanteBauZeit.m_Data.GetList().Count-1; i >= 0; i--)
			{
				XmlElementZeitItem Z = m_ZeitlisteDocGeplanteBauZeit.m_Data.GetList()[i];
				// Null entries are skipped and stay in the list.
				if (Z == null)
					continue;
				// Removes each entry whose site ID differs from m_BstID. Afterwards the list holds
				// only this site's entries plus any nulls.
				if (Z.m_XmlBaustelle.Value != m_ZeitlisteDocGeplanteBauZeit.m_BstID)
					m_ZeitlisteDocGeplanteBauZeit.m_Data.GetList().RemoveAt(i);
			}
		}
	}
	//*************************************************
	class CBaustellenDatenMantel : IBaustellenMantel
	{
		XmlElementBaustellenDaten m_Daten;
		//---------------------------
		public CBaustellenDatenMantel(XmlElementBaustellenDaten _Daten)
		{
			m_Daten = _Daten;
		}

		public string GetZustand()
		{
			return m_Daten.m_XmlZustand.Value;
		}
		//------------------------------
		public T_Datum GetDatum()
		{
			return m_Daten.m_XmlDatum.Value;
		}
		//------------------------------
		public double? GetBauzeit()
		{
			return m_Daten.m_XmlBauZeit.Value;
		}
		//------------------------------
		public string GetAnmerkung()
		{
			return m_Daten.m_XmlAnmerkung.Value;
		}
		//------------------------------
		public int GetKostenstelle()
		{
			return m_Daten.m_XmlKostenstelle.Value;
		}
		//------------------------------
		public XmlElementBstAnschrift GetAnschrift_Bau()
		{
			return m_Daten.m_XmlAnschrift_Bau;
		}
		//------------------------------
		public XmlElementBstAnschrift GetAnschrift_AufGeber()
		{
			return m_Daten.m_XmlAnschrift_AufGeber;
		}
		//------------------------------
		public XmlElementBstAnschrift GetAnschrift_Architekt()
		{
			return m_Daten.m_XmlAnschrift_Architekt;
		}
		//------------------------------
		public int GetBstID()
		{
			return m_Daten.m_XmlID.Value;
		}
	}
	//----------------------------
	class CBaustellenItemMantel : IBaustellenMantel
	{
		XmlElementBaustellenItem m_Daten;
		//---------------------------
		public CBaustellenItemMantel(XmlElementBaustellenItem _Daten)
		{
			m_Daten = _Daten;
		}

		public string GetZustand()
		{
			return m_Daten.GetZustand();
		}
		//------------------------------
		public T_Datum GetDatum()
		{
			return null;
		}
		//------------------------------
		public double? GetBauzeit()
		{
			return null;
		}
		//------------------------------
		public string GetAnmerkung()
		{
			return m_Daten.m_XmlAnmerkung.Value;
		}
		//------------------------------
		public int GetKostenstelle()
		{
			// The explicit cast narrows the stored value to the int the interface requires.
			return (int)m_Daten.m_XmlKostenstelle.Value;
		}
		//------------------------------
		public XmlElementBstAnschrift GetAnschrift_Bau()
		{
			return m_Daten.m_XmlAnschrift_Bau;
		}
		//------------------------------
		public XmlElementBstAnschrift GetAnschrift_AufGeber()
		{
			return m_Daten.m_XmlAnschrift_AufGeber;
		}
		//------------------------------
		public XmlElementBstAnschrift GetAnschrift_Architekt()
		{
			return m_Daten.m_XmlAnschrift_Architekt;
		}
		//------------------------------
		public int GetBstID()
		{
			return m_Daten.m_XmlID.Value;
		}
	}
}
