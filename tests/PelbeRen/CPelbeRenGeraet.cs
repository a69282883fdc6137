using Tests.Host;
using Tests.MFAnrufliste;
using Tests.Server;

namespace Tests.PelbeRen
{
	/// <summary>
	/// A phone with both apps as the README runs them: MFAnrufliste holds one stored call from a
	/// customer's contact person (0123 456781, Frau Muster of Muster GmbH in stubs/Server's data), and
	/// PelbeRen got the Zugangsdaten and its data ("Jetzt aktualisieren") from stubs/Server, typed
	/// into the phone stand-in. m_Einrichtung is what the phone showed.
	/// </summary>
	public sealed class CPelbeRenGeraet : IDisposable
	{
		public static readonly CAnruflisteGeraet.CAnruf[] Anruf = { new CAnruflisteGeraet.CAnruf(7, "0123 456781", "Frau Muster", 60, 1, DateTime.Today.AddHours(10)) };
		public readonly string m_GeraetOrdner = CAnruflisteGeraet.Anlegen(Anruf, Anruf);
		public readonly string m_Einrichtung;
		internal readonly CServerLauf m_Server = new CServerLauf();

		public CPelbeRenGeraet()
		{
			m_Einrichtung = CTelefonLauf.Ausfuehren(m_GeraetOrdner, "PelbeRen",
				"tap menu.png", "tap Zugangsdaten", "tap automatisch", "tap rechts.png",
				"type Login = meier", "type Passwort = geheim", "tap rechts.png",
				$"type URL Hauptverbindung = http://127.0.0.1:{m_Server.m_Port}/mf", "tap rechts.png", "wait 2", "tap rechts.png",
				"tap Jetzt aktualisieren", "wait 10", "quit");
		}

		public void Dispose()
		{
			m_Server.Dispose();
			Directory.Delete(m_GeraetOrdner, true);
		}
	}
}
