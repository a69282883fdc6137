/*
 * Records outcomes for simple data updates whose download task is an XML-document task. A finished
 * run stores its result in the subclass's data-state info. A status change that ends without
 * success stores an error built from the status text first, then the base class handles the
 * change.
 */
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;

namespace FenveLio.Datenaktualisierung
{
    public abstract class CSimpleOnlyDataDatenaktualisierung_MFBase<TDownloadTask> : CSimpleOnlyDataDatenaktualisierung<TDownloadTask> where TDownloadTask : CDownloadTaskWebServer_XmlDoc, new()
	{
		protected abstract CDatenstandInfo GetDatenstandInfo();

		public CSimpleOnlyDataDatenaktualisierung_MFBase(CAssistentSchritt_DatenaktualisierungBase _Parent) : 
			base(_Parent)
		{
		}
		protected override void OnStatusChanged()
		{
			if (IstStatusFuerBeendetOhneErfolg())
				CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), CSuccessResult.Fehler(GetStatus()), this);
			base.OnStatusChanged();
		}
		protected override CSuccessResult DoAktualisierung()
		{
			CSuccessResult Result = base.DoAktualisierung();
			CInfoUeberDatenstandBase.SetNow(GetDatenstandInfo(), Result, this);
			return Result;
		}
	}
}
