using Android.Content;
using AndroidX.Work;
using FenveLio.Android;
using ObbeNex.Base;
using PelbeRen.Assistenten;
using PelbeRen.Base;
using PelbeRen.Dokument.Base;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Datenaktualisierung
{
	/// <summary>
	/// The background update step of the PelbeRen app on Android: all PelbeRen updates, progress and
	/// end reported to the WorkManager worker that started it.
	/// </summary>
	public class CDatenaktualisierungImHintergrund_PelbeRen_Android : CDatenaktualisierungImHintergrund_PelbeRenBase_Android
	{
		public CDatenaktualisierungImHintergrund_PelbeRen_Android(DatenaktualisierungImHintergrundServiceBase _jobService)
			: base(_jobService, (Schritt, Array) => CPelbeRenAktualisierungen.AppendAllePelbeRenAktualisierungen(Schritt, Array, T_AktualisiereIndexDB.Ja), "Aktualisierung MF Mobil")
		{
		}

		protected override CInfoUeberDatenstandBase GetInfoUeberDatenstand()
		{
			return CInfoUeberDatenstand.Current;
		}
	}

	/// <summary>
	/// WorkManager worker of the PelbeRen app's periodic background update (period from the update
	/// settings); scheduled with CJob_DatenaktualisierungHintergrund_FenveLio.UpdateJob under WorkTagName.
	/// </summary>
	public class CDatenaktualisierungImHintergrundWorker_PelbeRen : DatenaktualisierungImHintergrundServiceBase
	{
		public const string WorkTagName = "PelbeRenDatenaktualisierung";

		public CDatenaktualisierungImHintergrundWorker_PelbeRen(Context context, WorkerParameters workerParameters)
			: base(context, workerParameters)
		{
		}

		protected override int GetNetworkConfigAktualisierungZeitCSpanneInMinuten()
		{
			return CDatenaktualisierungNetworkConfig.Current.m_AktualisierungZeitCSpanneInMinuten.m_Value;
		}

		/// <summary>
		/// Loads the settings the update needs (as the start page does), then starts all updates;
		/// with none to run the worker is done at once.
		/// </summary>
		protected override void StarteAktualisierung()
		{
			CInfoUeberDatenstand _1 = CInfoUeberDatenstand.Current;
			CInfoUeberNochNichtSynchronisiert _2 = CInfoUeberNochNichtSynchronisiert.Current;
			CZugangsdaten _3 = CZugangsdaten.Current;
			CZugangsrecht _4 = CZugangsrecht.Current;
			if (!new CDatenaktualisierungImHintergrund_PelbeRen_Android(this).StartNow())
			{
				OnAktualisierungFinished();
			}
		}
	}
}
