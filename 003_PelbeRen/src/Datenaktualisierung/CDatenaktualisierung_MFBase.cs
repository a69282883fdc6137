using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;

namespace PelbeRen.Datenaktualisierung
{
	/// <summary>
	/// Base of the PelbeRen download steps that need a server access right: it keeps the access-right
	/// and network rules of CDatenaktualisierung (the subclass answers HabeZugangsrecht and GetNetwork)
	/// and records every result in the data status of GetDatenstandInfo (null = nothing recorded).
	/// </summary>
	public abstract class CDatenaktualisierung_MFBase<TDownloadTask> : CDatenaktualisierung<TDownloadTask> where TDownloadTask : CDownloadTaskWebServer_XmlDoc, new()
	{
		protected abstract CDatenstandInfo GetDatenstandInfo();

		public CDatenaktualisierung_MFBase(CAssistentSchritt_DatenaktualisierungBase _Parent)
			: base(_Parent)
		{
		}

		/// <summary>
		/// A step that ends without success (cancelled, no right, network off) is recorded as a failure
		/// before the base handling, because DoAktualisierung only records runs that complete.
		/// </summary>
		protected override void OnStatusChanged()
		{
			if (IstStatusFuerBeendetOhneErfolg())
			{
				CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), CSuccessResult.Fehler(GetStatus()), this);
			}

			base.OnStatusChanged();
		}

		/// <summary>
		/// Runs the download and records its result, success or failure, in the data status.
		/// </summary>
		protected override CSuccessResult DoAktualisierung()
		{
			CSuccessResult Result = base.DoAktualisierung();
			CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), Result, this);

			return Result;
		}
	}
}
