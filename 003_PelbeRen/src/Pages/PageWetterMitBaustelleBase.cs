/*
 * Weather page that can use a selected construction site (Baustelle) as its location. The postal
 * code is taken from the site address or, if that is empty, from the client (Auftraggeber)
 * address, and looked up in the geodata master data. The matched place name is stored in
 * m_BaustelleOrt and shown as the location text. Without a site, the base location and text are
 * used.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using FenveLio.Wetter;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Stammdaten;
using Microsoft.Maui.Devices.Sensors;

namespace PelbeRen.Pages
{
	public class PageWetterMitBaustelleBase : PageWetter
	{
		public XmlElementBaustellenItem Baustelle;
		public string m_BaustelleOrt;
		protected override Location GetLocationNow(ref string Fehlermeldung)
		{
			// Reset on every call so that a place name from an earlier lookup is not shown after a
			// failed one.
			m_BaustelleOrt = null;
			if (Baustelle != null)
			{
				string PLZ;
				if (!string.IsNullOrEmpty(Baustelle.m_XmlAnschrift_Bau.m_XmlAdresse.Value))
				{
					if (!Baustelle.m_XmlAnschrift_Bau.GetAdressData(out string _1, out string _2, out PLZ, out string _3, out string _4))
					{
						Fehlermeldung = "PLZ Ort kann nicht ermittelt werden.\n" + Baustelle.m_XmlAnschrift_Bau.m_XmlAdresse.Value;
						return null;
					}
				}
				else if (!string.IsNullOrEmpty(Baustelle.m_XmlAnschrift_AufGeber.m_XmlAdresse.Value))
				{
					if (!Baustelle.m_XmlAnschrift_AufGeber.GetAdressData(out string _1, out string _2, out PLZ, out string _3, out string _4))
					{
						Fehlermeldung = "PLZ Ort kann nicht ermittelt werden.\n" + Baustelle.m_XmlAnschrift_AufGeber.m_XmlAdresse.Value;
						return null;
					}
				}
				else
				{
					Fehlermeldung = "PLZ Ort kann nicht ermittelt werden.\nAuftraggeber-/Baustellenadresse nicht ausgefüllt.";
					return null;
				}
				var GeodatenBenutzerBearbeiten = new CStammdaten_Geodaten_Binary();
				var AktualisierenPruefenTask = GeodatenBenutzerBearbeiten.LadeStammdaten();
				// Blocks the calling thread until the geodata have loaded.
				AktualisierenPruefenTask.Wait();
				if (CSuccessResult.Success(AktualisierenPruefenTask.Result))
				{
					foreach (var Item in GeodatenBenutzerBearbeiten.m_ItemArray)
					{
						// The first entry whose postal code matches without case wins; its Breite
						// and Laenge become latitude and longitude.
						if (CCompare.CompareNoCase(Item.m_PLZStr, PLZ) == 0)
						{
							m_BaustelleOrt = Item.m_Ort;
							return new Location(Item.m_Breite, Item.m_Laenge);
						}
					}
				}
				// Also reached when loading the geodata fails.
				Fehlermeldung = "PLZ \"" + PLZ + "\" ist nicht in Geodatenbank enthalten.";
				return null;
			}
			return base.GetLocationNow(ref Fehlermeldung);
		}
		protected override string GetCurrentOrtText()
		{
			if (Baustelle != null && !string.IsNullOrEmpty(m_BaustelleOrt))
			{
				return m_BaustelleOrt;
			}
			return base.GetCurrentOrtText();
		}
	}
}
