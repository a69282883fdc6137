/*
 * Dialog that holds a grid of labelled value inputs, and AddInput forwards to that grid.
 * OnClickedMoveVal opens a nested double dialog; an accepted value goes to the caller's setter,
 * and then the grid labels are refreshed. OK and cancel only run the optional actions and always
 * allow the close.
 */
using ObbeNex.Controls;

namespace ObbeNex.Base;

public class CDialogGridValueInput : CDialogBaseCtrl
{
	public delegate void									T_SetValFct(double NewVal);

	private readonly Pages.PageBaseWithProgress				m_MainParent;
	protected CGridValueInput								m_MainGrid						= new();
	public Action											m_OnCancelAction;
	public Action											m_OnOKAction;

	public CDialogGridValueInput(Pages.PageBaseWithProgress _MainParent, string _Title, bool bEmbedInCScrollView=true) : base(_Title, bEmbedInCScrollView)
	{
		m_MainParent											= _MainParent;
		m_MainGrid												= new CGridValueInput();
		Add(m_MainGrid);
	}
	public CValueInputHelper AddInput(string _TitleLabel, T_GridValueInput_GetTextFct GetTextFct, Pages.T_StartAction OnClickedFct, T_GridValueInput_ShowInputFct _ShowInputFct = null, View OtherMainContent = null)
	{
		return m_MainGrid.AddInput(_TitleLabel, GetTextFct, OnClickedFct, _ShowInputFct, OtherMainContent);
	}

	public string GetTextMoveVal(double Val, string Einheit = " m")
	{
		return CCommon.FormatLocale_OhneNullenAmEnde(Val, 3, false) + Einheit;
	}

	public void OnClickedMoveVal(string Title, double Val, T_SetValFct SetValFct)
	{
		// A value that formats as "0" opens the nested dialog with an empty input instead.
		string Text = GetTextMoveVal(Val, "");
		if(Text == "0") 
			Text = "";

		// Three decimal places and the sign key are set before the dialog is shown, because the
		// input dialog adds its views on the first show.
		CDialogDoubleInputDirect DblDlg							= new(Title, Text, "", "Wert eingeben", false)
		{
			m_AnzahlNachkommastellen							= 3
		};

		DblDlg.DoSupportVorzeichen();

		DblDlg.OnNewValue										+= (o, e)=>{ SetValFct.Invoke(e); OnChanged();  };
		m_MainParent.ShowDialog(DblDlg);
	}

	protected  void OnChanged()
	{
		m_MainGrid.UpdateLabel();
	}

	public override Task<CSuccessResult> CanCancelDialog()
	{
		m_OnCancelAction?.Invoke();
		return Task.FromResult(CSuccessResult.OK());
	}

	public override Task<CSuccessResult> CanCloseDialogWithOK()
	{
        m_OnOKAction?.Invoke();
        return Task.FromResult(CSuccessResult.OK());
    }
}
