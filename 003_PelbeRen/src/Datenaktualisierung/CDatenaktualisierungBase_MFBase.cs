/*
 * Base for update steps that record every outcome in the data-state info. A subclass does its work
 * in DoAktualisierungMain and names its entry through GetDatenstandInfo.
 */
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Datenaktualisierung
{
    abstract public class CDatenaktualisierungBase_MFBase : CDatenaktualisierungBase
    {
        public CDatenaktualisierungBase_MFBase(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
        }

        protected abstract CDatenstandInfo GetDatenstandInfo();

        /// <summary>
        /// When the status becomes "ended without success", a failure carrying the status text is
        /// recorded before the base class reacts.
        /// </summary>
        protected override void OnStatusChanged()
        {
            if (IstStatusFuerBeendetOhneErfolg())
            {
                CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), CSuccessResult.Fehler(GetStatus()), this);
            }

            base.OnStatusChanged();
        }

        protected abstract CSuccessResult DoAktualisierungMain();

        /// <summary>
        /// The result is recorded both on success and on failure before it is returned.
        /// </summary>
        protected override CSuccessResult DoAktualisierung()
        {
            CSuccessResult Result = DoAktualisierungMain();
            CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), Result, this);

            return Result;
        }
    }
}
