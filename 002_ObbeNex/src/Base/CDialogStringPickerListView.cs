/*
 * Searchable list of strings that tracks one current entry. SetData rebuilds the entries with
 * their indexes and marks the selected one. A tap makes the tapped entry current, clears all
 * others and raises OnSelItem with its index. OnShow scrolls the selected entry into view.
 */
using ObbeNex.Controls;
namespace ObbeNex.Base;

public class CDialogStringPickerListView : MFListViewMitSuche<CDialogStringPickerListViewItem>
{
	protected CDialogBaseCtrl												m_Parent;

	public List<CDialogStringPickerListViewItem>							m_Values				= [];
	public int																m_SelectedIndex;

	public event EventHandler<int>											OnSelItem;

	public CDialogStringPickerListView(CDialogBaseCtrl _Parent, List<string>? _Values, int _SelectedIndex)
	{
		VerticalOptions											= LayoutOptions.FillAndExpand;
		m_Parent												= _Parent;
		m_SelectedIndex											= _SelectedIndex;

		HasUnevenRows											= false;
		// Fixed row height of 2.5 times the font size, truncated; for example, 15 gives 37.
		RowHeight												= (int)(2.5 * CCommon.DefaultCtrlFontSize);

		ItemTemplate											= () => CSimpleListEntry.CreateDataTemplate(
																	Microsoft.Maui.LineBreakMode.NoWrap, null);

		if (_Values != null)
			SetData(_Values, m_SelectedIndex);
	}

    public void SetData(List<string> Values, int SelectedIndex)
    {
        m_SelectedIndex = SelectedIndex;
        m_Values.Clear();
        for (int n = 0; n < Values.Count; n++)
        {
            m_Values.Add(new CDialogStringPickerListViewItem(n, Values[n], SelectedIndex == n));
        }
        SetGesamtArray(m_Values);

        // An index of -1 or past the end leaves SelectedItem unchanged, so nothing is preselected.
        if (m_SelectedIndex >= 0 && m_SelectedIndex < m_Values.Count)
            SelectedItem = m_Values[m_SelectedIndex];
    }

    protected override void Execute(CDialogStringPickerListViewItem Item)
	{
		m_SelectedIndex											= Item.m_Index;
		// Clears every flag before setting the tapped one, so only the tapped entry stays
		// highlighted.
		foreach(CDialogStringPickerListViewItem vw in m_GesamtArray)
		{
			vw.m_bIsCurrent										= false;
        }
		Item.m_bIsCurrent										= true;
        OnSelItem?.Invoke(this, Item.m_Index);
	}


	public void OnShow()
	{
		if(SelectedItem != null)
		{
            // Waits 500 ms once before centering the selected entry; the timer stops because the
            // callback returns false.
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                ScrollTo(SelectedItem, ScrollToPosition.Center, false);
                return false;
            });
        }
	}
}
