/*
 * Holds three server-supplied photo size settings: a mode text, a JPEG quality and a maximum width
 * or height. OnNeueDatenVomServer turns them into photo documentation options and compares them
 * with the options last received from the server. Only when they differ does it overwrite both the
 * last-server copy and the local options and save at once. As a result, local options set by the
 * user survive repeated server updates until the server values themselves change.
 */
using System;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.Data;

namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformation_ReduziereFotoGroesse : CZugangsInformationBase
	{
		internal CZugangsInformationTupel_String m_PropReduziereFotoGroesse;
		internal CZugangsInformationTupel_Int m_PropReduziereFotoGroesse_Qualitaet;
		internal CZugangsInformationTupel_Int m_PropReduziereFotoGroesse_MaxBreiteHoehe;

		const string m_strDatengroesseReduzieren = "Datengröße reduzieren";
		const string m_strOriginalgroesse = "Originalgröße";


		public CZugangsInformation_ReduziereFotoGroesse(CZugangsrechtCommonBase _Main) : base(_Main, ZugangsInformation_Rubrik_ReduziereFotoGroesse_Main)
		{
			m_PropReduziereFotoGroesse = new CZugangsInformationTupel_String(_Main, this, ZugangsInformation_Rubrik_ReduziereFotoGroesse);
			m_PropReduziereFotoGroesse_Qualitaet = new CZugangsInformationTupel_Int(_Main, this, ZugangsInformation_Rubrik_ReduziereFotoGroesse_Qualitaet);
			m_PropReduziereFotoGroesse_MaxBreiteHoehe = new CZugangsInformationTupel_Int(_Main, this, ZugangsInformation_Rubrik_ReduziereFotoGroesse_MaxBreiteHoehe);
		}

		public void OnNeueDatenVomServer()
		{
			CFotoDokuOptionsData FotoDokuOptionsVomServer = new CFotoDokuOptionsData(new CAppProperties(""), "");
			// Only the exact text in m_strDatengroesseReduzieren selects BeiBedarfVerkleinern. Any
			// other value, including an empty string or null, gives Originalgroesse.
			FotoDokuOptionsVomServer.m_Mode = m_strDatengroesseReduzieren.CompareTo(m_PropReduziereFotoGroesse.m_Value) == 0 ? T_FotoDokuOption_Mode.BeiBedarfVerkleinern :  T_FotoDokuOption_Mode.Originalgroesse;
			FotoDokuOptionsVomServer.m_JPGQuality = m_PropReduziereFotoGroesse_Qualitaet.m_Value;
			FotoDokuOptionsVomServer.m_MaxBreiteHoehe = m_PropReduziereFotoGroesse_MaxBreiteHoehe.m_Value;

			if (!FotoDokuOptionsVomServer.IsEqual(CFotoDokuOptions.Current.m_LastWebServer))
			{
				CFotoDokuOptions.Current.m_LastWebServer.CopyFrom(FotoDokuOptionsVomServer);
				CFotoDokuOptions.Current.m_Local.CopyFrom(FotoDokuOptionsVomServer);
				CFotoDokuOptions.Current.SaveNow();
			}
		}
	}
}
