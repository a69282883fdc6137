/*
 * Dialog that shows a month grid and reports a picked day at once through OnChangedDate, with no
 * OK button. The nested CMonthCtrl passes grid taps to SelectGrid. The dialog adds the grid's
 * touch effect on show and removes it on close.
 */
using ObbeNex.Pages;

namespace ObbeNex.Base;

public class CDialogDatePicker : CDialogBaseCtrl
{
	private CMonthCtrl										m_MonthCtrl;
	PageBaseWithProgress									m_ParentPage;

	public event EventHandler<T_Datum>						OnChangedDate;

	public CDialogDatePicker(PageBaseWithProgress _ParentPage, T_Datum Datum, string _Title="Datum wählen")
		: base(_Title, true)
	{
		// Set before the grid is built, because CMonthCtrl reads m_ParentPage in its base
		// constructor call.
		m_ParentPage											= _ParentPage;

		m_MonthCtrl												= new CMonthCtrl(this, Datum);
		Add(m_MonthCtrl);
	}

	public override bool HasOKButton()
	{
		return false;
	}

	public void SelectGrid(T_Datum curDatum, bool bIsKW)
	{
		if(bIsKW)
		  return;

		OnChangedDate?.Invoke(this, curDatum);
	}

	public override void OnClose()
	{
		m_MonthCtrl.RemoveTouchEffekt();
	}

	public override void OnShow()
	{
		m_MonthCtrl.AddTouchEffekt();
	}

	public class CMonthCtrl : CMonthGridBaseCtrl
	{
		CDialogDatePicker									m_Parent;

		public CMonthCtrl(CDialogDatePicker _Parent, T_Datum Datum)
			: base(_Parent.m_ParentPage, Datum)
		{
			m_Parent											= _Parent;
		}

		protected override void OnSelectGrid(T_Datum curDatum, bool bIsKW)
		{
			m_Parent.SelectGrid(curDatum, bIsKW);
		}
	}
}
