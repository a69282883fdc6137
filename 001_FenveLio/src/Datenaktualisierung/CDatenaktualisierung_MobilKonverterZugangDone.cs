/*
 * Final update step that reports the completed mobile converter access to the web server. It makes
 * one server call, then marks the access right as holding server data and saves it. It requires
 * the connection test but no access right, and it runs on any network type.
 */
using FenveLio.DownloadTask;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.Zugriffsrechte;

namespace FenveLio.Datenaktualisierung
{
    public class CDatenaktualisierung_MobilKonverterZugangDone : CDatenaktualisierungBase
	{
		#region member
			private CZugangsrechtCommonBase m_Zugangsrecht;
		#endregion // member
		#region constructor/destructor
		public CDatenaktualisierung_MobilKonverterZugangDone(CAssistentSchritt_DatenaktualisierungBase _Parent,CZugangsrechtCommonBase _Zugangsrecht) : 
			base(_Parent)
		{
			m_Zugangsrecht = _Zugangsrecht;
		}

		#endregion // constructor/destructor

		public override string GetBezeichnung()
		{
			return "Beenden";
		}

		protected override string GetWarteAufStartAlsText(string Haupttext)
		{
			return "wird als letztes letztes gestartet";
		}
		protected override CSuccessResult DoAktualisierung()
		{
			using (CDownloadTaskWebServer_MobilKonverterZugangDone Task = new())
			{
				// Blocks until the call finishes; the flag is set and saved only after that, so an
				// exception from the wait leaves the access right unsaved.
				Task.DoDownloadToTempFileAsync(CDownloadTaskWebServer.GetUrl(GetUrl()), GetUrlZertifikatFingerabdruck(),cancelTokenSource.Token,this).Wait();
				m_Zugangsrecht.m_HabeDatenVonWebServer = true;
				m_Zugangsrecht.SaveNow();
			}
			return CSuccessResult.OK();
		}
		protected override CDatenaktualisierungNetworkProperty GetNetwork()
		{
			return CDatenaktualisierungNetworkProperty.Always;
		}
		protected override bool NeedForStart_Verbindungstest()
		{
			return true;
		}
		protected override bool NeedForStart_Zugangsrecht()
		{
			return false;
		}
		protected override bool HabeZugangsrecht()
		{
			return true;
		}
	}
}
