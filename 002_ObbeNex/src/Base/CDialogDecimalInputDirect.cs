/*
 * Base for numeric input dialogs built around an on-screen keypad grid. The grid holds the typed
 * text in m_ValueText. On OK, CanCloseDialogWithOK passes that text to the OnNewStringValue hook
 * that a subclass sets, and a failed result is returned in place of OK. The subclass sets the
 * number of decimal places, which reaches the keypad through the nested grid's override.
 */
using ObbeNex.Controls;
namespace ObbeNex.Base;

public abstract class CDialogDecimalInputDirect : CDialogBaseCtrl
{
	protected delegate CSuccessResult						T_OnNewStringValue(string Text);
	protected T_OnNewStringValue							OnNewStringValue;


	public string											m_OldValue;
	protected CTastaturGridCtrl								m_TastaturGrid;
	protected bool											m_bSupportVorzeichen;
	protected bool											m_bControlsAdded;

	protected abstract int									AnzahlNachkommastellen();

	public CDialogDecimalInputDirect(string ValueTitle, string CurValue, string Einheit, string _Title = "Wert eingeben", bool bEmbedInCScrollView=false)
		: base(_Title, bEmbedInCScrollView)
	{
		m_TastaturGrid											= new CTastaturGridCtrl(this, ValueTitle, Einheit, CurValue);
	}

	public void UpdateTexte(string ValueTitle, string CurValue, string Einheit, string Title, bool bUpdateLabels=false)
	{
		// These fields are only stored. The grid labels are redrawn now only when bUpdateLabels is
		// set; otherwise they are redrawn on the next OnShow.
		m_TastaturGrid.m_ValueTitle								= ValueTitle;
		m_TastaturGrid.m_ValueText								= CurValue;
		m_TastaturGrid.m_Einheit								= Einheit;

		m_Title													= Title;
		if(bUpdateLabels)
			m_TastaturGrid.UpdateLabelText();
	}

	public void DoSupportVorzeichen()
	{
		m_bSupportVorzeichen									= true;
	}

	/// <summary>
	/// The label text is refreshed on every show, but the views are added only on the first show.
	/// Setting m_OldValue, calling DoSupportVorzeichen or replacing m_TastaturGrid therefore takes
	/// effect only if done before then.
	/// </summary>
	public override void OnShow()
	{
		m_TastaturGrid.UpdateLabelText();
		if(m_bControlsAdded)
			return;
		m_bControlsAdded										= true;
		if(!string.IsNullOrEmpty(m_OldValue))
		{
			Add(CCommon.CreateLabel("bisher: " + m_OldValue));
        }
		Add(m_TastaturGrid.GetCurrentInputLabelCtrl());
        Add(m_TastaturGrid.GetMainView());
		if(m_bSupportVorzeichen)
			Add(m_TastaturGrid.CreateButtonToggleVorzeichen());
    }

	public override Task<CSuccessResult> CanCloseDialogWithOK()
	{
		if(OnNewStringValue != null)
		{
			// The hook runs synchronously, and its result is wrapped in a completed task.
			CSuccessResult Result								= OnNewStringValue?.Invoke(m_TastaturGrid.m_ValueText);
			if(!CSuccessResult.Success(Result))
			{
				return Task.FromResult(Result);
			}
		}

		return Task.FromResult(CSuccessResult.OK());
	}

    public class CTastaturGridCtrl : CTastaturGridCtrlBase
    {
		CDialogDecimalInputDirect									m_Parent;
		internal string												m_ValueTitle;
		internal string												m_Einheit;

		public CTastaturGridCtrl(CDialogDecimalInputDirect _Parent, string _ValueTitle, string _Einheit, string CurValue)
		{
			m_Parent												= _Parent;
			m_ValueTitle											= _ValueTitle;
			m_Einheit												= _Einheit;
			m_ValueText												= CurValue;
		}

        protected override string GetLabelText()
        {
            return m_ValueTitle;
        }

        /// <summary>
        /// Appends the unit after a space when one is given. For example, the value 2,5 with unit m
        /// gives "2,5 m".
        /// </summary>
        protected override string GetLabelValueText()
        {
            string Text												= GetValueText();
            if(!string.IsNullOrEmpty(m_Einheit))
                Text												+= " " + m_Einheit;

            return Text;
        }
     
        protected override string GetValueText()
        {
            return m_ValueText;
        }

		protected override int AnzahlNachkommastellen()
		{
			return m_Parent.AnzahlNachkommastellen();
        }
    }
}
