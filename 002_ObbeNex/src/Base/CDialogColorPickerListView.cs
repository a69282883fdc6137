/*
 * Shows a fixed palette of colors as a list and reports the color of a tapped entry through
 * OnSelItem. The constructor fills m_Values in a set order, gives the list fixed-height rows and
 * hands the array to the base list view through SetGesamtArray. The item template draws each entry
 * without wrapping. Execute is the base list view's hook for each entry and only passes on the
 * entry's color, so the list keeps no selection of its own.
 */
using ObbeNex.Controls;
namespace ObbeNex.Base;

public class CDialogColorPickerListView : MFListView<CDialogColorPicker_SimpleListEntry>
{
	protected CDialogBaseCtrl												m_Parent;

	/// <summary>
	/// Palette entries in display order. The list shows them exactly as they are added here, so
	/// inserting or reordering lines changes the order the user sees.
	/// </summary>
	public List<CDialogColorPicker_SimpleListEntry>							m_Values								= [];
	public event EventHandler<Color>										OnSelItem;

	public CDialogColorPickerListView(CDialogBaseCtrl _Parent)
	{
		VerticalOptions											= LayoutOptions.FillAndExpand;
		m_Parent												= _Parent;

		// Forty RGB entries follow, each built with Color.FromRgb from byte components 0 to 255.
		// The blank lines only group them, mostly in threes, and have no effect on the list.
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(0, 0, 0)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(40, 40, 40)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(102, 102, 102)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(127, 127, 127)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(192, 192, 192)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 255, 255)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(165, 42, 0)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(0, 64, 64)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(0, 85, 0)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(0, 0, 94)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(0, 0, 139)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(75, 0, 130)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(139, 0, 0)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 104, 32)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(139, 139, 0)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(0, 147, 0)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(56, 142, 142)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(0, 0, 255)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(123, 123, 192)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 0, 0)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 173, 91)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(50, 205, 50)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(60, 179, 113)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(127, 255, 212)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(125, 158, 192)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(128, 0, 128)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 192, 203)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 215, 0)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 255, 0)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(0, 255, 0)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(64, 224, 208)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(192, 255, 255)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(72, 0, 72)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 228, 225)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(210, 180, 140)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(255, 255, 224)));

		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(152, 251, 152)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(175, 238, 238)));
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(104, 131, 139)));
									
		m_Values.Add(new CDialogColorPicker_SimpleListEntry(Color.FromRgb(230, 230, 250)));

		// With even rows, all rows share RowHeight: the font size times 1.5, truncated to an int.
		// For example, a size of 15 gives 22.
		HasUnevenRows											= false;
		RowHeight												= (int)(1.5 * CCommon.DefaultCtrlFontSize);
		// Called after the palette is complete, so the list receives all forty entries.
		SetGesamtArray(m_Values);

		ItemTemplate											= () => CSimpleListEntry.CreateDataTemplate(
																	Microsoft.Maui.LineBreakMode.NoWrap, null);
	}

	/// <summary>
	/// Receives the chosen entry and raises OnSelItem with this list as sender and the entry's
	/// m_Color. It does nothing more when no handler is attached.
	/// </summary>
	protected override void Execute(CDialogColorPicker_SimpleListEntry Item)
	{
		OnSelItem?.Invoke(this, Item.m_Color);
	}
}
