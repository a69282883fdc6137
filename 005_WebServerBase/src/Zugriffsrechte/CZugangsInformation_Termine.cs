/*
 * Defines the appointment access section. On top of the change, delete and create rights, it adds
 * moving, duplicating, appointments without assignment and appointments of other users. It also
 * adds an integer setting for how absences appear in the appointment planner. That integer lives
 * in a tuple subclass that turns its stored value into summary text, and the public property casts
 * it to T_AbwesenheitsplanerImTerminplaner_Darstellung.
 */
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Data;

namespace WebServerBase.Zugriffsrechte
{
	public class CZugangsInformationTupel_AbwesenheitenImTerminplaner : CZugangsInformationTupel_Int
	{
		public CZugangsInformationTupel_AbwesenheitenImTerminplaner(CAppProperties _Main, CZugangsInformationBase _Parent, CInternalExternalName _XMLName) : base(_Main, _Parent, _XMLName)
		{
		}

		/// <summary>
		/// Maps by the text form of the value: 0 to 3 get fixed labels, and anything else is
		/// wrapped in question marks, so 5 gives ???5???.
		/// </summary>
		public override string GetUeberblickValue()
		{
			string strValue = base.GetValueAsString();

			if (strValue == "0")
				return "keine Anzeige";

			if (strValue == "1")
				return "alle eigenen";
			
			if (strValue == "2")
				return "wenn \"im Planer anzeigen\" gesetzt";
			
			if (strValue == "3")
				return "alle einblenden";
			

			return "???"+ strValue+"???";
		}
	}

	public class CZugangsInformation_Termine : CZugangsInformation_StammdatenBase
	{
		/// <summary>
		/// Private tuples; callers read them only through the m_Habe properties below.
		/// </summary>
		CZugangsInformationTupel_Bool m_PropVerschieben;
		CZugangsInformationTupel_Bool m_PropDuplizieren;
		CZugangsInformationTupel_Bool m_PropTermineOhneZuordnung;
		CZugangsInformationTupel_Bool m_PropTermineAndererNutzer;
		CZugangsInformationTupel_AbwesenheitenImTerminplaner m_PropAbwesenheitenImTerminplaner;


		public bool m_HabeVerschiebenZugang			{ get { return m_PropVerschieben.m_Value; } }
		public bool m_HabeDuplizierenZugang			{ get { return m_PropDuplizieren.m_Value; } }
		public bool m_HabeTermineOhneZuordnung		{ get { return m_PropTermineOhneZuordnung.m_Value; } }
		public bool m_HabeTermineAndererNutzer		{ get { return m_PropTermineAndererNutzer.m_Value; } }
		/// <summary>
		/// The cast has no range check, so a stored value outside the enum reaches callers
		/// unchanged.
		/// </summary>
		public T_AbwesenheitsplanerImTerminplaner_Darstellung	m_AbwesenheitsplanerImTerminplaner	{ get { return (T_AbwesenheitsplanerImTerminplaner_Darstellung)m_PropAbwesenheitenImTerminplaner.m_Value; } }


		public CZugangsInformation_Termine(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_Termine)
		{
			m_PropVerschieben = new CZugangsInformationTupel_Bool(_Main, this, ZugangsInformation_Rubrik_Element_Verschieben);
			m_PropDuplizieren = new CZugangsInformationTupel_Bool(_Main, this, ZugangsInformation_Rubrik_Element_Duplizieren);
			m_PropTermineOhneZuordnung = new CZugangsInformationTupel_Bool(_Main, this, ZugangsInformation_Rubrik_Termine_OhneZuordnung);
			m_PropTermineAndererNutzer = new CZugangsInformationTupel_Bool(_Main, this, ZugangsInformation_Rubrik_Termine_AndererNutzer);
			m_PropAbwesenheitenImTerminplaner = new CZugangsInformationTupel_AbwesenheitenImTerminplaner(_Main, this, ZugangsInformation_Rubrik_Termine_AbwesenheitenImTerminplaner);
		}
	}
}
