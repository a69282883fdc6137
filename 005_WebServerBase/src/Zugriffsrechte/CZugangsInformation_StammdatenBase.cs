/*
 * Base for master-data access sections that adds three yes/no rights: change, delete and create.
 * Each right is a boolean tuple registered with this section under its own element name, and a
 * read-only property returns the tuple's current value.
 */
using ObbeNex;
using ObbeNex.Base;


namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformation_StammdatenBase : CZugangsInformation
	{
		public CZugangsInformationTupel_Bool m_PropAendern;
		public CZugangsInformationTupel_Bool m_PropLoeschen;
		public CZugangsInformationTupel_Bool m_PropNeuanlage;


		public bool m_HabeAendernZugang { get { return m_PropAendern.m_Value; } }
		public bool m_HabeLoeschenZugang { get { return m_PropLoeschen.m_Value; } }
		public bool m_HabeNeuanlageZugang { get { return m_PropNeuanlage.m_Value; } }


		public CZugangsInformation_StammdatenBase(CZugangsrechtBase _Main, CInternalExternalName _Rubrik) : base(_Main, _Rubrik)
		{
			m_PropAendern = new CZugangsInformationTupel_Bool(_Main, this, ZugangsInformation_Rubrik_Element_Aendern);
			m_PropLoeschen = new CZugangsInformationTupel_Bool(_Main, this, ZugangsInformation_Rubrik_Element_Loeschen);
			m_PropNeuanlage = new CZugangsInformationTupel_Bool(_Main, this, ZugangsInformation_Rubrik_Element_Neuanlage);
		}

	}
}
