/*
 * Keeps one shared, lazily built registry of the network data-update entries, one per feature or
 * document type. Each entry is registered with a group name, a display label, a short key, a login
 * type and a delegate that checks access. The private constructor registers the fixed features
 * first, then one entry per document type, then three file-name-list entries. The finished object
 * is reached through Current. The static lookup searches Current's m_InfoArray for the entry of a
 * given document type. The access delegates run when they are invoked, so they read
 * CZugangsrecht.Current at that time, not when the entry is registered.
 */
using PelbeRen.Dokument.Base;
using FenveLio.Datenaktualisierung;
using System;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Base
{
    public class CDatenaktualisierungNetworkConfig : CDatenaktualisierungNetworkConfigBase
    {
        /// <summary>
        /// Typed handles to the registered entries, so callers can reach a feature's entry without
        /// searching by key. Document-type entries get no field and are found through
        /// GetDatenaktualisierungNetworkPropertyFromDocTyp.
        /// </summary>
        public CDatenaktualisierungNetworkProperty m_Prospekte;
        public CDatenaktualisierungNetworkProperty m_AnrufeBuero;
        public CDatenaktualisierungNetworkProperty m_FotoDoku;
        public CDatenaktualisierungNetworkProperty m_InterneMail;
        public CDatenaktualisierungNetworkProperty m_Termin;
        public CDatenaktualisierungNetworkProperty m_StdZettel;
        public CDatenaktualisierungNetworkProperty m_StdZettelGes;
        public CDatenaktualisierungNetworkProperty m_BaustellenListe;
        public CDatenaktualisierungNetworkProperty m_MaschinenListe;
        public CDatenaktualisierungNetworkProperty m_Zeitliste;
        public CDatenaktualisierungNetworkProperty m_Abwesenheiten;
        public CDatenaktualisierungNetworkProperty m_Posten;
        public CDatenaktualisierungNetworkProperty m_Kunden;
        public CDatenaktualisierungNetworkProperty m_Material;
        public CDatenaktualisierungNetworkProperty m_BstPlaner;
        public CDatenaktualisierungNetworkProperty m_Projektdateinamen;
        public CDatenaktualisierungNetworkProperty m_Reparaturendateinamen;
        public CDatenaktualisierungNetworkProperty m_Wartungsdateinamen;

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance once, on first use of Current, and
        /// every later read returns that same object, even when several threads ask at once.
        /// </summary>
        static Lazy<CDatenaktualisierungNetworkConfig> _Current = new Lazy<CDatenaktualisierungNetworkConfig>(CreateCurrent);
        public static CDatenaktualisierungNetworkConfig Current => _Current.Value;
        static CDatenaktualisierungNetworkConfig CreateCurrent()
        {
            CDatenaktualisierungNetworkConfig config = new CDatenaktualisierungNetworkConfig();
            // LoadNow runs only after the constructor has returned, so every entry registered
            // there already exists when it runs.
            config.LoadNow();
            return config;
        }

        /// <summary>
        /// Private, so CreateCurrent is the only way to build an instance.
        /// </summary>
        CDatenaktualisierungNetworkConfig()
            : base()
        {
            // Access delegates that return true make that entry available whatever the user's
            // rights are.
            m_Termin = AddNetworkProperty("Sonstiges", "Terminplaner", "TM", T_DatenaktualisierungNetworkTyp.LoginNoEncrypt, ()=>CZugangsrecht.Current.ZugangsInformation_Termine.m_MainZugang);
            m_FotoDoku = AddNetworkProperty("Sonstiges", "Fotodokumentation", "FD", T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => true);
            // Since C# 5 each foreach pass has its own Typ variable, so each lambda checks the
            // rights of its own document type and not those of the last one. The key is "DOC" plus
            // the type code, which is the form the static lookup searches for.
            foreach (CDocumentTyp Typ in CDocumentTypArray.GetArrayCompleteOhneTrenner())
                AddNetworkProperty("Dokumente", Typ.PluralName, "DOC" + Typ.Type, T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => Typ.HabeZugangsrecht());
            m_Posten = AddNetworkProperty("Stammdaten", "Posten", "POS", T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => CZugangsrecht.Current.ZugangsInformation_StammdatenPosten.m_MainZugang);
            m_Kunden = AddNetworkProperty("Stammdaten", "Kunden", "KND", T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang);
            m_Material = AddNetworkProperty("Stammdaten", "Material", "MAT", T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => CZugangsrecht.Current.ZugangsInformation_StammdatenMaterial.m_MainZugang);
            m_InterneMail = AddNetworkProperty("Sonstiges", "interne Mail", "IM", T_DatenaktualisierungNetworkTyp.LoginNoEncrypt, () => CZugangsrecht.Current.ZugangsInformation_InterneMail.m_MainZugang);
            m_AnrufeBuero = AddNetworkProperty("Sonstiges", "Anrufe Büro", "ANRB", T_DatenaktualisierungNetworkTyp.LoginNoEncrypt, () => CZugangsrecht.Current.ZugangsInformation_Anrufmonitor.m_MainZugang);
            m_BaustellenListe = AddNetworkProperty("Sonstiges", "Baustellenliste", "BSTL", T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => true);
            m_StdZettel = AddNetworkProperty("Sonstiges", "Stundenzettel", "SZ", T_DatenaktualisierungNetworkTyp.LoginNoEncrypt, () => CZugangsrecht.Current.ZugangsInformation_StdZettel.m_MainZugang);
            m_StdZettelGes = AddNetworkProperty("Sonstiges", "Stundenzettel gesamt", "SZG", T_DatenaktualisierungNetworkTyp.LoginNoEncrypt, () => CZugangsrecht.Current.ZugangsInformation_StdZettelGesamtanzeige.m_MainZugang);
            m_Zeitliste = AddNetworkProperty("Sonstiges", "Zeitliste", "ZL", T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => CZugangsrecht.Current.ZugangsInformation_Zeitliste.m_MainZugang);
            m_Abwesenheiten = AddNetworkProperty("Sonstiges", "Abwesenheiten", "AL", T_DatenaktualisierungNetworkTyp.LoginNoEncrypt, () => CZugangsrecht.Current.ZugangsInformation_Abwesenheiten.m_MainZugang);
            m_MaschinenListe = AddNetworkProperty("Sonstiges", "Maschinenliste", "MASCHL", T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => true);

            // Prospekte is the only entry registered with NoLogin.
            m_Prospekte = AddNetworkProperty("Sonstiges", "Prospekte", "PDF", T_DatenaktualisierungNetworkTyp.NoLogin, () => CZugangsrecht.Current.ZugangsInformation_ProspektBrowser.m_MainZugang);
            m_BstPlaner = AddNetworkProperty("Sonstiges", "Baustellenplaner", "BSTP", T_DatenaktualisierungNetworkTyp.LoginNoEncrypt, () => CZugangsrecht.Current.ZugangsInformation_BstPlaner.m_MainZugang);

            // These three keys start with "FNA" and not "DOC", so the document-type lookup never
            // returns them.
            m_Projektdateinamen = GetDatenaktualisierungNetworkPropertyFromDocTyp_Filenamearray(CDocumentTyp_PRJ.This, "Projektliste");
            m_Reparaturendateinamen = GetDatenaktualisierungNetworkPropertyFromDocTyp_Filenamearray(CDocumentTyp_REP.This, "Reparaturliste");
            m_Wartungsdateinamen = GetDatenaktualisierungNetworkPropertyFromDocTyp_Filenamearray(CDocumentTyp_MFW.This, "Wartungsliste");
        }
        /// <summary>
        /// Registers the entry through AddNetworkProperty and returns it, so the constructor can
        /// keep it in a field. The key is "FNA" plus the type code.
        /// </summary>
        public CDatenaktualisierungNetworkProperty GetDatenaktualisierungNetworkPropertyFromDocTyp_Filenamearray(CDocumentTyp Typ, string Bezeichnung)
        {
            return AddNetworkProperty("Sonstiges", Bezeichnung, "FNA" + Typ.Type, T_DatenaktualisierungNetworkTyp.LoginMitPassword, () => !Typ.HabeZugangsrecht());
        }
        /// <summary>
        /// Works on the shared Current instance, so the first call also builds and loads the
        /// registry.
        /// </summary>
        public static CDatenaktualisierungNetworkProperty GetDatenaktualisierungNetworkPropertyFromDocTyp(CDocumentTyp Typ)
        {
            // A null type returns null rather than throwing.
            if (Typ == null)
                return null;

            // The comparison ignores case, and the first matching entry wins. For example, a type
            // whose code is "rep" matches a key "DOCREP".
            foreach (CDatenaktualisierungNetworkProperty Info in CDatenaktualisierungNetworkConfig.Current.m_InfoArray)
                if (ObbeNex.Base.CCompare.CompareNoCase(Info.m_Key, "DOC" + Typ.Type) == 0)
                    return Info;
            // Also returned when no document-type entry has the key, for example because the type
            // was not in the array the constructor looped over.
            return null;
        }
    }
}
