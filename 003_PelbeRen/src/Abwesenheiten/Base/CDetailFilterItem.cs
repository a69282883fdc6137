/*
 * Defines single filter criteria for absence records, each able to test a record and describe
 * itself as text. The person criterion compares the record's person text for equality. The
 * integer-based criteria compare a value taken from the record, either the year of its date or its
 * type code, with a fixed value. They label themselves as "Bezeichnung: value", and the type
 * criterion shows its name rather than its number.
 */
using PelbeRen.Abwesenheiten.XMLElement;

namespace PelbeRen.Abwesenheiten.Base
{
	public abstract class CDetailFilterItem
	{
		public abstract bool MatchItem(XmlElementAbwesenheit Item);

		public abstract string GetFilterAlsText();
	}

	public class CDetailFilterItem_Person : CDetailFilterItem
	{
		private string m_Person;

		public CDetailFilterItem_Person(string _Person)
		{
			m_Person = _Person;
		}

		public override bool MatchItem(XmlElementAbwesenheit Item)
		{
			// string.CompareTo uses a culture-sensitive comparison, so equality here follows the
			// current culture's rules.
			return Item.GetPersonalAlsText().CompareTo(m_Person) == 0;
		}

		public override string GetFilterAlsText()
		{
			return m_Person;
		}
	}

	public abstract class CDetailFilterItem_IntBase : CDetailFilterItem
	{
		protected int m_Value;
		private string m_Bezeichnung;

		protected abstract int GetItemValue(XmlElementAbwesenheit Item);

		public CDetailFilterItem_IntBase(string _Bezeichnung, int _Value)
		{
			m_Bezeichnung = _Bezeichnung;
			m_Value = _Value;
		}

		/// <summary>
		/// Exact integer equality: a year filter set to 5 matches only records whose date year is
		/// 5.
		/// </summary>
		public override bool MatchItem(XmlElementAbwesenheit Item)
		{
			int ItemValue = GetItemValue(Item);
			return m_Value == ItemValue;
		}

		protected virtual string GetValueAsString()
		{
			// Default text is the plain number, as in "Jahr: 7".
			return string.Format("{0}", m_Value);
		}

		public override string GetFilterAlsText()
		{
			return string.Format("{0}: {1}", m_Bezeichnung, GetValueAsString());
		}
	}

	public class CDetailFilterItem_Jahr : CDetailFilterItem_IntBase
	{
		public CDetailFilterItem_Jahr(int _Jahr) : base("Jahr", _Jahr) { }

		protected override int GetItemValue(XmlElementAbwesenheit Item)
		{
			return Item.m_XmlDatum.Value.Jahr;
		}
	}

	public class CDetailFilterItem_Typ : CDetailFilterItem_IntBase
	{
		public CDetailFilterItem_Typ(int _Typ) : base("Typ", _Typ) { }

		protected override string GetValueAsString()
		{
			// Shows the type's display text from the current type table instead of its numeric
			// code.
			return CAbwesenheitTyp.m_Current.GetText(m_Value);
		}

		protected override int GetItemValue(XmlElementAbwesenheit Item)
		{
			return Item.m_XmlTyp.Value;
		}
	}
}
