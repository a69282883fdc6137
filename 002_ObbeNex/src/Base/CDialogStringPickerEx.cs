/*
 * Dialog with a text entry above a searchable string list. Tapping a list entry copies its text
 * into the entry, which is read-only unless free input is allowed. On OK the entry text goes to
 * the optional async callback, and a failed result from it is returned instead of OK.
 */
namespace ObbeNex.Base;

public class CDialogStringPickerEx : CDialogBaseCtrl
{
	public delegate Task<CSuccessResult>					T_OnNewStringValue(string Text);

	protected Entry											m_Entry;
	List<string>											Values;
	CDialogStringPickerListView								m_ListView;
	protected T_OnNewStringValue							m_OnNewStringValue;

	public CDialogStringPickerEx(List<string> _Values, string _Title, string Text, bool bFreieEingabe, T_OnNewStringValue _OnNewStringValue)
		: base(_Title, false)
	{
		Values												= _Values;

		// Marks the first exact match of Text, or -1 for no selection when Text isn't in the list.
		int SelectedIndex									= -1;
		for(int n = 0; n< _Values.Count; n++)
		{
			if(_Values[n] == Text)
			{
				SelectedIndex								= n;
				break;
			}
		}

		m_ListView											= new CDialogStringPickerListView(this, _Values, SelectedIndex);

		m_Entry												= CCommon.CreateEntry(Text);
		m_Entry.IsReadOnly									= !bFreieEingabe;


		GetMainContent().Add(m_Entry);
		m_ListView.AddTo(GetMainContent());
		m_ListView.OnSelItem += (o, e)=>	{
												if(e >= 0 && e<Values.Count)
													m_Entry.Text							= Values[e];
											};
		m_OnNewStringValue									= _OnNewStringValue;
	}

	public override async Task<CSuccessResult> CanCloseDialogWithOK()
	{
		if(m_OnNewStringValue != null)
		{
			CSuccessResult Result							= await m_OnNewStringValue?.Invoke(m_Entry.Text);
			if(!CSuccessResult.Success(Result))
			{
				return Result;
			}
		}

		return CSuccessResult.OK();
	}

	public override void OnShow()
	{
		m_ListView.OnShow();
    }
}
