/*
 * List entry for the string picker that carries its index and text and matches search terms
 * against the text. While current, it is drawn bold and white on MFColors.m_MFBlau. Setters raise
 * property changes only when a value differs, so bound rows change style or text only on real
 * changes.
 */
using System.ComponentModel;

namespace ObbeNex.Base;

public class CDialogStringPickerListViewItem : CSimpleListEntry, IMatchSuchbegriff, INotifyPropertyChanged
{
	public bool												m_bIsCurrent
	{
		get => _bIsCurrent;
		set
		{
			// All style-related notifications are raised here, because font, text color and
			// background all depend on this flag.
			if(_bIsCurrent != value)
			{
              _bIsCurrent										= value;
				InvokePropertyChange(nameof(FontAttr));
				InvokePropertyChange(PropertyName_ListViewItemBkColor);
                InvokePropertyChange(nameof(TxtColor));
            }
        }
	}

	public string											m_Value
	{
		get => _Value;
		set
		{
			if(_Value.CompareTo(value) != 0)
			{
				_Value											= value;
				InvokePropertyChange(nameof(m_Text));
            }
        }
	}
	/// <summary>
	/// Starts empty, so a first assignment of "" raises no change.
	/// </summary>
	protected string _Value									= "";
	protected bool _bIsCurrent;
	public int m_Index;

	public CDialogStringPickerListViewItem(int _Index, string _Text, bool _bIsCurrent)
	{
        m_Index													= _Index;
		m_Value													= _Text;
		m_bIsCurrent											= _bIsCurrent;
	}

	public bool Match(string Suchbegriff)
	{
		return CCommon.Contains(m_Value, Suchbegriff);
	}

	protected override string GetText()
	{
		return m_Value;
    }

	protected override FontAttributes GetFontAttributes()
	{
		if(!m_bIsCurrent)
			return FontAttributes.None;

		return FontAttributes.Bold;
	}

	protected override Color GetTextColor()
	{
		if(!m_bIsCurrent)
			return	base.GetTextColor();

		return Colors.White;
	}

	protected override Color GetBkColor()
	{
		if(!m_bIsCurrent)
			return base.GetBkColor();

		return MFColors.m_MFBlau;
	}
}
