/*
 * Read accessors for a record's id, state, date, optional Bauzeit, note, cost centre and three
 * addresses: Bau, AufGeber and Architekt.
 */
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;

#nullable enable

namespace PelbeRen.Dokument.Pages
{
	internal interface IBaustellenMantel
	{
		int GetBstID();
		string GetZustand();
		T_Datum GetDatum();
		double? GetBauzeit();
		string GetAnmerkung();
		int GetKostenstelle();
		XmlElementBstAnschrift GetAnschrift_Bau();
		XmlElementBstAnschrift GetAnschrift_AufGeber();
		XmlElementBstAnschrift GetAnschrift_Architekt();
	}
}
