/*
 * Implemented by items that can supply the data needed to create a reminder.
 */
using ObbeNex.Base;

namespace PelbeRen.Base
{

	public interface IErinnerungErstellen
	{
		CErinnerungErstellenDaten GetErinnerungErstellenDaten();
	}
}
