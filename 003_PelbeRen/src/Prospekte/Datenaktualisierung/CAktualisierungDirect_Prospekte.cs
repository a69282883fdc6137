/*
 * Registers the brochure data update as two steps: a file list step, then a content step that is
 * given that file list. They are added to the list the update assistant works through.
 */
using PelbeRen.Datenaktualisierung;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Prospekte.Datenaktualisierung
{
    public class CAktualisierungDirect_Prospekte : CAktualisierungDirect
    {
        public static void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            // The list step is created first because the content step's constructor needs it, and
            // it is added first so that it comes ahead of the content step in the list.
            CDatenaktualisierung_Dateiliste_Prospekte Dateiliste = new PelbeRen.Prospekte.Datenaktualisierung.CDatenaktualisierung_Dateiliste_Prospekte(AssistentSchritt);
            CDatenaktualisierung_DateiContent_Prospekte DateiContent = new PelbeRen.Prospekte.Datenaktualisierung.CDatenaktualisierung_DateiContent_Prospekte(AssistentSchritt, Dateiliste);

            Liste.Add(Dateiliste);
            Liste.Add(DateiContent);
        }

        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            AddTo(AssistentSchritt, Liste);
        }
    }
}
