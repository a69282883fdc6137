/*
 * Holds day groups in ascending date order and returns the group for a given date. When no group
 * exists for that date, it creates one and inserts it at its sorted position.
 */
using ObbeNex.Base;
using System.Collections.Generic;

namespace PelbeRen.Abwesenheiten.Base
{
	public class CAbwesenheitenTagListe : List<CAbwesenheitenTag>
	{
		/// <summary>
		/// Linear search by date equality; returns null when no group matches.
		/// </summary>
		private CAbwesenheitenTag Find(T_Datum Datum)
		{
			foreach (CAbwesenheitenTag Item in this)
			{
				if (Item.m_Datum.Compare(Datum) == 0)
				{
					return Item;
				}
			}
			return null;
		}

		public CAbwesenheitenTag GetOrCreate(T_Datum Datum)
		{
			CAbwesenheitenTag bereits = Find(Datum);
			if (bereits != null)
			{
				return bereits;
			}

			CAbwesenheitenTag Item = new CAbwesenheitenTag(Datum);

			// The first existing group with a later date marks the insert position; if there is
			// none, the new day is appended at the end.
			for (int i = 0; i < Count; i++)
			{
				bereits = this[i];
				if (Item.m_Datum.Compare(bereits.m_Datum) < 0)
				{
					Insert(i, Item);
					return Item;
				}
			}
			Add(Item);
			return Item;
		}
	}
}
