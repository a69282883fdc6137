/*
 * Builds the tabs of a customer's detail view. The abstract base holds the customer and helper
 * methods, and each helper adds one section to a frame content list. Some helpers skip sections
 * that would be empty. AddAsSingleTab puts every section into one tab. AddAsTabs always adds an
 * address tab, then adds the contacts, note and other-files tabs only when the customer has that
 * data. Each subclass overrides GetFrameContentList to pick its sections. The other-files tab
 * builds on the document files tab instead of this base.
 */
using System.Text;
using PelbeRen.Dokument.Pages;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.Kunden.Pages
{
	public abstract class CTabHeaderCtrlItem_KundeBase : CTabHeaderCtrlItem_FrameContentList
	{
		protected XmlElementKunde m_KndContent;

		public CTabHeaderCtrlItem_KundeBase(PageBaseWithProgress _ParentContentPage, XmlElementKunde _Content, string _Title)
			: base(_ParentContentPage, _Title, null)
		{
			m_KndContent = _Content;
		}

		/// <summary>
		/// The map item is added only when it has an address.
		/// </summary>
		protected void AddFrameContent_Map(List<CFrameContent_ActionListItem> AnschriftContent, CFrameContent_ActionListItem_Map MapContent)
		{
			if (MapContent.HasAddress())
				AnschriftContent.Add(MapContent);
		}

		protected void AddFrameContent_KndNr(List<CFrameContent> content)
		{
			List<CFrameContent_ActionListItem> AnschriftContent = new List<CFrameContent_ActionListItem>();
			// The customer number is shown only when it is not blank, and the section is titled
			// with the customer's name.
			if (!string.IsNullOrWhiteSpace(m_KndContent.m_XmlKndNr.Value))
				AnschriftContent.Add(new CFrameContent_ActionListItem("", "KndNr: " + m_KndContent.m_XmlKndNr.Value, null, false));

			// If there is no customer number, no section is added.
			if (AnschriftContent.Count > 0)
				content.Add(new CFrameContent_ActionList(m_ParentContentPage, AnschriftContent, m_KndContent.GetName()));
		}

		protected void AddFrameContent_Anschrift(List<CFrameContent> content)
		{
			// The address block uses the lines from GetAdressTitle as its title and street,
			// postcode, town and country as its text.
			CFrameContent_ActionListItem_ShowAddress.AddAsSimpleTextMitTap(m_ParentContentPage, content, "Anschrift", GetAdressTitle()
				, m_KndContent.m_XmlStrasse.Value, m_KndContent.m_XmlPlz.Value, m_KndContent.m_XmlOrt.Value, m_KndContent.m_XmlLand.Value);
		}

		protected void AddFrameContent_Kommunikation(List<CFrameContent> content)
		{
			// Eight entries in a fixed order: five phone numbers, fax, email and internet.
			CFrameContent_ActionList KommunikationContent = new CFrameContent_ActionList(m_ParentContentPage, new CFrameContent_ActionListItem[]
			{
				new CFrameContent_ActionListItem_Tel(m_ParentContentPage, "Tel1", m_KndContent.m_XmlTel1.Value),
				new CFrameContent_ActionListItem_Tel(m_ParentContentPage, "Tel2", m_KndContent.m_XmlTel2.Value),
				new CFrameContent_ActionListItem_Tel(m_ParentContentPage, "TelMobil", m_KndContent.m_XmlTelMobil.Value),
				new CFrameContent_ActionListItem_Tel(m_ParentContentPage, "TelSonst", m_KndContent.m_XmlTelSonst.Value),
				new CFrameContent_ActionListItem_Tel(m_ParentContentPage, "TelPriv", m_KndContent.m_XmlTelPriv.Value),
				new CFrameContent_ActionListItem_Fax(m_KndContent.m_XmlFax.Value),
				new CFrameContent_ActionListItem_EMail(m_ParentContentPage, "EMail", m_KndContent.m_XmlEMail.Value),
				new CFrameContent_ActionListItem_Internet("Internet", m_KndContent.m_XmlInternet.Value),
			}, "Kommunikation");

			// The section is added only when HasContent reports something to show.
			if (KommunikationContent.HasContent())
				content.Add(KommunikationContent);
		}

		/// <summary>
		/// Joins Adr1 to Adr3 by calling CCommon.AppendText for each one with a newline as
		/// separator.
		/// </summary>
		private string GetAdressTitle()
		{
			StringBuilder sb = new StringBuilder();
			CCommon.AppendText(sb, m_KndContent.m_XmlAdr1.Value, "\n");
			CCommon.AppendText(sb, m_KndContent.m_XmlAdr2.Value, "\n");
			CCommon.AppendText(sb, m_KndContent.m_XmlAdr3.Value, "\n");

			return sb.ToString();
		}

		protected void AddFrameContent_Notiz(List<CFrameContent> content)
		{
			CFrameContent_Langtext.AddTo_Direkt(m_ParentContentPage, "Notiz", content, m_KndContent.m_XmlInfo);
		}

		protected void AddFrameContent_Ansprechpartner(List<CFrameContent> content)
		{
			PageShowAnsprechpartner.BuildFrameContent(m_ParentContentPage, content, m_KndContent.m_XmlAPArray);
		}

		/// <summary>
		/// Adds nothing when the customer has no other files. Otherwise it adds one "anzeigen"
		/// entry that opens a separate page listing the files, tagged "Knd".
		/// </summary>
		protected void AddFrameContent_SonstigeDateien_MitExtraAnzeigen(List<CFrameContent> content)
		{
			if (m_KndContent.m_XmlSonstigeDateien.GetList().Count == 0)
				return;

			content.Add(new CFrameContent_ActionList(m_ParentContentPage, new CFrameContent_ActionListItem[]
			{ 
				new CFrameContent_ActionListItem("", "anzeigen", () => m_ParentContentPage.StartNewPage(new PageSonstigeDateienMitListView(m_KndContent.m_XmlSonstigeDateien, "Knd")), false),
			}, "sonstige Dateien"));
		}

		public static void AddAsSingleTab(PageBaseWithProgress Parent, List<CTabHeaderCtrlItem> ContentArray, XmlElementKunde Kunde)
		{
			ContentArray.Add(new CTabHeaderCtrlItem_KundeAlsSingleTab(Parent, Kunde));
		}

		/// <summary>
		/// The address tab is always added first, so callers can rely on it being at index 0. The
		/// other tabs follow in a fixed order, each only when its check holds.
		/// </summary>
		public static void AddAsTabs(PageBaseWithProgress Parent, List<CTabHeaderCtrlItem> ContentArray, XmlElementKunde Kunde)
		{
			ContentArray.Add(new CTabHeaderCtrlItem_KundeAnschriftKommunikation(Parent, Kunde));

			if (Kunde.HabeAnsprechpartner())
				ContentArray.Add(new CTabHeaderCtrlItem_KundeAnsprechpartner(Parent, Kunde));

			if (Kunde.HabeNotiz())
				ContentArray.Add(new CTabHeaderCtrlItem_KundeNotiz(Parent, Kunde));

			if (Kunde.HabeSonstigeDateien())
				ContentArray.Add(new CTabHeaderCtrlItem_KundeSonstigeDateien(Parent, Kunde));
		}
	}

	public class CTabHeaderCtrlItem_KundeAlsSingleTab : CTabHeaderCtrlItem_KundeBase
	{
		public CTabHeaderCtrlItem_KundeAlsSingleTab(PageBaseWithProgress _ParentContentPage, XmlElementKunde _Content)
			: base(_ParentContentPage, _Content, "Kunde")
		{
		}

		/// <summary>
		/// Only the contacts section is checked here. The other-files helper does its own empty
		/// check.
		/// </summary>
		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			AddFrameContent_Anschrift(content);
			AddFrameContent_Kommunikation(content);
			if (m_KndContent.HabeAnsprechpartner())
				AddFrameContent_Ansprechpartner(content);
			AddFrameContent_Notiz(content);
			AddFrameContent_SonstigeDateien_MitExtraAnzeigen(content);
		}
	}

	public class CTabHeaderCtrlItem_KundeAnschriftKommunikation : CTabHeaderCtrlItem_KundeBase
	{
		public CTabHeaderCtrlItem_KundeAnschriftKommunikation(PageBaseWithProgress _ParentContentPage, XmlElementKunde _Content)
			: base(_ParentContentPage, _Content, "Anschrift")
		{
		}

		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			// In the split layout the customer number comes first, followed by address and
			// communication.
			AddFrameContent_KndNr(content);
			AddFrameContent_Anschrift(content);
			AddFrameContent_Kommunikation(content);
		}
	}

	public class CTabHeaderCtrlItem_KundeAnsprechpartner : CTabHeaderCtrlItem_KundeBase
	{
		public CTabHeaderCtrlItem_KundeAnsprechpartner(PageBaseWithProgress _ParentContentPage, XmlElementKunde _Content)
			: base(_ParentContentPage, _Content, "AP")
		{
		}

		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			AddFrameContent_Ansprechpartner(content);
		}
	}

	public class CTabHeaderCtrlItem_KundeNotiz : CTabHeaderCtrlItem_KundeBase
	{
		public CTabHeaderCtrlItem_KundeNotiz(PageBaseWithProgress _ParentContentPage, XmlElementKunde _Content)
			: base(_ParentContentPage, _Content, "Notiz")
		{
		}

		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			AddFrameContent_Notiz(content);
		}
	}

	/// <summary>
	/// Reuses the document files tab with the customer's file list and the tag "Knd".
	/// </summary>
	public class CTabHeaderCtrlItem_KundeSonstigeDateien : CTabHeaderCtrlItem_DokSonstDateien
	{
		public CTabHeaderCtrlItem_KundeSonstigeDateien(PageBaseWithProgress _ParentContentPage, XmlElementKunde _Content)
			: base(_ParentContentPage, _Content.m_XmlSonstigeDateien, "Knd")
		{
		}
	}
}
