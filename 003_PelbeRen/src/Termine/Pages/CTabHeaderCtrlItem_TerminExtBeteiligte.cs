/*
 * Lets the user choose the external participants (customers) of an appointment and then, per
 * chosen customer, their contact persons. CTabHeaderCtrlItem_TerminExtBeteiligte preselects
 * customers by name and adds the chosen customer objects to the appointment. The contact-person
 * tab rebuilds its rows from that tab's current selection each time it is entered and keeps each
 * contact person's choice in the contact object's own selected flag, so those flags reach the
 * appointment with the customer objects. A list of (customer name, contact name) pairs taken from
 * the initial appointment decides which contact persons start checked.
 */
using PelbeRen.InterneMail.Pages;
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace PelbeRen.Termine.Pages
{
	internal class CTabHeaderCtrlItem_TerminExtBeteiligte : CTabHeaderCtrlItem_ExtBeteiligte, ITabEditTerminItem
	{
		public CTabHeaderCtrlItem_TerminExtBeteiligte(PageBaseWithProgress _Parent) : base(_Parent)
		{
		}

		public void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
		{
			// Customers are preselected by name, not by object.
			List<string> preselect = new List<string>();

			foreach (Kunden.XMLElement.XmlElementKunde k in InitalItem.m_XmlKundenArray.GetList())
			{
				preselect.Add(k.GetName());
			}
			SetInitialeSelection(preselect);
		}

		public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
		{
			// Appends each selected customer's element to the appointment's customer list;
			// existing entries are not removed here.
			foreach (CExtBeteiligter k in GetSelectedItems())
			{
				Item.m_XmlKundenArray.GetList().Add(k.m_Item);
			}
			return CSuccessResult.OK();
		}

	}

	/// <summary>
	/// One row in the contact list: a customer header when only the customer is set, a contact
	/// person when the contact is set, or a "no contact persons" placeholder when both are null.
	/// Only contact rows show a checkbox; header rows are bold and centred.
	/// </summary>
	internal class CAPZeile : CListViewItemForSelection
	{
		internal Kunden.XMLElement.XmlElementKunde m_Kunde;
		internal Kunden.XMLElement.XmlElementAnsprechpartner m_AP;

		private CTabHeaderCtrlItem_TerminExtBeteiligteAPWahl m_Parent;

		public bool m_CheckBoxIsVisible => m_AP is not null;
		private bool m_IsKundeHeader => (m_AP is null) && (!(m_Kunde is null));
		public Microsoft.Maui.Controls.FontAttributes m_FontAttr => m_IsKundeHeader ? Microsoft.Maui.Controls.FontAttributes.Bold : Microsoft.Maui.Controls.FontAttributes.None;
		public Microsoft.Maui.TextAlignment m_HorizontalTextAlignment => m_IsKundeHeader ? Microsoft.Maui.TextAlignment.Center : Microsoft.Maui.TextAlignment.Start;


		internal CAPZeile(CTabHeaderCtrlItem_TerminExtBeteiligteAPWahl _Parent, CLabelCurrentSelections _LabelCurrentSelections, Kunden.XMLElement.XmlElementKunde _Kunde, Kunden.XMLElement.XmlElementAnsprechpartner _AP) : base(_LabelCurrentSelections)
		{
			m_Parent = _Parent;

			m_Kunde = _Kunde;
			m_AP = _AP;

			this.CheckedChanged += (o, e) =>
			{
				// Checking a contact writes the state straight into its selected flag. Unchecking
				// a contact that was selected also removes it from the parent's preselected pairs,
				// otherwise the next rebuild would check it again.
				if (!(m_AP is null))
				{
					bool bWasSelected = m_AP.m_XmlSelected.Value;
					m_AP.m_XmlSelected.Value = e.Value;

					if (bWasSelected && (!e.Value))
					{
						_Parent.RemoveFromPreselcted(_Kunde, _AP);
					}
				}
			};
		}

		public override string GetText()
		{
			if (!(m_AP is null)) return m_AP.GetNameMitFunktion();
			else if (!(m_Kunde is null)) return m_Kunde.m_XmlName.Value;
			else return $"keine Ansprechpartner";
		}
	}

	internal class CTabHeaderCtrlItem_TerminExtBeteiligteAPWahl : CTabHeaderCtrlItem_ListViewForSelection<CAPZeile>, ITabbedDialogBaseTab, ITabEditTerminItem
	{
		/// <summary>
		/// (customer name, contact name with function) pairs read from the initial appointment;
		/// rows are matched against them by these strings, not by object reference.
		/// </summary>
		private List<(string kundenname, string apName)> m_CurrentSelected = new List<(string kundenname, string apName)>();

		CTerminView_EditBase m_TerminView_EditBase;
		CTabHeaderCtrlItem_TerminExtBeteiligte m_TabTerminExtBeteiligte;

		internal CTabHeaderCtrlItem_TerminExtBeteiligteAPWahl(CTerminView_EditBase _TerminView_EditBase, CTabHeaderCtrlItem_TerminExtBeteiligte _TabTerminExtBeteiligte) : base(_TerminView_EditBase, "AP", "")
		{
			m_TerminView_EditBase = _TerminView_EditBase;
			m_TabTerminExtBeteiligte = _TabTerminExtBeteiligte;
		}

		public CTabHeaderCtrlItem GetTab()
		{
			return this;
		}

		public CDialogSuccessResult HasData()
		{
			return CDialogSuccessResult.OK();
		}

		public void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
		{
			// Rebuilds the pairs from scratch so repeated initialisation does not leave
			// duplicates.
			m_CurrentSelected.Clear();
			foreach (var k in InitalItem.m_XmlKundenArray.GetList())
			{
				foreach (var ap in k.m_XmlAPArray.GetList())
				{
					if (ap.m_XmlSelected.Value)
					{
						m_CurrentSelected.Add(new(k.GetName(), ap.GetNameMitFunktion()));
					}
				}
			}
		}

		/// <summary>
		/// Returns the index of the first pair whose customer name and contact text both match, or
		/// -1 when none does.
		/// </summary>
		private int GetCurrentSelectedIndex(Kunden.XMLElement.XmlElementKunde Kunde, Kunden.XMLElement.XmlElementAnsprechpartner AP)
		{
			for (int i = 0; i < m_CurrentSelected.Count; i++)
			{
				var item = m_CurrentSelected[i];

				if (item.kundenname != Kunde.GetName()) continue;
				if (item.apName != AP.GetNameMitFunktion()) continue;

				return i;
			}
			return -1;
		}

		private bool IstSelected(Kunden.XMLElement.XmlElementKunde Kunde, Kunden.XMLElement.XmlElementAnsprechpartner AP)
		{
			return (GetCurrentSelectedIndex(Kunde, AP) >= 0);
		}

		internal void RemoveFromPreselcted(Kunden.XMLElement.XmlElementKunde Kunde, Kunden.XMLElement.XmlElementAnsprechpartner AP)
		{
			int idx = GetCurrentSelectedIndex(Kunde, AP);
			if (idx >= 0)
			{
				m_CurrentSelected.RemoveAt(idx);
			}
		}

		public bool NeedData()
		{
			return true;
		}

		/// <summary>
		/// Nothing to write here: the choices already live in the contact objects' selected flags,
		/// which belong to the customers the other tab adds to the appointment.
		/// </summary>
		public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
		{
			return CSuccessResult.OK();
		}

		/// <summary>
		/// Rebuilds every row from the customer tab's current selection: a header per customer,
		/// followed by its contacts or by one placeholder row. A contact becomes checked when
		/// already flagged or found among the preselected pairs; this step never clears a flag.
		/// Example: customer A with contacts X (preselected) and Y, plus customer B without
		/// contacts, gives rows A, X checked, Y, B, placeholder, and a selection count of 1.
		/// </summary>
		private void UpdateListCtrl()
		{
			m_Data = new List<CAPZeile>();
			int iCountAvail = 0;
			foreach (InterneMail.Pages.CExtBeteiligter k in m_TabTerminExtBeteiligte.GetSelectedItems())
			{
				m_Data.Add(new CAPZeile(this, m_LabelCurrentSelections, k.m_Item, null));

				if (k.m_Item.HabeAnsprechpartner())
				{
					foreach (Kunden.XMLElement.XmlElementAnsprechpartner ap in k.m_Item.m_XmlAPArray.GetList())
					{
						if (!ap.m_XmlSelected.Value) ap.m_XmlSelected.Value = IstSelected(k.m_Item, ap);

						CAPZeile capZeile = new CAPZeile(this, m_LabelCurrentSelections, k.m_Item, ap);
						capZeile.m_ListItemChecked = ap.m_XmlSelected.Value;
						if (capZeile.m_ListItemChecked) iCountAvail++;

						m_Data.Add(capZeile);
					}
				}
				else
				{
					m_Data.Add(new CAPZeile(this, m_LabelCurrentSelections, null, null));
				}

			}
			// The counter label shows how many contact rows are checked.
			m_LabelCurrentSelections.CurrentCount = iCountAvail;

			m_LoadingSuccess = CSuccessResult.OK();
			SetItemSource();
		}

		/// <summary>
		/// Rebuilt on re-entry so changes made on the customer tab show up.
		/// </summary>
		public override void OnReEnter()
		{
			UpdateListCtrl();
		}
		public override void UpdateUI()
		{
			UpdateListCtrl();
		}

		/// <summary>
		/// The tab is shown only when at least one selected customer has contact persons.
		/// </summary>
		public override bool IsVisible()
		{
			foreach (InterneMail.Pages.CExtBeteiligter k in m_TabTerminExtBeteiligte.GetSelectedItems())
			{
				if (k.m_Item.HabeAnsprechpartner()) return true;
			}
			return false;
		}

		/// <summary>
		/// No background loading; the list is built synchronously in UpdateListCtrl.
		/// </summary>
		protected override CSuccessResult LoadDataInBK(List<CAPZeile> Result)
		{
			return CSuccessResult.OK();
		}
	}
}
