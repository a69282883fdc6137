/*
 * Base for appointment list rows that supply a date. Execute does nothing unless overridden, and
 * LiegtInVergangenheit compares the row's date with today's date.
 */
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.Termine.Base
{
    public abstract class CTerminListEntryBase : CSimpleListEntry_FormatedText, IMatchSuchbegriff
    {
        protected abstract T_Datum GetDatum();

        public virtual void Execute(PageBaseWithProgress page)
        {

        }

        protected bool LiegtInVergangenheit()
        {
            T_Datum today = new T_Datum();
            today.SetCurrent();

            // Strictly earlier than today counts as past; today itself does not.
            return GetDatum().Compare(today) < 0;
        }

        public bool Match(string Suchbegriff)
        {
            return false;
        }
    }
}
