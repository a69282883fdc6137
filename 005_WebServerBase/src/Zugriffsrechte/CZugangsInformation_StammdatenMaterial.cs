/*
 * Material master-data access section that has only the change, delete and create rights of its
 * base.
 */
using ObbeNex;
using ObbeNex.Base;


namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformation_StammdatenMaterial : CZugangsInformation_StammdatenBase
	{
		public CZugangsInformation_StammdatenMaterial(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_Material)
		{
		}

	}
}
