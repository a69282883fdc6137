/*
 * Takes a plain string snapshot of a reminder item, with date and time already turned into text by
 * ToString; without an item, which is the default, every field is an empty string.
 */
using PelbeRen.Termine.XMLElement;

namespace PelbeRen.Termine.Base
{
	public class CErinnerungAusschaltenData
	{
		public string m_GUID;
		public string m_Datum;
		public string m_Zeit;
		public string m_Anlass;
		public string m_Beteiligte;

		public CErinnerungAusschaltenData(CErinnerungsItem? ErinnerungsItem = null)
		{
			m_GUID = ErinnerungsItem == null ? "" : ErinnerungsItem.m_XmlGuid.Value;
			m_Datum = ErinnerungsItem == null ? "" : ErinnerungsItem.m_XmlDatum.Value.ToString();
			m_Zeit = ErinnerungsItem == null ? "" : ErinnerungsItem.m_XmlZeit.Value.ToString();
			m_Anlass = ErinnerungsItem == null ? "" : ErinnerungsItem.m_XmlAnlass.Value;
			m_Beteiligte = ErinnerungsItem == null ? "" : ErinnerungsItem.m_XmlBeteiligte.Value;
		}
	}
}
