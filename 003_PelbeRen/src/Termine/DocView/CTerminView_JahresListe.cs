/*
 * Shows appointments as a list over three calendar years instead of a month view. It has no
 * personal filter, no menu options, and only the shortcut menu entries of the month/year helper.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using PlattformSpecific;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.DocView;

///
/// Bei der Bereichsangabe immer Anfang / Enddatum mit angeben, ansonsten würde der Grid beim erlaubten
/// Wechsel eines Tages nur die Einträge des neuen Tages anzeigen!
/// 
public class CTerminView_JahresListe : CTerminView
{
	T_Datum BereichStart;

	T_Datum BereichEnde;

	public CTerminView_JahresListe(CTerminDoc _Doc, ITerminWidgetStartApplicationWithData? _StartData = null)
		: base(_Doc, _StartData)
	{
		// The range starts on 1 January of the previous year and ends on 31 December of the next
		// year. From any day in year Y this gives 1.1.(Y-1) to 31.12.(Y+1), which matches the
		// three-year window of the file download.
		m_ToolbarOben.m_bHasMenuOption = false;

		BereichStart = T_Datum.Now;
		BereichStart.Tag = BereichStart.Monat = 1;
		BereichStart.Jahr--;

		BereichEnde = T_Datum.Now;
		BereichEnde.Tag = 31;
		BereichEnde.Monat = 12;
		BereichEnde.Jahr++;

		// Für IOS auf Ursprungswerte setzen
		m_IOS_ON_KEYBOARD_SHOW = KeyboardResizingAwareContentPage.T_IOS_ON_KEYBOARD_SHOW.TO_ORIGINAL_PLACE_ON_LEAVE;
	}

	protected override void AddContent_MainGridCtrl(bool bIsHoriz, CStackLayout Parent)
	{
		m_ListCtrl.m_MinAnzahlElementeFuerSuche = 0;
		m_ListCtrl.AddTo(Parent);
	}
	/// <summary>
	/// The subtitle is "Planer" followed by the start and end dates in short-year form.
	/// </summary>
	public override string GetPageSubTitle()
	{
		return string.Format("Planer {0} - {1}", BereichStart.ToStringShortYear(), BereichEnde.ToStringShortYear());
	}

	public override bool IsMonthView() { return false; }

	/// <summary>
	/// Switching views opens the regular appointment view of a new CTerminDoc created with null.
	/// </summary>
	public override PageBaseWithProgress CreateOtherView()
	{
		return new CTerminDoc(null).CreateTerminView();
	}

	protected override T_Datum GetSelectionStart() { return BereichStart; }

	protected override T_Datum GetSelectionEnde() { return BereichEnde; }

	protected override bool BeachteIchFilter() { return false; }
	protected override bool BenoetigeSuchenContainer() { return true; }
	protected override void AddShortcutMenueEintraege()
	{
		m_MonthYearListHelper.AddShortcutMenueEintraege();
	}

	protected override void AddMenueEintraege() {}
}
