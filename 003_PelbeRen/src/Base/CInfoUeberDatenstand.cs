/*
 * Lazily created singleton that registers one data-state entry for each synchronised data area,
 * giving each a display name, a short key and an access predicate. The base class keeps the
 * registered entries in m_DatenstandInfoArray, and most of them are also held in named fields
 * here. On first access, Current constructs the instance and calls LoadNow once. The static
 * members hide the base-class versions and forward to the base implementation with Current as the
 * instance.
 */
using PelbeRen.Dokument.Base;
using FenveLio.SpecialFeatures;
using ObbeNex.Base;
using WebServerBase.Base;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Base
{
    public class CInfoUeberDatenstand : CInfoUeberDatenstandWebserverBase
    {
        /// <summary>
        /// Lazy&lt;T&gt; created from a factory defaults to thread-safe execution-and-publication
        /// mode, so the constructor and LoadNow run only once, even when several threads first read
        /// Current at the same time.
        /// </summary>
        static Lazy<CInfoUeberDatenstand> _Current = new Lazy<CInfoUeberDatenstand>(CreateCurrent);
        public static CInfoUeberDatenstand Current { get => _Current.Value; }
        static CInfoUeberDatenstand CreateCurrent()
        {
            var current = new CInfoUeberDatenstand();
            current.LoadNow();
            return current;
        }

        public CDatenstandInfo m_PropTermin;
        public CDatenstandInfo m_PropFotoDoku;
        public CDatenstandInfo m_PropKunden;
        public CDatenstandInfo m_PropPosten;
        public CDatenstandInfo m_PropMaterial;
        public CDatenstandInfo m_PropInterneMail;
        public CDatenstandInfo m_PropAnrufeBuero;
        public CDatenstandInfo m_PropStundenzettel;
        public CDatenstandInfo m_PropStundenzettelGesamt;
        public CDatenstandInfo m_PropZeitliste;
        public CDatenstandInfo m_PropProspekte;
        public CDatenstandInfo m_PropAbwesenheiten;

        public CDatenstandInfo m_PropFileNameListPRJ;
        public CDatenstandInfo m_PropFileNameListMFW;
        public CDatenstandInfo m_PropFileNameListREP;


        public CDatenstandInfo m_PropFeiertage;
        public CDatenstandInfo m_PropNutzer;
        public CDatenstandInfo m_PropBaustellen;
        public CDatenstandInfo m_PropMaschinen;

        public CDatenstandInfo m_PropStammdatenZeit;
        public CDatenstandInfo m_PropStammdatenFensaVo;

        public CDatenstandInfo m_PropBstPlaner;

        private CInfoUeberDatenstand()
        {
            // Each predicate is a lambda that is stored with its entry and not run here, so access
            // rights are read from CZugangsrecht.Current whenever the entry is checked.
            m_PropTermin = AddDatenstandInfo("Terminplaner", "TD", () => CZugangsrecht.Current.ZugangsInformation_Termine.m_MainZugang);
            m_PropFotoDoku = AddDatenstandInfo("Fotodokumentation", "FD", () => true);
            // One entry per document type, keyed "DOC" plus the type, so type "REP" gives
            // "DOCREP"; these are not kept in fields and are found later through
            // GetDatenstandInfoFromDocTyp.
            foreach (var Typ in CDocumentTypArray.GetArrayCompleteOhneTrenner())
            {
                AddDatenstandInfo(Typ.PluralName, $"DOC{Typ.Type}", () => Typ.HabeZugangsrecht());
            }
            m_PropKunden = AddDatenstandInfo("Kunden", "KND", () => CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang);
            m_PropPosten = AddDatenstandInfo("Posten", "POS", () => CZugangsrecht.Current.ZugangsInformation_StammdatenPosten.m_MainZugang);
            m_PropMaterial = AddDatenstandInfo("Material", "MAT", () => CZugangsrecht.Current.ZugangsInformation_StammdatenMaterial.m_MainZugang);
            m_PropInterneMail = AddDatenstandInfo("interne Mail", "IM", () => CZugangsrecht.Current.ZugangsInformation_InterneMail.m_MainZugang);
            m_PropAnrufeBuero = AddDatenstandInfo("Anrufe Büro", "AB", () => CZugangsrecht.Current.ZugangsInformation_Anrufmonitor.m_MainZugang);
            m_PropStundenzettel = AddDatenstandInfo("Stundenzettel", "SZ", () => CZugangsrecht.Current.ZugangsInformation_StdZettel.m_MainZugang);
            m_PropStundenzettelGesamt = AddDatenstandInfo("Stundenzettel gesamt", "SZG", () => CZugangsrecht.Current.ZugangsInformation_StdZettelGesamtanzeige.m_MainZugang);
            m_PropZeitliste = AddDatenstandInfo("Zeitliste", "ZL", () => CZugangsrecht.Current.ZugangsInformation_Zeitliste.m_MainZugang);
            m_PropProspekte = AddDatenstandInfo("Prospekte", "PDF", () => CZugangsrecht.Current.ZugangsInformation_ProspektBrowser.m_MainZugang);
            m_PropAbwesenheiten = AddDatenstandInfo("Abwesenheiten", "AL", () => CZugangsrecht.Current.ZugangsInformation_Abwesenheiten.m_MainZugang);

            // These predicates are negated, so a file-name list counts as needed only when the
            // user lacks main access to projects, maintenance jobs or document type "REP".
            m_PropFileNameListPRJ = AddDatenstandInfo("Dateinamen Projekte", "FNPRJ", () => !CZugangsrecht.Current.ZugangsInformation_Projekte.m_MainZugang);
            m_PropFileNameListMFW = AddDatenstandInfo("Dateinamen Wartungen", "FNMFW", () => !CZugangsrecht.Current.ZugangsInformation_Wartungen.m_MainZugang);
            m_PropFileNameListREP = AddDatenstandInfo("Dateinamen Reparaturen", "FNREP", () => !CZugangsrecht.Current.ZugangsInformation_Dokument.HabeZugangTyp("REP"));

            m_PropStammdatenFensaVo = AddDatenstandInfo("Basis-Stammdaten", "BsStDat", () => true);

            // These five entries are registered only when the connection type is web server;
            // otherwise their fields stay null, and readers must allow for that.
            if (CZugangsdaten.IstVerbindungsTypWebServer)
            {
                m_PropFeiertage = AddDatenstandInfo("Feiertage", "HOL", () => true);
                m_PropNutzer = AddDatenstandInfo("Nutzerliste", "NUT", () => true);
                m_PropBaustellen = AddDatenstandInfo("Baustellenliste", "BST", () => true);
                m_PropMaschinen = AddDatenstandInfo("Maschinenliste", "MASCH", () => true);

                m_PropStammdatenZeit = AddDatenstandInfo("StammdatenZeit", "StDatZ", () => CZugangsrecht.HabeZugangsrecht_StammdatenZeit());

            }

            m_PropBstPlaner = AddDatenstandInfo("Baustellenplaner", "BSTP", () => CZugangsrecht.Current.ZugangsInformation_BstPlaner.m_MainZugang);
        }

        /// <summary>
        /// Linear, case-insensitive search for the key "DOC" plus the type, which matches the keys
        /// built in the constructor; a null type or a type with no entry returns null.
        /// </summary>
        public static CDatenstandInfo? GetDatenstandInfoFromDocTyp(CDocumentTyp? Typ)
        {

            if (Typ == null)
            {
                return null;
            }
            foreach (var Info in CInfoUeberDatenstand.Current.m_DatenstandInfoArray)
            {
                if (CCompare.CompareNoCase(Info.m_MainKey, $"DOC{Typ.Type}") == 0)
                {
                    return Info;
                }
            }
            return null;
        }

        /// <summary>
        /// Hides the base static method and passes the singleton along with the connection label.
        /// </summary>
        public new static void SetNowAllgemeineVerbindung(string VerbindungUeber)
        {
            CInfoUeberDatenstandBase.SetNowAllgemeineVerbindung(Current, VerbindungUeber);
        }

        /// <summary>
        /// Widget refresh is left entirely to the shared special-features code.
        /// </summary>
        protected override void UpdateWidgets(IDatenaktualisierungBase Datenaktualisierung)
        {
            CSpecialFeaturesBase.UpdateWidgets(Datenaktualisierung);
        }

        /// <summary>
        /// Saves through the base helper, using the singleton as the instance.
        /// </summary>
        public new static Task SaveModifiedAsync()
        {
            return CInfoUeberDatenstandBase.SaveModifiedAsync(Current);
        }

        /// <summary>
        /// Returns null when the base helper has no successful connection to report.
        /// </summary>
        public new static DateTime? GetLastSuccessfulConnectionTime()
        {
            return CInfoUeberDatenstandBase.GetLastSuccessfulConnectionTime(Current);
        }
    }
}
