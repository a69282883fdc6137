/*
 * A list of text lines with no separators and alternating row backgrounds, where each line
 * supplies its own background colour.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.Controls;

namespace PelbeRen.Dokument.DocView
{
	public class CTextZeilenListView : MFListView<CTextZeile>
	{
		public CTextZeilenListView() : base()
		{
			SeparatorVisibility = Microsoft.Maui.Controls.SeparatorVisibility.None;
			bShowAlternatingItemBKColor = true;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;
			ItemTemplate = CSimpleListEntry_OneLineLeftRight.CreateDataTemplate;
			// Row height follows the font size; for example a font size of 14 gives 1.4 * 14 =
			// 19.6, truncated to 19.
			RowHeight = (int)(1.4 * CCommon.DefaultCtrlFontSize);
		}

		protected override Color GetAlternatingBkColor(object Item)
		{
			// Items that are not text lines get a transparent background.
			CTextZeile TextZeile = Item as CTextZeile;
			if (TextZeile != null)
			{
				return TextZeile.m_AlternatingBkColor;
			}
			return Colors.Transparent;
		}

	}
}
