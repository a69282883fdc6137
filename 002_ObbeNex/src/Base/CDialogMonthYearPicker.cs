/*
 * Dialog with side-by-side month and year wheels. On OK it builds a date on day 1 of the chosen
 * month and year and raises OnSelDate.
 */
using ObbeNex.Pages;
using ObbeNex.Controls;

namespace ObbeNex.Base;

public class CDialogMonthYearPicker : CDialogBaseCtrlWithPicker
{
	PageBaseWithProgress									m_ParentPage;

	CWheelPicker											m_MonthPicker;
    CWheelPicker											m_YearPicker;
	int														ErstesJahrInListe;

	public event EventHandler<T_Datum>						OnSelDate;

	public CDialogMonthYearPicker(PageBaseWithProgress _ParentPage, T_Datum Datum, string _Title="Datum wählen")
		: base(_Title, false)
	{
		m_ParentPage											= _ParentPage;

		// The month wheel is zero-based, so month 1 maps to index 0.
		m_MonthPicker = CreateWheelPicker(Datum.Monat-1, new CWheelPickerData_Month());
		// The year data sets ErstesJahrInListe, so it must be built before the year index is
		// computed. For example, the first listed year plus 3 gets index 3.
		CWheelPickerData_Year YearData = new CWheelPickerData_Year(ref ErstesJahrInListe);
		m_YearPicker = CreateWheelPicker(Datum.Jahr - ErstesJahrInListe, YearData);

		m_ContentStackLayout.Orientation						= StackOrientation.Horizontal;
		m_ContentStackLayout.Spacing							= 0;

		Add(m_MonthPicker);
        Add(m_YearPicker);
    }

    public override Task<CSuccessResult> CanCloseDialogWithOK()
	{
		T_Datum Datum											= new T_Datum(1, m_MonthPicker.m_nCurIndex + 1, ErstesJahrInListe + m_YearPicker.m_nCurIndex);
		OnSelDate?.Invoke(this, Datum);
		return Task.FromResult(CSuccessResult.OK());
    }
}
