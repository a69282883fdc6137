/*
 * Records the outcome of a master-data file update in the data-state info that the subclass
 * provides. A finished run stores its result. A status change that ends without success stores an
 * error built from the status text before the base class handles the change.
 */
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace FenveLio.Datenaktualisierung
{
    public abstract class CDatenaktualisierung_StammdatenDateiContent_MFBase : CDatenaktualisierung_StammdatenDateiContent
	{
		protected abstract CDatenstandInfo GetDatenstandInfo();
		#region constructor/destructor

		public CDatenaktualisierung_StammdatenDateiContent_MFBase(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste) : 
			base(_Parent, _Dateiliste)
		{
		}

		#endregion // constructor/destructor

		#region tools

			protected override void OnStatusChanged()
			{
				if (IstStatusFuerBeendetOhneErfolg())
					CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), CSuccessResult.Fehler(GetStatus()),this);
				base.OnStatusChanged();
			}

			protected override CSuccessResult DoAktualisierung()
			{
				CSuccessResult Result = base.DoAktualisierung();
				CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), Result, this);
				return Result;
			}
		#endregion // tools
	}
}
