/*
 * Builds a direct update that fills the step list with the file list and content steps of every
 * document type returned by CDocumentTypArray.GetArrayCompleteOhneTrenner, in that array's order.
 */
using PelbeRen.Dokument.Base;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    public class CAktualisierungDirect_AlleDocumente : PelbeRen.Datenaktualisierung.CAktualisierungDirect
    {
        public CAktualisierungDirect_AlleDocumente()
            : base()
        {
        }

        public static void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste, T_AktualisiereIndexDB AktualisiereIndexDB)
        {
            foreach( CDocumentTyp DocumentTyp in CDocumentTypArray.GetArrayCompleteOhneTrenner() )
                DocumentTyp.AddDatenaktualisierung(AssistentSchritt, Liste, AktualisiereIndexDB);
        }

        // Diese Methode überschreiben, und dort die eigenen Aktualisierungen zufügen.
        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            // Passes Nein, so this run adds no index database step for any type.
            AddTo(AssistentSchritt, Liste, T_AktualisiereIndexDB.Nein);
        }
    }
}
