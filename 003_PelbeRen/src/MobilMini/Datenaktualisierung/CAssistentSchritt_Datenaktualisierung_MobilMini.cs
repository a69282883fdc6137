/*
 * Configures the data update assistant step for the mobile variant. After the base list is built,
 * every update it contains has m_bIgnoreMeteredOderAusgeschaltet set, and then a closing update
 * created with Zugriffsrecht.Current is appended. CanStartTaskNow holds that closing update back
 * while any other update is running or waiting, so it runs last. When MitZugangsrecht holds, the
 * access update is a CDatenaktualisierung_MobilKonverterZugang, whose loaded data is written into
 * the access rights through its download task.
 */
using PelbeRen.Assistenten;
using PelbeRen.Datenaktualisierung;
using PelbeRen.MobilMini.DownloadTask;
using FenveLio.Datenaktualisierung;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.WebServerDataXml;
using ZugriffsrechtCommon = WebServerBase.Zugriffsrechte.CZugangsrechtCommonBase;
using Zugriffsrecht = WebServerBase.Zugriffsrechte.CZugangsrecht;

namespace PelbeRen.MobilMini.Datenaktualisierung
{
	public class CAssistentSchritt_Datenaktualisierung_MobilMini : CAssistentSchritt_Datenaktualisierung_PelbeRen
	{
		private CDatenaktualisierung_MobilKonverterZugangDone m_Datenaktualisierung_MobilKonverterZugangDone = null;

		public CAssistentSchritt_Datenaktualisierung_MobilMini(CAssistentMainPage _Parent) : base(_Parent) { }

		protected override void BuildAktualisierungen(List<CDatenaktualisierungBase> Array)
		{
			base.BuildAktualisierungen(Array);

			// Runs before the closing update is added, so only the base updates get the flag set.
			foreach (CDatenaktualisierungBase Item in Array)
			{
				Item.m_bIgnoreMeteredOderAusgeschaltet = true;
			}

			// Kept in a field so CanStartTaskNow can recognise it by reference.
			m_Datenaktualisierung_MobilKonverterZugangDone = new CDatenaktualisierung_MobilKonverterZugangDone(this, Zugriffsrecht.Current);
			Array.Add(m_Datenaktualisierung_MobilKonverterZugangDone);
		}

		protected override void AddZugangsrecht(List<CDatenaktualisierungBase> Array)
		{
			// Without the access right, no access update is added to the list.
			if (MitZugangsrecht())
			{
				Array.Add(m_Zugangsrecht = new CDatenaktualisierung_MobilKonverterZugang(this));
			}
		}


		/// <summary>
		/// die Aktualisierung `Aktualisierung` darf gestartet werden?
		/// </summary>
		public override bool CanStartTaskNow(CDatenaktualisierungBase Aktualisierung)
		{
			// The closing update skips itself in the loop and may start only when no other entry
			// in m_Aktualisierungen is running or waiting; every other update goes straight to the
			// base rule.
			if (Aktualisierung == m_Datenaktualisierung_MobilKonverterZugangDone)
			{
				foreach (CDatenaktualisierungBase D in m_Aktualisierungen)
				{
					if (D != m_Datenaktualisierung_MobilKonverterZugangDone
						&& D.IstRunningOderWartestellung())
					{
						return false;
					}
				}
			}

			return base.CanStartTaskNow(Aktualisierung);
		}
	}

	/// <summary>
	/// Access update that needs no prior access right, reports itself as having one, uses the
	/// network under every condition and has no Datenstand info.
	/// </summary>
	class CDatenaktualisierung_MobilKonverterZugang : CSimpleOnlyDataDatenaktualisierung_MFBase<CDownloadTaskWebServer_MobilKonverterZugang>
	{
		public CDatenaktualisierung_MobilKonverterZugang(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent) { }

		public override string GetBezeichnung()
		{
			return "Zugangsdaten";
		}

		protected override CDatenstandInfo GetDatenstandInfo()
		{
			return null;
		}

		protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_MobilKonverterZugang DownloadTask)
		{
			// Writes the downloaded configuration into the access rights before success is
			// reported with no message.
			DownloadTask.InitWebServerZugangsdaten();
			return CSuccessResult.OK((string)null);
		}

		protected override bool NeedForStart_Zugangsrecht()
		{
			return false;
		}

		protected override bool HabeZugangsrecht()
		{
			return true;
		}

		protected override CDatenaktualisierungNetworkProperty GetNetwork()
		{
			return CDatenaktualisierungNetworkProperty.Always;
		}
	}
}
