/*
 * Base for absence list rows. Subclasses supply the row's date, from which the base decides
 * whether the row lies in the past. Execute does nothing unless overridden, and Match always
 * returns false, so search never matches these rows.
 */
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.Abwesenheiten.Base
{
	public abstract class CAbwesenheitenListEntryBase : CSimpleListEntry, IMatchSuchbegriff
	{
		public CAbwesenheitenListEntryBase() : base()
		{
		}

		public virtual void Execute(PageBaseWithProgress page)
		{
		}

		public bool Match(string Suchbegriff)
		{
			return false;
		}

		protected bool LiegtInVergangenheit()
		{
			T_Datum Current = new T_Datum();
			Current.SetCurrent();
			return (GetDatum().Compare(Current) < 0);
		}

		protected abstract T_Datum GetDatum();
	}
}
