/*
 * A day header row in the appointment list: centered white text with the weekday and date in the
 * culture's "ddd dd.MM.yyyy" form, on gray when LiegtInVergangenheit is true and on
 * MFColors.m_MFBlau otherwise.
 */
using PelbeRen.Base;
using ObbeNex.Base;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace PelbeRen.Termine.Base
{
	public class CTerminHeaderListEntry : CTerminListEntryBase
	{
		public T_Datum m_Data;

		public CTerminHeaderListEntry(T_Datum _Data)
		{
			m_Data = _Data;
		}

		protected override string GetText()
		{
			return string.Format("{0:ddd dd.MM.yyyy}", m_Data.GetAsDateTime());
		}

		protected override TextAlignment GetHorizontalTextAlignment()
		{
			return TextAlignment.Center;
		}

		protected override T_Datum GetDatum()
		{
			return m_Data;
		}

		protected override Color GetBkColor()
		{
			if (LiegtInVergangenheit())
			{
				return Colors.Gray;
			}
			else
			{
				return MFColors.m_MFBlau;
			}
		}

		protected override Color GetTextColor()
		{
			return Colors.White;
		}
	}
}
