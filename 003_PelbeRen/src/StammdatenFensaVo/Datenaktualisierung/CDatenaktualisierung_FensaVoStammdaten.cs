/*
 * Update step that takes the downloaded basic master data, saves it as the local master data
 * document, and rebuilds the static cache that GetLohnMinute_Gesamt reads. It needs no access
 * right to start and always reports the right as granted.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.StammdatenFensaVo.DocView;
using PelbeRen.StammdatenFensaVo.DownloadTask;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using FenveLio.Datenaktualisierung;

namespace PelbeRen.StammdatenFensaVo.Datenaktualisierung
{
    public class CDatenaktualisierung_FensaVoStammdaten : CSimpleOnlyDataDatenaktualisierung_MFBase<CDownloadTaskWebServer_FensaVoStammdaten>
    {
        public CDatenaktualisierung_FensaVoStammdaten(CAssistentSchritt_DatenaktualisierungBase _Parent) :
            base(_Parent)
        {
        }

        public override string GetBezeichnung()
        {
            return "Basis-Stammdaten";
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_FensaVoStammdaten DownloadTask)
        {
            CSuccessResult Ergebnis;

            CStammdatenFensaVoDoc Doc = new CStammdatenFensaVoDoc();

            // The save result is what the step reports. The cache is rebuilt after the save
            // because UpdateCache opens a new document, so rebuilding before saving would load the
            // old values.
            Doc.m_Data = DownloadTask.m_XmlData.m_Data;
            Ergebnis = Doc.OnSaveDocumentNow();
            CStammdatenFensaVoDoc.UpdateCache();
            return Ergebnis;
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return false;
        }

        protected override bool HabeZugangsrecht()
        {
            return true;
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropStammdatenFensaVo;
        }
    }
}
