using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using Microsoft.Maui.Devices;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.Base
{
	/// <summary>
	/// Bestimmen, ob die Dokumentanlage aktualisiert werden soll
	/// </summary>
	public enum T_AktualisiereIndexDB
	{
		/// <summary>
		/// The document index is updated.
		/// </summary>
		Ja,
		Nein
	}
}
