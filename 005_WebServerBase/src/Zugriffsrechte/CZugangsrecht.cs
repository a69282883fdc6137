/*
 * Provides one process-wide permission set that is created lazily on first access to Current, with
 * LoadNow called on it right then. Every static helper here reads through Current, so the first
 * call to any of them triggers creation and loading.
 */
using System;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Data;

namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsrecht : CZugangsrechtBase
	{
		public static CZugangsrecht		Current		{ get { return _Current.Value; } }
		static CZugangsrecht CreateCurrent()
		{
			CZugangsrecht Current = new CZugangsrecht();
			Current.LoadNow();
			return Current;
		}
		static public CSuccessResult IstInitialisiert()
		{
			return CZugangsrechtCommonBase.IstInitialisiert(Current);
		}

		public static bool HabeZugangsrecht_StammdatenZeit()
		{
			// True as soon as any of the three time-related sections grants main access.
			return Current.ZugangsInformation_StdZettel.m_MainZugang || Current.ZugangsInformation_StdZettelGesamtanzeige.m_MainZugang || Current.ZugangsInformation_Zeitliste.m_MainZugang;
		}
		static private Lazy<CZugangsrecht> _Current = new Lazy<CZugangsrecht>(CreateCurrent);


		protected CZugangsrecht()
		{ 
		}	
	}
}
