/*
 * Shows the customer list and supports a search term given at start through the document's
 * m_strSuchbegriffOnStart. When the term is set, AnwendenZusatzfilter narrows the list to the
 * customers that match and stores the result. AfterUpdateUIListView then runs the search. If there
 * is no match it shows a toast, if there is exactly one it opens that customer, and in both cases
 * it removes this page. A term starting with "tel:" is compared as a phone number; any other term
 * goes to XmlElementKunde.Match.
 */
using PelbeRen.DocView;
using PelbeRen.Kunden.Datenaktualisierung;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;
using PlattformSpecific.NotificationImpl;
using PelbeRen.Kunden.Base;
using PelbeRen.Anrufmonitor.Base;

namespace PelbeRen.Kunden.DocView
{
	public class CKundenView : CStammdatenView<XmlElementKunde>
	{
		CKundenDoc m_KundenDoc;

		public CKundenView(CKundenDoc _Doc)
			: base(_Doc)
		{
			m_KundenDoc = _Doc;
			m_AktualisierungDirect = new CAktualisierungDirect_Kunden();
		}

		public override void Execute(XmlElementKunde Item)
		{
			Item.ShowContent(this);
		}

		/// <summary>
		/// AnwendenZusatzfilter sets this and AfterUpdateUIListView reads it. It stays null until
		/// the filter has run with a search term.
		/// </summary>
		List<XmlElementKunde> ResultListeSuchbegriffOnStart = null;

		public override List<XmlElementKunde> AnwendenZusatzfilter(List<XmlElementKunde> Array, CancellationToken cancelToken)
		{
			List<XmlElementKunde> ArrayFiltered = base.AnwendenZusatzfilter(Array, cancelToken);

			if (ArrayFiltered != null && !string.IsNullOrWhiteSpace(m_KundenDoc.m_strSuchbegriffOnStart))
			{
				List<XmlElementKunde> ArrayMatch = new List<XmlElementKunde>();
				string strSuchbegriff = m_KundenDoc.m_strSuchbegriffOnStart;

				CTelefonNummerComperator TelComperator = null;
				// The four-character prefix is cut off, so "tel:12345" hands "12345" to the
				// comparator.
				if (strSuchbegriff.StartsWith("tel:"))
					TelComperator = new CTelefonNummerComperator(strSuchbegriff.Remove(0, 4));

				foreach (XmlElementKunde Item in ArrayFiltered)
				{
					bool bFoundForThisItem;
					if (TelComperator != null)
					{
						CMatchTelefonResult MatchResult = CMatchKundenTelefon.Match(Item, TelComperator);
						// Any match result other than NotEqual counts as a hit, so matches that
						// are not exact are kept too.
						bFoundForThisItem = MatchResult != null && MatchResult.MatchResult != CTelefonNummerComperator.T_MatchResult.MatchResult_NotEqual;
					}
					else
					{
						bFoundForThisItem = Item.Match(strSuchbegriff);
					}

					if (bFoundForThisItem)
						ArrayMatch.Add(Item);
				}
				ResultListeSuchbegriffOnStart = ArrayMatch;
				return ArrayMatch;
			}

			// With no search term, or with a null list from the base, the base result is returned
			// unchanged.
			return ArrayFiltered;
		}

		public override string GetPageSubTitle()
		{
			return (string.IsNullOrWhiteSpace(m_KundenDoc.m_strSuchbegriffOnStart)) ? base.GetPageSubTitle() : m_KundenDoc.m_strSuchbegriffOnStart;
		}

		public async override void AfterUpdateUIListView()
		{
			base.AfterUpdateUIListView();
			if (!string.IsNullOrWhiteSpace(m_KundenDoc.m_strSuchbegriffOnStart))
			{
				// The count check below reads the list that AnwendenZusatzfilter stored with the
				// search term.
				await StarteSucheNow();

				// With two or more matches the page stays open so the user can choose.
				if (ResultListeSuchbegriffOnStart.Count <= 1)
				{
					if (ResultListeSuchbegriffOnStart.Count == 0)
					{
						CNotificator.DoShowToast("Keinen Kunden gefunden");
					}
					else
					{
						ResultListeSuchbegriffOnStart[0].ShowContent(this);
					}
					// After the toast or after opening the only customer, the list page is removed
					// from navigation.
					Navigation.RemovePage(this);
				}
			}
		}
	}
}
