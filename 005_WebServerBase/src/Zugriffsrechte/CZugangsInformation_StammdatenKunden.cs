/*
 * Customer master-data access section; photo documentation is allowed only when both the section's
 * main access and the change right are set.
 */
using ObbeNex;
using ObbeNex.Base;


namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformation_StammdatenKunden : CZugangsInformation_StammdatenBase
	{
		public bool m_HabeZugangFotodokumentation { get { return m_MainZugang && m_HabeAendernZugang; } }


		public CZugangsInformation_StammdatenKunden(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_Kunden)
		{
		}

	}
}
