/*
 * Lets the user pick an appointment status from a radio button group and writes it back into the
 * appointment. The group shows XmlElementTermin.m_StatusTextArray, but every check and write uses
 * XmlElementTermin.m_StatusArray, so a row's index must mean the same status in both arrays. The
 * edit dialog loads the current status through InitFrom, validates through HasData and stores the
 * choice through OnUpdateData.
 */
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Controls.RadioButton;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace PelbeRen.Termine.Pages
{
	internal class CTabHeaderCtrlItem_ChangeStatus : CTabHeaderCtrlItem, ITabbedDialogBaseTab, ITabEditTerminItem
	{
		protected PageBaseWithProgress m_Parent;
		private MFRadioButtonGroup m_Radio;
		public CTabHeaderCtrlItem_ChangeStatus(PageBaseWithProgress _Parent) : base("Status", null)
		{
			m_Parent = _Parent;

			m_Radio = new MFRadioButtonGroup();
			m_Radio.ItemsSource = XmlElementTermin.m_StatusTextArray;

			m_Content = new CScrollView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Content = m_Radio.GetMainView() };
		}

		public CTabHeaderCtrlItem GetTab()
		{
			return this;
		}

		public CDialogSuccessResult HasData()
		{
			// Rejects a missing selection (index -1) and any index past the end of the status
			// value array, so OnUpdateData can index that array directly.
			if ((m_Radio.SelectedIndex < 0) || (m_Radio.SelectedIndex >= XmlElementTermin.m_StatusArray.Length)) return CDialogSuccessResult.Fehler("Bitte auswählen");
			return CDialogSuccessResult.OK();
		}

		public void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
		{
			// Looks up the stored status value to find its row; if no entry matches, the radio
			// selection is left as it was.
			for (int i = 0; i < XmlElementTermin.m_StatusArray.Length; i++)
			{
				if (InitalItem.m_XmlStatus.Value == XmlElementTermin.m_StatusArray[i])
				{
					m_Radio.SelectedIndex = i;
					return;
				}
			}
		}

		public bool NeedData()
		{
			return true;
		}

		public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
		{
			// Indexes with the current selection without a range check, relying on HasData having
			// accepted it.
			Item.m_XmlStatus.Value = XmlElementTermin.m_StatusArray[m_Radio.SelectedIndex];
			return CSuccessResult.OK();
		}

	}
}
