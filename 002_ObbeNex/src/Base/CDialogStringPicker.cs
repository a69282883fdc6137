/*
 * Single-choice list dialog without an OK button. The list view reports a tapped index, which is
 * raised again as OnSelItem with the list view as sender. m_SelectedIndex reads and writes the
 * list view's index.
 */
namespace ObbeNex.Base;

public class CDialogStringPicker : CDialogBaseCtrl
{
	protected CDialogStringPickerListView					m_ListView;

	public event EventHandler<int>							OnSelItem;
	public int												m_SelectedIndex
	{
		get => m_ListView.m_SelectedIndex;
		set => m_ListView.m_SelectedIndex					= value;
	}

	public CDialogStringPicker(List<string> _Values, string _Title, int _SelectedIndex)
		: base(_Title, false)
	{
		m_ListView											= new CDialogStringPickerListView(this, _Values, _SelectedIndex);

		m_ListView.AddTo(GetMainContent());
		m_ListView.OnSelItem								+= (o, e)=>OnSelItem?.Invoke(o, e);
	}

	public override bool HasOKButton()
	{
		return false;
	}

	public override void OnShow()
	{
		m_ListView.OnShow();
	}
}
