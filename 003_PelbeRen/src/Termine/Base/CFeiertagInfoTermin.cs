/*
 * One holiday found for a concrete date, with its label and a CFeiertagInfo type code, as
 * CFeiertagVerwaltung hands it out.
 */
using ObbeNex.Base;
using System;

namespace PelbeRen.Termine.Base
{
	public class CFeiertagInfoTermin
	{
		public T_Datum m_Datum=new T_Datum();
		public String m_Bezeichnung="";
		public int m_FeiertagTyp = CFeiertagInfo.FEIERTAGTYP_FEIERTAG;

		public CFeiertagInfoTermin(T_Datum _Datum, string _Bezeichnung,int _FeiertagTyp)
		{
			m_Datum = _Datum;
			m_Bezeichnung = _Bezeichnung;
			m_FeiertagTyp = _FeiertagTyp;
		}
	}
}
