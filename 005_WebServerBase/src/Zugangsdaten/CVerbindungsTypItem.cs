/*
 * Wraps each connection type in a list entry whose display text comes from GetAsText, so a
 * selection control can show it through ToString. GetListe builds one entry per type in enum
 * order.
 */
using System.Collections.Generic;

namespace WebServerBase.Zugangsdaten
{
	public class CVerbindungsTypItem
	{
		public string m_Name;
		public T_VerbindungsTyp m_Typ;


		public CVerbindungsTypItem(T_VerbindungsTyp _Typ)
		{
			m_Name = GetAsText(_Typ);
			m_Typ = _Typ;
		}

		public override string ToString()
		{
			return m_Name;
		}

		public static string GetAsText(T_VerbindungsTyp Typ)
		{
			switch (Typ)
			{
				case T_VerbindungsTyp.WebServer: return "automatisch";
				case T_VerbindungsTyp.MobilKonverter: return "manuell";
				case T_VerbindungsTyp.NurEmail: return "nur Email";
				default: return "unbekannt";
			}
		}

		public static List<CVerbindungsTypItem> GetListe(bool bSupportTypNurEmail)
		{
			List<CVerbindungsTypItem> Liste = new List<CVerbindungsTypItem>();
			// Every integer value from WebServer to NurEmail gets an entry, and a value without a
			// case in GetAsText would show as unbekannt; NurEmail itself is left out unless
			// bSupportTypNurEmail is true.
			for (T_VerbindungsTyp i = T_VerbindungsTyp.WebServer; i <= T_VerbindungsTyp.NurEmail; i++)
			{
				if (bSupportTypNurEmail || i != T_VerbindungsTyp.NurEmail)
					Liste.Add(new CVerbindungsTypItem(i));
			}
			return Liste;
		}
	}
}
