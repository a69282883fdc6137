/*
 * Date input for a wizard step: a label plus a button showing m_Datum, initially the current date.
 * Pressing the button opens a date picker; a picked date is copied into m_Datum, the button text
 * is refreshed and the page redrawn via ShowData.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using ObbeNex.Controls;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace ObbeNex.AssistentBase
{
	public class CAssistentSchrittDatumInput : CAssistentSchrittInputBase
	{
		public Button m_LblDatum;
		public T_Datum m_Datum { get; set; }

		public CAssistentSchrittDatumInput(CAssistentMainPage _Parent, string _strLabel = "Datum") : base (_Parent, _strLabel)
		{
			m_Datum = new T_Datum();
			m_Datum.SetCurrent();
		}

		public override void CreateCtrl()
		{
			base.CreateCtrl();
			// Created in CreateCtrl, so that call must precede AddCtrl.
			m_LblDatum = CCommon.CreateButton(m_Datum.ToString(), OnChangeDatum);
		}

		public override void AddCtrl(bool bIsHorizontal, CStackLayout Parent)
		{
			base.AddCtrl(bIsHorizontal, Parent);
			Parent.Add(m_LblDatum);
		}


		void OnChangeDatum()
		{
			var DatumDlg = new CDialogDatePicker(m_Parent, m_Datum, "Datum wählen");
			DatumDlg.OnChangedDate += (object? o, T_Datum e) =>
			{
				m_Datum.CopyFrom(e);
				m_LblDatum.Text = m_Datum.ToString();
				m_Parent.ShowData();
			};
			m_Parent.ShowDialog(DatumDlg);
		}
	}
}
