/*
 * Represents a date header row in the absence list, showing the date as centered white text. The
 * background is the brand blue while the date is not in the past, and gray once it compares
 * earlier than the current date.
 */
using ObbeNex.Base;
using Microsoft.Maui.Graphics;

namespace PelbeRen.Abwesenheiten.Base
{
	public class CAbwesenheitenHeaderListEntry : CAbwesenheitenListEntryBase
	{
		public T_Datum m_Data;

		public CAbwesenheitenHeaderListEntry(T_Datum _Data)
		{
			m_Data = _Data;
		}

		protected override string GetText()
		{
			return m_Data.ToString();
		}

		protected override Microsoft.Maui.TextAlignment GetHorizontalTextAlignment()
		{
			return Microsoft.Maui.TextAlignment.Center;
		}

		protected override T_Datum GetDatum()
		{
			return m_Data;
		}

		protected override Color GetBkColor()
		{
			// The base-class test compares this header's date with a freshly set current date, so
			// only earlier dates fall through to gray.
			if (!LiegtInVergangenheit())
			{
				return MFColors.m_MFBlau;
			}
			return Colors.Gray;
		}

		protected override Color GetTextColor()
		{
			return Colors.White;
		}
	}
}
