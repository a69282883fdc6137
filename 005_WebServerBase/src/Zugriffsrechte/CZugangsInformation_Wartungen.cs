/*
 * Maintenance access section built on the project section base and keyed by its own section name.
 */
using ObbeNex;
using ObbeNex.Base;

namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformation_Wartungen : CZugangsInformation_PrjBase
	{
		public CZugangsInformation_Wartungen(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_Wartungen)
		{
		}

	}
}
