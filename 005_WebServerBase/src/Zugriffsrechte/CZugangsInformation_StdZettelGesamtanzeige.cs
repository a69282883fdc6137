/*
 * Access section for the overall time-sheet display; it has no rights beyond those of its base.
 */
using ObbeNex;
using ObbeNex.Base;

namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformation_StdZettelGesamtanzeige : CZugangsInformation
	{
		public CZugangsInformation_StdZettelGesamtanzeige(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_StdZettelGesamtanzeige)
		{
		}

	}
}
