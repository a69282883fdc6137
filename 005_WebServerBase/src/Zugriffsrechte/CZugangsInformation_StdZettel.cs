/*
 * Defines the time-sheet access section. It has four top-level rights: entering for any employee,
 * the GPS time-stamp option, extended entry and access to all construction sites. It also has
 * thirteen rights for single entry fields and hour types that only count under extended entry. The
 * nested tuple subclass ties each of those thirteen to the section, so it is visible to the user
 * only while extended entry is set. Each public m_HabeErweiterteEingabe_ property combines that
 * same gate with its own flag.
 */
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Data;

namespace WebServerBase.Zugriffsrechte
{
	/// <summary>
	/// Boolean tuple that keeps its parent typed as CZugangsInformation_StdZettel so that
	/// IsVisibleForUser can read the parent's extended-entry tuple.
	/// </summary>
	public class CZugangsInformationTupel_ErweiterteEingabe_Bool : CZugangsInformationTupel_Bool
	{
		CZugangsInformation_StdZettel m_Parent;

		public CZugangsInformationTupel_ErweiterteEingabe_Bool(CAppProperties _Main, CZugangsInformation_StdZettel _Parent, CInternalExternalName _XMLName, bool bDefault = false) : base(_Main, _Parent, _XMLName, bDefault)
		{
			m_Parent = _Parent;
		}

		/// <summary>
		/// Visibility follows the parent's extended-entry value at call time; the tuple's own value
		/// plays no part, so a hidden sub-right can still hold true.
		/// </summary>
		public override bool IsVisibleForUser()
		{
			return m_Parent.m_PropErweiterteEingabe.m_Value;		// Erweiterte Eingabe muss gesetzt sein.
		}
	}
	
	public class CZugangsInformation_StdZettel : CZugangsInformation
	{
		public CZugangsInformationTupel_Bool m_PropEingabeFuerBeliebigeMitarbeiter;
		public CZugangsInformationTupel_Bool m_PropGPSZeitstempelOption;

		/// <summary>
		/// Gate for the thirteen sub-rights below: both their visibility and their effective m_Habe
		/// value depend on it.
		/// </summary>
		public CZugangsInformationTupel_Bool m_PropErweiterteEingabe;
		public CZugangsInformationTupel_Bool m_PropAlleBaustellen;
		
		
		/// <summary>
		/// Sub-rights that only count while extended entry is on; read them through the matching
		/// m_HabeErweiterteEingabe_ property, because m_Value alone ignores the gate.
		/// </summary>
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeRegiestunden;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeU125;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeU25;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeFreieEingabe1;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeFreieEingabe2;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeAusloese;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeStundenart_ZWG;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeStundenart_Urlaub;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeStundenart_Krank;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeStundenart_Feiertag;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool	m_PropErweiterteEingabe_EingabeStundenart_UBGAFG;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool m_PropErweiterteEingabe_EingabeStundenart_SKUG;
		public CZugangsInformationTupel_ErweiterteEingabe_Bool m_PropErweiterteEingabe_EingabeStundenart_Praemie;

		/// <summary>
		/// These three top-level rights are read straight from their tuples, with no gate.
		/// </summary>
		public bool m_HabeEingabeFuerBeliebigeMitarbeiter	{ get { return m_PropEingabeFuerBeliebigeMitarbeiter.m_Value; } }
		public bool m_GPSLocalisierungErmoeglichen	{ get { return m_PropGPSZeitstempelOption.m_Value; } }
		public bool m_HabeAlleBaustellenZugriff		{ get { return m_PropAlleBaustellen.m_Value; } }

		/// <summary>
		/// Kept private, so callers only see the gate through the combined properties below. Each
		/// of those is false whenever this is false, whatever the sub-right's own value. Example:
		/// extended entry false and Regiestunden true makes
		/// m_HabeErweiterteEingabe_EingabeRegiestunden return false.
		/// </summary>
		bool m_HabeErweiterteEingabe	{ get { return m_PropErweiterteEingabe.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeRegiestunden { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeRegiestunden.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeU125 { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeU125.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeU25 { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeU25.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeFreieEingabe1 { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeFreieEingabe1.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeFreieEingabe2 { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeFreieEingabe2.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeAusloese { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeAusloese.m_Value; } }

		/// <summary>
		/// Hour-type rights follow the same rule: the gate and the sub-right's own flag must both
		/// be true.
		/// </summary>
		public bool m_HabeErweiterteEingabe_EingabeStundenart_ZWG { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeStundenart_ZWG.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeStundenart_Urlaub { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeStundenart_Urlaub.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeStundenart_Krank { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeStundenart_Krank.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeStundenart_Feiertag { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeStundenart_Feiertag.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeStundenart_UBGAFG { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeStundenart_UBGAFG.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeStundenart_SKUG { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeStundenart_SKUG.m_Value; } }
		public bool m_HabeErweiterteEingabe_EingabeStundenart_Praemie { get { return m_HabeErweiterteEingabe && m_PropErweiterteEingabe_EingabeStundenart_Praemie.m_Value; } }



		/// <summary>
		/// Every tuple gets this section as its parent and its own element name from
		/// CZugangsInformationBase.
		/// </summary>
		public CZugangsInformation_StdZettel(CZugangsrechtBase _Main) : base(_Main, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel)
		{
			m_PropEingabeFuerBeliebigeMitarbeiter = new CZugangsInformationTupel_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_EingabeBeliebig);
			// Created before any of the extended-entry tuples, so m_PropErweiterteEingabe is
			// already set when those tuples are built with this section as parent.
			m_PropErweiterteEingabe = new CZugangsInformationTupel_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe);
			m_PropGPSZeitstempelOption = new CZugangsInformationTupel_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_GPSOption);
			m_PropAlleBaustellen = new CZugangsInformationTupel_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_AlleBaustellen);


			// The sub-rights are built with bDefault set to true, while the four top-level flags
			// use the tuple's own default.
			m_PropErweiterteEingabe_EingabeRegiestunden = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeRegiestunden, true);
			m_PropErweiterteEingabe_EingabeU125 = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeU125, true);
			m_PropErweiterteEingabe_EingabeU25 = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeU25, true);
			m_PropErweiterteEingabe_EingabeFreieEingabe1 = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeFreieEingabe1, true);
			m_PropErweiterteEingabe_EingabeFreieEingabe2 = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeFreieEingabe2, true);
			m_PropErweiterteEingabe_EingabeAusloese = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeAusloese, true);

			m_PropErweiterteEingabe_EingabeStundenart_ZWG = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_ZWG, true);
			m_PropErweiterteEingabe_EingabeStundenart_Urlaub = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_Urlaub, true);
			m_PropErweiterteEingabe_EingabeStundenart_Krank = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_Krank, true);
			m_PropErweiterteEingabe_EingabeStundenart_Feiertag = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_Feiertag, true);
			m_PropErweiterteEingabe_EingabeStundenart_UBGAFG = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_UBGAFG, true);
			m_PropErweiterteEingabe_EingabeStundenart_SKUG = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_SKUG, true);
			m_PropErweiterteEingabe_EingabeStundenart_Praemie = new CZugangsInformationTupel_ErweiterteEingabe_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_StdZettel_ErweiterteEingabe_EingabeStundenart_Praemie, true);

		}



	}
}
