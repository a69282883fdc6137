/*
 * Base for dialogs that edit one text. A subclass supplies the text and the view to focus. On OK
 * the text goes to the optional async callback, and a failed result from it is returned instead of
 * OK.
 */
namespace ObbeNex.Base;

public abstract class CDialogBaseTextEditor : CDialogBaseCtrl
{
	public delegate Task<CSuccessResult>					T_OnNewStringValue(string Text);
	protected T_OnNewStringValue							m_OnNewStringValue;

	protected abstract string GetText();
	protected abstract View GetFocusView();

	public CDialogBaseTextEditor(string _Title, T_OnNewStringValue _OnNewStringValue) : base(_Title, false)
	{
		m_OnNewStringValue										= _OnNewStringValue;
	}

	public override async Task<CSuccessResult> CanCloseDialogWithOK()
	{
		if(m_OnNewStringValue != null)
		{
			CSuccessResult Result								= await m_OnNewStringValue?.Invoke(GetText());
			if(!CSuccessResult.Success(Result))
			{
				return Result;
			}
		}

		return CSuccessResult.OK();
	}

	public override void OnShow()
	{
		base.OnShow();
        // A one-shot timer asks for focus 250 ms after the dialog is shown; returning false stops
        // it from repeating.
        Device.StartTimer(TimeSpan.FromMilliseconds(250), ()=>{ 
			GetFocusView().Focus();
			return false; });
    }
}
