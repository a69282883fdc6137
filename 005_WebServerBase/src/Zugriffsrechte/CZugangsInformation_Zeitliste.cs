/*
 * Time-list access section with one extra right: showing the list for any employee. The right is
 * stored as a boolean tuple and exposed read-only.
 */
using ObbeNex;
using ObbeNex.Base;

namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformation_Zeitliste : CZugangsInformation
	{
		CZugangsInformationTupel_Bool m_PropAnzeigeFuerBeliebigeMitarbeiter;

		public bool m_HabeAnzeigeFuerBeliebigeMitarbeiter	{ get { return m_PropAnzeigeFuerBeliebigeMitarbeiter.m_Value; } }



		public CZugangsInformation_Zeitliste(CZugangsrechtBase _Main) : base(_Main, CZugangsInformationBase.ZugangsInformation_Rubrik_Zeitliste)
		{
			m_PropAnzeigeFuerBeliebigeMitarbeiter = new CZugangsInformationTupel_Bool(_Main, this, CZugangsInformationBase.ZugangsInformation_Rubrik_Zeitliste_FuerAlle);
		}

	}
}
