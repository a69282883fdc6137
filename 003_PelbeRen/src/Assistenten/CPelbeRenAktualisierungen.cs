/*
 * Builds the list of data updates that the update assistant step runs. One static method appends
 * each module's updater to the shared list in a fixed order. Some modules add themselves through
 * their own AddTo helpers, and others are created directly. A group of user, construction-site and
 * file-list updates is added only for web-server connections. The concrete step supplies this list
 * and always requests an index database update, while its abstract base only supplies the current
 * data-state info.
 */
using ObbeNex;
using System.Collections.Generic;
using PelbeRen.StammdatenFensaVo.Datenaktualisierung;
using PelbeRen.Base;
using PelbeRen.Termine.Datenaktualisierung;
using PelbeRen.FotoDoku.Datenaktualisierung;
using PelbeRen.Kunden.Datenaktualisierung;
using PelbeRen.Posten.Datenaktualisierung;
using PelbeRen.ZeitmgmtBase.Datenaktualisierung;
using PelbeRen.ZeitmgmtStdZettel.Datenaktualisierung;
using PelbeRen.ZeitmgmtStdZettelGes.Datenaktualisierung;
using PelbeRen.ZeitmgmtZeitliste.Datenaktualisierung;
using PelbeRen.Dokument.Datenaktualisierung;
using WebServerBase.Assistenten;
using PelbeRen.Material.Datenaktualisierung;
using PelbeRen.InterneMail.Datenaktualisierung;
using PelbeRen.Prospekte.Datenaktualisierung;
using PelbeRen.Anrufmonitor.Datenaktualisierung;
using PelbeRen.Dokument.Base;
using PelbeRen.BstPlaner.Datenaktualisierung;
using PelbeRen.Abwesenheiten.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;
using WebServerBase.Zugangsdaten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Assistenten
{
    public static class CPelbeRenAktualisierungen
    {
        /// <summary>
        /// Fills Array in place and only appends, so entries already in the list stay first.
        /// </summary>
        public static void AppendAllePelbeRenAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Array, T_AktualisiereIndexDB AktualisiereIndexDB)
        {
            CAktualisierungDirect_Termin.AddTo(AssistentSchritt, Array);

            // Of all the AddTo results, only the photo documentation updater's is also put on the
            // step's wait list.
            var q = CAktualisierungDirect_FotoDoku.AddTo(AssistentSchritt, Array);
            AssistentSchritt.m_WaitForDatenaktualisierungen.Add(q);

            CAktualisierungDirect_Kunden.AddTo(AssistentSchritt, Array);
            CAktualisierungDirect_Posten.AddTo(AssistentSchritt, Array);
            CAktualisierungDirect_Material.AddTo(AssistentSchritt, Array);
            // Only the documents updater receives the index database setting passed in by the
            // caller.
            CAktualisierungDirect_AlleDocumente.AddTo(AssistentSchritt, Array, AktualisiereIndexDB);
            CAktualisierungDirect_IMail.AddTo(AssistentSchritt, Array);
            CAktualisierungDirect_StdZettel.AddTo(AssistentSchritt, Array);
            CAktualisierungDirect_StdZettelGes.AddTo(AssistentSchritt, Array);
            CAktualisierungDirect_Zeitliste.AddTo(AssistentSchritt, Array);
            CAktualisierungDirect_Prospekte.AddTo(AssistentSchritt, Array);
            CAktualisierungDirect_Anrufliste.AddTo(AssistentSchritt, Array);

            Array.Add(new CDatenaktualisierung_Feiertag(AssistentSchritt));
            Array.Add(new CDatenaktualisierung_FensaVoStammdaten(AssistentSchritt));

            // These six updaters are added only when the connection type is a web server.
            if (CZugangsdaten.IstVerbindungsTypWebServer)
            {
                Array.Add(new CDatenaktualisierung_Nutzer(AssistentSchritt));
                Array.Add(new CDatenaktualisierung_Baustellen(AssistentSchritt));
                Array.Add(new CDatenaktualisierung_StammdatenZeit(AssistentSchritt));
                Array.Add(new CDatenaktualisierung_FilenameList_PRJ(AssistentSchritt));
                Array.Add(new CDatenaktualisierung_FilenameList_MFW(AssistentSchritt));
                Array.Add(new CDatenaktualisierung_FilenameList_REP(AssistentSchritt));
            }
            // The planner and absence updaters are added after the connection-specific block,
            // whatever the connection type.
            CAktualisierungDirect_BstPlaner.AddTo(AssistentSchritt, Array);
            CAktualisierungDirect_Abwesenheiten.AddTo(AssistentSchritt, Array);
        }
    }
    /// <summary>
    /// Concrete update step shown under the short title "Aktualisierung MF Mobil".
    /// </summary>
    public class CAssistentSchritt_Datenaktualisierung_PelbeRen : CAssistentSchritt_Datenaktualisierung_PelbeRenBase
    {
        public CAssistentSchritt_Datenaktualisierung_PelbeRen(ObbeNex.AssistentBase.CAssistentMainPage _Parent)
            : base(_Parent, "Aktualisierung MF Mobil")
        { 
        }
        protected override void AppendAktualisierungen(List<CDatenaktualisierungBase> Array)
        {
            // Always requests the index database update.
            CPelbeRenAktualisierungen.AppendAllePelbeRenAktualisierungen(this, Array, T_AktualisiereIndexDB.Ja);
        }
    }
    /// <summary>
    /// Derives from the class of the same name in another namespace and only adds the data-state
    /// lookup.
    /// </summary>
    public abstract class CAssistentSchritt_Datenaktualisierung_PelbeRenBase : FenveLio.Assistenten.CAssistentSchritt_Datenaktualisierung_PelbeRenBase
    {
        public CAssistentSchritt_Datenaktualisierung_PelbeRenBase(ObbeNex.AssistentBase.CAssistentMainPage _Parent, string _Kurzbezeichnung) : base(_Parent, _Kurzbezeichnung)
        {
        }

        protected override ObbeNex.Base.CInfoUeberDatenstandBase GetInfoUeberDatenstand()
        {
            // Returns the shared current instance, not a new object.
            return CInfoUeberDatenstand.Current;
        }
    }
}
