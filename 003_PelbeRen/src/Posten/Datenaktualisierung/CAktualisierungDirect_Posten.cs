/*
 * Registers the Posten update steps for an assistant step: a file-list step, and a content step
 * that is given that list step. The static AddTo does the work, so callers without an instance can
 * use it, and the override AddAktualisierungen only forwards to it.
 */
using System.Collections.Generic;
using PelbeRen.Datenaktualisierung;
using PelbeRen.Posten.DocView;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Posten.Datenaktualisierung
{
    public class CAktualisierungDirect_Posten : CAktualisierungDirect
    {
        public CAktualisierungDirect_Posten()
        {
        }

        public static void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            var _DateiListe = new CDatenaktualisierung_Dateiliste_Posten(AssistentSchritt);
            // The content step holds a reference to this list step, so both objects come from the
            // same call and share one list.
            var _DateiContent = new CDatenaktualisierung_DateiContent_Posten(AssistentSchritt, _DateiListe);

            Liste.Add(_DateiListe);
            Liste.Add(_DateiContent);
        }

        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            AddTo(AssistentSchritt, Liste);
        }
    }   
}
