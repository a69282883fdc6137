/*
 * Wraps a holiday entry so it can appear as a row in the absence list, taking its date and display
 * text from the holiday's date and name fields.
 */
using PelbeRen.Termine.Base;
using ObbeNex.Base;

namespace PelbeRen.Abwesenheiten.Base
{
	public class CAbwesenheitenFeiertagListEntry : CAbwesenheitenListEntryBase
	{
		private CFeiertagInfoTermin m_Item;

		public CAbwesenheitenFeiertagListEntry(CFeiertagInfoTermin _Item)
		{
			m_Item = _Item;
		}

		protected override T_Datum GetDatum()
		{
			return m_Item.m_Datum;
		}

		protected override string GetText()
		{
			return m_Item.m_Bezeichnung;
		}
	}
}
