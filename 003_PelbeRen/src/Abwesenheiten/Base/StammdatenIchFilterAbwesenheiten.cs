/*
 * Persists the "only my absences" switch as an app property group and exposes it through a lazily
 * created singleton. The stored value is loaded on first access. It is forced to false when the
 * user lacks the right to view arbitrary employees. Setting the switch writes the value and saves
 * it immediately.
 */
using ObbeNex.Data;
using System;
using WebServerBase.Zugriffsrechte;


namespace PelbeRen.Abwesenheiten.Base
{
	public class StammdatenIchFilterAbwesenheiten : CAppProperties
	{
		private CAppPropertyBool m_PropNurMeineAbwesenheiten;

		public static bool m_bNurMeineAbwesenheiten
		{
			get
			{
				return Current.m_PropNurMeineAbwesenheiten.m_Value;
			}
			set
			{
				Current.m_PropNurMeineAbwesenheiten.m_Value = value;
				Current.SaveNow();
			}
		}

		public static StammdatenIchFilterAbwesenheiten Current
		{
			get { return _Current.Value; }
		}

		private static StammdatenIchFilterAbwesenheiten CreateCurrent()
		{
			StammdatenIchFilterAbwesenheiten Result = new StammdatenIchFilterAbwesenheiten();
			Result.LoadNow();
			if (!HabeIchFilter_Abwesenheiten())
			{
				// Without the broader viewing right the filter is meaningless, so the loaded value
				// is overridden in memory only; nothing is saved here.
				Result.m_PropNurMeineAbwesenheiten.m_Value = false;
			}
			return Result;
		}

		private StammdatenIchFilterAbwesenheiten() : base("IchFilterAbwesenheit")
		{
			m_PropNurMeineAbwesenheiten = new CAppPropertyBool(this, "Ich", false);
		}

		public static bool HabeIchFilter_Abwesenheiten()
		{
			return CZugangsrecht.Current.ZugangsInformation_Abwesenheiten.m_HabeAnzeigeFuerBeliebigeMitarbeiter;
		}

		/// <summary>
		/// Creation is deferred until Current is first read. With Lazy's default mode,
		/// CreateCurrent runs at most once even under concurrent access.
		/// </summary>
		private static Lazy<StammdatenIchFilterAbwesenheiten> _Current = new Lazy<StammdatenIchFilterAbwesenheiten>(CreateCurrent);
	}
}
