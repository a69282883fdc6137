/*
 * A sorted list of absence records for one day, labeled with that day's date.
 */
using ObbeNex.Base;

namespace PelbeRen.Abwesenheiten.Base
{
	public class CAbwesenheitenTag : CAbwesenheitenListe
	{
		public T_Datum m_Datum;

		private string m_ListElem
		{
			get
			{
				return m_Datum.ToString();
			}
		}

		public CAbwesenheitenTag(T_Datum _Datum)
		{
			m_Datum = new T_Datum(_Datum);
		}
	}
}
