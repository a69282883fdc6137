/*
 * Access section for Posten master data that has only the change, delete and create rights of its
 * base.
 */
using ObbeNex;
using ObbeNex.Base;

namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformation_StammdatenPosten : CZugangsInformation_StammdatenBase
	{
		public CZugangsInformation_StammdatenPosten(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_Posten)
		{
		}

	}
}
