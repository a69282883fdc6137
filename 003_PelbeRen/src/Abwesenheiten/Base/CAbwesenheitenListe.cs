/*
 * Keeps absence records sorted by inserting each new item before the first element it compares
 * smaller than. Items equal to existing ones go after them, and an item not smaller than any
 * element is appended.
 */
using PelbeRen.Abwesenheiten.XMLElement;
using System.Collections.Generic;

namespace PelbeRen.Abwesenheiten.Base
{
	public class CAbwesenheitenListe : List<XmlElementAbwesenheit>
	{
		public void Insert(XmlElementAbwesenheit Item)
		{
			for (int Index = 0; Index < Count; Index++)
			{
				XmlElementAbwesenheit Vergleich = this[Index];
				if (Item.Compare(Vergleich) < 0)
				{
					Insert(Index, Item);
					return;
				}
			}
			Add(Item);
		}
	}
}
