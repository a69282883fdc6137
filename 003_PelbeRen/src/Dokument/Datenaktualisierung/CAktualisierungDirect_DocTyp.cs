/*
 * Builds a direct update for a single document type that always includes that type's index
 * database step. The static AddTo methods let callers append the same steps with or without the
 * exclusive lock, and the instance method uses the variant without it.
 */
using PelbeRen.Dokument.Base;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    public class CAktualisierungDirect_DocTyp : PelbeRen.Datenaktualisierung.CAktualisierungDirect
    {
        private CDocumentTyp m_Typ;

        public CAktualisierungDirect_DocTyp(CDocumentTyp _Typ)
            : base()
        {
            m_Typ = _Typ;
        }

        // Ist ein exclusiver bLock geforded, muss Exlusiver Lock am Stammdatenaktualisierung gesetzt werden
        public static void AddTo_ExclusivLock(CDocumentTyp Typ, CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            AddTo(Typ, AssistentSchritt, Liste, true);
        }

        // Ist kein exclusiver bLock geforded, kann der exlusive Lock am Stammdatenaktualisierung auch nicht gesetzt werden
        public static void AddTo_WithoutLock(CDocumentTyp Typ, CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            AddTo(Typ, AssistentSchritt, Liste, false);
        }

        /// <summary>
        /// Collects the type's steps in a separate list first, so RemoveExclusiveLock touches only
        /// the steps added here and never the entries already in Liste. The new steps are then
        /// appended to the end of Liste in their original order.
        /// </summary>
        private static void AddTo(CDocumentTyp Typ, CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste, bool bExclusivLock)
        {
            List<CDatenaktualisierungBase> TempListe = new List<CDatenaktualisierungBase>();
            Typ.AddDatenaktualisierung(AssistentSchritt, TempListe, T_AktualisiereIndexDB.Ja);

            if (!bExclusivLock)
            {
                foreach (CDatenaktualisierungBase Datenaktualisierung in TempListe)
                    Datenaktualisierung.RemoveExclusiveLock();
            }

            Liste.AddRange(TempListe);
        }

        // Diese Methode überschreiben, und dort die eigenen Aktualisierungen zufügen.
        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            // Uses the type given to the constructor.
            AddTo_WithoutLock(m_Typ, AssistentSchritt, Liste);
        }
    }
}
